/*
 * Checks what loading the plugin leaves behind: the load log, the four factions and one zombie
 * blueprint's stats. It also checks the names added to every Localizer language table and the
 * guard that refuses NaN and infinite transform and rigidbody values once the battlefield has
 * started.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using Landfall.TABS;
using UnityEngine;
using Xunit;

public class LoadTests
{
    [Fact]
    public void LoadingRegistersTheFourFactionsWithTheirUnits()
    {
        Plugin.Battlefield();
        Assert.Contains("[ZombieFull] Loaded Successfully", Plugin.LoadLog);
        // Loader is the one plug-in class under its GUID, so the loader skips none.
        Assert.DoesNotContain("Skipping", Plugin.LoadLog);
        Faction[] factions = DM.ContentDatabase.Instance().LandfallContentDatabase.GetFactions().ToArray();
        foreach (string name in new[] { "Zombies", "Spawners", "Demons", "Subunits3" })
        {
            Faction faction = factions.Single(f => f.Entity.Name == name);
            Assert.NotEmpty(faction.Units);
        }
        UnitBlueprint zombie = Plugin.Blueprint("Zombie");
        Assert.Equal(500f, zombie.health);
        Assert.Equal(250, zombie.cost);
        Assert.NotNull(zombie.RightWeapon);
    }

    [Fact]
    public void UnitAndWeaponNamesReachTheLocalizer()
    {
        Plugin.Battlefield();
        // The tables sit in a private static field that is read by reflection; its values are the
        // language tables themselves.
        IDictionary tables = (IDictionary)typeof(Localizer).GetField("m_localization", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        // Every language table gets the keys, whichever is the current one.
        foreach (IDictionary table in tables.Values)
        {
            Assert.Equal("Zombie Raptor", table["Zombie Raptor"]);
            // Keys need not be English: this key must map to the English name.
            Assert.Equal("Zombie Claw", table["僵尸之爪"]);
        }
    }

    [Fact]
    public void NaNAndInfiniteValuesAreRefusedOnceStarted()
    {
        Plugin.Battlefield();
        GameObject go = new GameObject("guarded");
        Rigidbody rb = go.AddComponent<Rigidbody>();
        go.transform.localScale = new Vector3(2f, 2f, 2f);
        rb.position = new Vector3(1f, 2f, 3f);

        // Each bad value is set after a good one, so the guard has to leave the last good value in
        // place; the rotation was never set, so it stays identity.
        go.transform.localScale = new Vector3(float.NaN, 1f, 1f);
        rb.position = new Vector3(float.PositiveInfinity, 0f, 0f);
        rb.rotation = new Quaternion(float.NaN, 0f, 0f, 1f);

        Assert.Equal(new Vector3(2f, 2f, 2f), go.transform.localScale);
        Assert.Equal(new Vector3(1f, 2f, 3f), rb.position);
        Assert.Equal(Quaternion.identity, rb.rotation);
        Object.Destroy(go);
    }
}
