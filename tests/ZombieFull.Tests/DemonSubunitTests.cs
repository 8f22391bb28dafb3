/*
 * Checks that demon and subunit blueprints come out of staging with the weapons, clothes, rig
 * scales and team colours their tables give, and that their shots and spawns behave in play. Each
 * test calls Plugin.Battlefield first, then stages or spawns units. It then advances the engine
 * with Host.Run or EngineHost.Frame and Run before asserting. Timed checks bracket a cooldown with
 * one run just before it ends and one just after, so the first shot is pinned between the two.
 */
using System.Linq;
using Landfall.TABS;
using UnityEngine;
using Xunit;
using Zombie;

public class DemonSubunitTests
{
    [Fact]
    public void ADemonComesOutWithItsWeaponsClothesRigsAndTeamColoursFromTheTables()
    {
        Plugin.Battlefield();
        Unit demon = Host.Stage("6th Age Demon", Team.Red).Single();
        // The asserts below read the demon after one engine frame has run, so values applied
        // during that frame are counted.
        EngineHost.Frame();

        MeleeWeapon punch = (MeleeWeapon)demon.WeaponHandler.rightWeapon;
        Assert.Equal(1.5f, punch.internalCooldown);
        Assert.Equal(new Vector3(2f, 2f, 2f), punch.transform.localScale);
        Assert.Equal(500f, punch.GetComponentInChildren<CollisionWeapon>().damage);
        Assert.IsType<Zombification>(punch.GetComponentsInChildren<MeleeWeaponAddEffect>().Single().EffectPrefab);
        Assert.Equal(16, punch.GetComponentsInChildren<MeleeWeaponSpawn>().Length); // one DemonHand, 15 TouchandInfect
        RangeWeapon bow = (RangeWeapon)demon.WeaponHandler.leftWeapon;
        Assert.Equal(10f, bow.internalCooldown);
        Assert.Equal(120f, bow.maxRange);
        // Passing true takes in inactive renderers too, so every part of the bow must be switched
        // off and the bow is carried unseen.
        Assert.DoesNotContain(bow.GetComponentsInChildren<Renderer>(true), r => r.enabled);
        // The table gives its shot no scale, so the shot keeps the prefab's.
        Unit target = Plugin.Spawn("Footman", new Vector3(0f, 0f, 30f), Team.Blue);
        // The shot is fired by hand at a Blue footman 30 units ahead, so the test does not have to
        // wait out the bow's 10 s cooldown.
        GameObject shot = bow.SpawnProjectile(bow.transform.position, Quaternion.identity, target.data);
        Assert.Equal(bow.ObjectToSpawn.transform.localScale, shot.transform.localScale);
        shot.SetActive(false); // it would hit while the next test clears the field
        Object.Destroy(shot);

        // Every cloth slot pink, slot 4 (which the table leaves clear) included.
        Color pink = new Color(0.99609375f, 0.0390625f, 0.66015625f);
        // Weapons are CharacterItems as well, so they are filtered out; the seven that remain are
        // the cloth slots, slot 4 among them.
        CharacterItem[] clothes = demon.GetComponentsInChildren<CharacterItem>().Where(c => c.GetComponent<Weapon>() == null).ToArray();
        Assert.Equal(7, clothes.Length);
        // Only the first shared material of each item's first renderer is compared, by exact
        // colour equality.
        Assert.All(clothes, c => Assert.Equal(pink, c.GetComponentInChildren<Renderer>().sharedMaterials[0].color));

        Rigidbody[] rigs = demon.GetComponentInChildren<RigidbodyHolder>().AllRigs;
        // Rigs are picked by their index in AllRigs, so rig 5 must get (2, 2, 1) and rig 10 must
        // get (2, 1, 2); any change to the rig order breaks these picks.
        Assert.Equal(new Vector3(2f, 2f, 1f), rigs[5].transform.localScale);
        Assert.Equal(new Vector3(2f, 1f, 2f), rigs[10].transform.localScale);
        Assert.False(demon.data.canFall);
        // The renderer beside the TeamColor component must show the Red side's colour, not the
        // pink of the clothes.
        Renderer body = demon.GetComponentInChildren<TeamColor>().GetComponent<Renderer>();
        Assert.Equal(new Color(0.92156863f, 0.25882354f, 0.21176471f), body.sharedMaterial.color);
    }

