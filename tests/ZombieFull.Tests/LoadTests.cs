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
        IDictionary tables = (IDictionary)typeof(Localizer).GetField("m_localization", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        IDictionary english = tables.Values.Cast<IDictionary>().First();
        Assert.Equal("Zombie Raptor", english["Zombie Raptor"]);
        Assert.Equal("Zombie Claw", english["僵尸之爪"]);
    }

    [Fact]
    public void NaNAndInfiniteValuesAreRefusedOnceStarted()
    {
        Plugin.Battlefield();
        GameObject go = new GameObject("guarded");
        Rigidbody rb = go.AddComponent<Rigidbody>();
        go.transform.localScale = new Vector3(2f, 2f, 2f);
        rb.position = new Vector3(1f, 2f, 3f);

        go.transform.localScale = new Vector3(float.NaN, 1f, 1f);
        rb.position = new Vector3(float.PositiveInfinity, 0f, 0f);
        rb.rotation = new Quaternion(float.NaN, 0f, 0f, 1f);

        Assert.Equal(new Vector3(2f, 2f, 2f), go.transform.localScale);
        Assert.Equal(new Vector3(1f, 2f, 3f), rb.position);
        Assert.Equal(Quaternion.identity, rb.rotation);
        Object.Destroy(go);
    }
}