    /// <summary>
    /// Each row stages one demon on Blue and puts a Blue footman to its side and two Red footmen 6
    /// units behind it, so a single area hit has to reach both enemies.
    /// </summary>
    [Theory]
    [InlineData("2nd Age Demon", typeof(FearEffect))]
    [InlineData("3rd Age Demon", typeof(Zombification))]
    public void AnAgeProjectileHitPutsItsEffectOnTheEnemiesAroundAndSparesTeammates(string demonName, System.Type effect)
    {
        Plugin.Battlefield();
        Host.Stage(demonName, Team.Blue);
        Unit mate = Plugin.Spawn("Footman", new Vector3(-8f, 0f, 0.4f), Team.Blue);
        Unit[] enemies = { Plugin.Spawn("Footman", new Vector3(0f, 0f, -6f), Team.Red), Plugin.Spawn("Footman", new Vector3(4f, 0f, -6f), Team.Red) };
        // At 9.5 s the bow has not fired yet, so no effect may be present; true also searches
        // inactive children.
        Host.Run(9.5f, new string[0]);
        Assert.Empty(enemies[0].GetComponentsInChildren(effect, true));

        Host.Run(1.5f, new string[0]); // the bow's first shot comes at 10 s
        Assert.All(enemies, e => Assert.NotEmpty(e.GetComponentsInChildren(effect, true)));
        // After the same shot the Blue teammate must carry no copy of the effect.
        Assert.Empty(mate.GetComponentsInChildren(effect, true));
    }

    [Fact]
    public void AFirstAgeHarpoonInfectsTheEnemyItHitsButNotATeammate()
    {
        Plugin.Battlefield();
        Unit demon = Host.Stage("1st Age Demon", Team.Blue).Single();
        Unit mate = Plugin.Spawn("Footman", new Vector3(0f, 0f, 6f), Team.Blue);
        Unit enemy = Plugin.Spawn("Footman", new Vector3(0f, 0f, -6f), Team.Red);
        // Both harpoons are fired by hand from the demon's own weapon in one frame, one at each
        // target.
        RangeWeapon harpoon = (RangeWeapon)demon.WeaponHandler.rightWeapon;
        foreach (Unit target in new[] { mate, enemy })
            harpoon.SpawnProjectile(harpoon.transform.position, Quaternion.identity, target.data);

        EngineHost.Frame(); // both hit; the blasts they leave go off a frame later
        // The enemy is checked straight after the hit frame, but the teammate only after a further
        // second, so any delayed blast has gone off by then.
        Assert.NotEmpty(enemy.GetComponentsInChildren<Zombification>(true));
        EngineHost.Run(1f);
        Assert.Empty(mate.GetComponentsInChildren<Zombification>(true));
    }

    [Fact]
    public void TheEleventhAgeHitSpawnsTheDragonWithItsSabersInARing()
    {
        Plugin.Battlefield();
        Host.Stage("11th Age Demon", Team.Red);
        Unit target = Plugin.Spawn("Footman", new Vector3(0f, 0f, 10f), Team.Blue);
        // The hit point is read at spawn, before the target moves, and every saber is measured
        // against it.
        Vector3 hit = target.data.mainRig.position;
        // 10.5 s leaves time for the first shot to land and the Dragon and sabers to spawn.
        Host.Run(10.5f, new string[0]);

        Unit dragon = Plugin.Units("Dragon").Single();
        Assert.Equal(Team.Red, dragon.Team);
        for (int i = 1; i <= 8; i++)
        {
            Unit saber = Plugin.Units("Saber" + i).Single();
            Assert.Equal(Team.Red, saber.Team);
            // Only horizontal distance counts: with y zeroed, each saber must sit 4.5 units from
            // the hit point, give or take 0.01.
            Vector3 offset = saber.transform.position - hit;
            offset.y = 0f;
            Assert.InRange(offset.magnitude, 4.49f, 4.51f);
        }
    }

    [Fact]
    public void DragonTreeAndFireTornadoComeOutCarryingTheirRiders()
    {
        Plugin.Battlefield();
        // Staging takes a comma-separated list, so all three units go out on Blue at once.
        Host.Stage("Dragon,Tree,Fire tornado", Team.Blue);
        // Four seats on the dragon's rig and the fifth made under its free End.
        Assert.Equal(5, Plugin.Blueprint("Dragon").UnitBase.GetComponentsInChildren<MountPos>(true).Length);

        // Each of the three rider names must appear exactly four times on Blue.
        foreach (string rider in new[] { "Dragonrider1", "Dragonrider2", "Dragonrider3" })
            Assert.Equal(4, Plugin.Units(rider).Count(u => u.Team == Team.Blue));
        for (int i = 1; i <= 5; i++)
        {
            Assert.Equal(Team.Blue, Plugin.Units("Tree" + i).Single().Team);
            Assert.Equal(Team.Blue, Plugin.Units("Fire tornado" + i).Single().Team);
        }

        // A sword comes out as a warmachine with its eyes hidden, gone 1 s after it dies.
        Unit sword = Plugin.Spawn("Sword3", new Vector3(0f, 0f, 20f), Team.Blue);
        EngineHost.Frame();
        Assert.Equal(Unit.UnitType.Warmachine, sword.unitType);
        Assert.DoesNotContain(sword.GetComponentInChildren<EyeSpawner>().GetComponentsInChildren<Renderer>(), r => r.enabled);
        // The 1.1 s run gives the 1 s removal a short margin; Unity's overloaded equality makes
        // the destroyed unit compare equal to null.
        sword.data.healthHandler.Die();
        EngineHost.Run(1.1f);
        Assert.True(sword == null, "the sword did not sink within 1 s");
    }
}
