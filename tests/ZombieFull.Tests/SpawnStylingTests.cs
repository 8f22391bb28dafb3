/*
 * Checks the styling applied to spawned zombies and spawners: rig and bone scales, balance
 * multipliers, unit type, move tuning and projectile lifetimes. It also checks hiding and locking,
 * and where spawned units appear. The constructor calls Plugin.Battlefield and xUnit builds a new
 * instance for each test, so every test starts on a fresh field. Timed checks bracket a cooldown
 * or removal delay with one run just before it and one just after.
 */
using System.Linq;
using Landfall.TABS;
using UnityEngine;
using Xunit;

public class SpawnStylingTests
{
    public SpawnStylingTests() { Plugin.Battlefield(); }

    [Fact]
    public void ASpawnedZombieComesOutScaledBalancedTypedTunedAndSinksOnDeath()
    {
        // Both units are staged in one comma list; the seeker is fetched by name rather than by
        // position.
        Unit host = Host.Stage("Exploding Host Zombie,2nd Evolution Flying-Shouting-Seeker Zombie", Team.Red)[0];
        Unit seeker = Plugin.Units("2nd Evolution Flying-Shouting-Seeker Zombie").Single();
        Host.Run(1f, new string[0]);

        Rigidbody[] rigs = host.GetComponentInChildren<RigidbodyHolder>().AllRigs;
        // Rig 0 is scaled evenly to 3, while rig 10 gets an uneven (3, 1.15, 3.5).
        Assert.Equal(new Vector3(3f, 3f, 3f), rigs[0].transform.localScale);
        Assert.Equal(new Vector3(3f, 1.15f, 3.5f), rigs[10].transform.localScale);
        // The table multiplies the base's balance: (true, 2) doubles the angles.
        Balance before = Plugin.Blueprint("Exploding Host Zombie").UnitBase.GetComponentInChildren<Balance>(true);
        Balance after = host.GetComponentInChildren<Balance>();
        Assert.Equal(before.allowedLegAngle * 2f, after.allowedLegAngle);
        Assert.Equal(before.allowedTorsoAngle * 2f, after.allowedTorsoAngle);
        // forceMultiplier is scaled by 1.5, apart from the doubled angles.
        Assert.Equal(before.forceMultiplier * 1.5f, after.forceMultiplier);
        Assert.Equal(Unit.UnitType.AI, host.unitType);
        Assert.False(host.data.canFall);

        // The seeker's move entries are tuned too, after its wings, dodge and range.
        Assert.Equal(7f, seeker.GetComponentInChildren<Wings>().flightForce);
        Assert.Equal(10f, seeker.GetComponentInChildren<ConditionalEvent>().extraRange);
        CombatMoveDataInstance[] moves = seeker.GetComponentsInChildren<DodgeMove>().SelectMany(d => d.moves).ToArray();
        Assert.NotEmpty(moves);
        // Every move entry must carry all three settings, not only some of them.
        Assert.All(moves, m => Assert.True(m.includeWeapons && m.setDirectionContiniouiouss && m.rigidbodyToMove == CombatMoveDataInstance.RigidBodyToMove.Body));
        // The host's hook shot is a disc kept 5 s on its root.
        RangeWeapon hook = (RangeWeapon)host.WeaponHandler.leftWeapon;
        GameObject shot = hook.SpawnProjectile(hook.transform.position, Quaternion.identity, seeker.data);
        Assert.Equal(5f, shot.GetComponent<RemoveAfterSeconds>().seconds);
        Object.Destroy(shot);

        host.data.healthHandler.Die();
        // 9 s after death the host must still exist but sit below y = -1; by 10.5 s it must be
        // gone, which brackets a 10 s removal.
        Host.Run(9f, new string[0]);
        Assert.True(host != null && host.transform.position.y < -1f, "not sinking");
        Host.Run(1.5f, new string[0]);
        Assert.True(host == null, "not removed 10 s after death");
    }

    [Fact]
    public void ASpawnerIsHiddenAndLockedAndItsSpearSpawnsZombiesOfItsSideWhereItLands()
    {
        Unit footman = Host.Stage("Footman", Team.Red)[0];
        Unit spawner = Host.Stage("Easy Zombie Infinite Spawner(20 seconds cooldown)", Team.Blue)[0];
        // Out of every reach, farther than the spawner, which no one targets.
        Unit zombie = Plugin.Spawn("Zombie", new Vector3(0f, 0f, 10f), Team.Blue);
        // The landing point is the footman's main rig at spawn, and every spawned zombie must
        // appear within 0.01 of it.
        Vector3 landing = footman.data.mainRig.position;
        Host.Run(1f, new string[0]);
        Assert.Same(zombie.data, footman.data.targetData);

        // Renderers count when they are not under a CharacterItem or when they are under the
        // RangeWeapon, so body parts and the spear are checked but other items are not.
        Assert.All(spawner.GetComponentsInChildren<Renderer>(true).Where(r => r.GetComponentInParent<CharacterItem>() == null || r.GetComponentInParent<RangeWeapon>() != null),
            r => Assert.False(r.enabled, r.name + " shows"));
        Assert.All(spawner.GetComponentsInChildren<Rigidbody>(true), rb => Assert.True(rb.isKinematic && !rb.useGravity));
        Assert.False(spawner.data.canFall);
        Assert.Equal(Vector3.zero, spawner.WeaponHandler.rightWeapon.transform.localScale);

        // The spear throws its first volley of 10 after its 30 s cooldown.
        Host.Run(29.5f, new string[0]);
        // 29.5 s more puts the clock at 30.5 s, just past the cooldown; any unit other than the
        // three placed above counts as spawned.
        Unit[] spawned = Object.FindObjectsOfType<Unit>().Where(u => u != spawner && u != footman && u != zombie).ToArray();
        Assert.Equal(10, spawned.Length);
        string[] pool = { "Zombie", "Small Zombie", "Running Zombie", "Zombie Snake", "Crawling Zombie" };
        Assert.All(spawned, u => Assert.True(u.Team == Team.Blue && pool.Contains(u.unitBlueprint.Entity.Name)
            && Vector3.Distance(u.transform.position, landing) < 0.01f, u.name + " " + u.Team + " at " + u.transform.position));

        // The random spawner goes by its plain name, and its spear throws its own split projectile.
        RangeWeapon randomSpear = Plugin.Blueprint("Zombie Infinite Random Spawner(20 seconds cooldown)").RightWeapon.GetComponent<RangeWeapon>();
        // The split projectile is searched with inactive children included for its blueprint list.
        Assert.Contains(randomSpear.ObjectToSpawn.GetComponentInChildren<Zombie.ZombieSplitSpawner>(true).blueprints, b => b.Entity.Name == "Giant Zombie");
    }

    [Fact]
    public void TheSkinnedShaperCorrectsTheBonesAgainWhenItsUnitIsReEnabled()
    {
        Unit host = Host.Stage("Exploding Host Zombie", Team.Red)[0];
        // Only bones[0] of the first skinned renderer is watched.
        Transform bone = host.GetComponentInChildren<SkinnedMeshRenderer>().bones[0];
        Host.Run(0.1f, new string[0]);
        Vector3 shaped = bone.localScale;
        // Re-enabled once the schedule has finished, it runs the schedule again.
        Host.Run(12f, new string[0]);
        host.gameObject.SetActive(false);
        host.gameObject.SetActive(true);
        // The bone is spoiled right after re-enabling; within 0.1 s the shaper must restore the
        // scale it set the first time.
        bone.localScale = new Vector3(7f, 7f, 7f);
        Host.Run(0.1f, new string[0]);
        Assert.Equal(shaped, bone.localScale);
    }

    [Fact]
    public void AHookGunsUnitAndASplitProjectilesUnitSpawnWhereTheShotLands()
    {
        // The Flying-Spitting zombie's hook gun carries its own blueprint as unitToSpawn (50 s cooldown).
        Host.Stage("2nd Evolution Flying-Spitting-Cytokinesis Zombie", Team.Red);
        Host.Stage("Longbowman*3", Team.Blue);
        // 49 s falls short of the 50 s cooldown, so only the original exists; at 51 s a second one
        // has spawned.
        Host.Run(49f, new string[0]);
        Assert.Single(Plugin.Units("2nd Evolution Flying-Spitting-Cytokinesis Zombie"));
        Host.Run(2f, new string[0]);
        AssertSpawnedOnTheBlueRow(Plugin.Units("2nd Evolution Flying-Spitting-Cytokinesis Zombie"));

        // The Cytokinesis zombie's hook fires its split projectile (15 s cooldown).
        Plugin.Battlefield();
        Host.Stage("Cytokinesis Zombie", Team.Red);
        Host.Stage("Longbowman", Team.Blue);
        Host.Run(16f, new string[0]);
        AssertSpawnedOnTheBlueRow(Plugin.Units("Cytokinesis Zombie"));
    }

    private static void AssertSpawnedOnTheBlueRow(Unit[] units)
    {
        Assert.Equal(2, units.Length);
        Assert.All(units, u => Assert.Equal(Team.Red, u.Team));
        // Exactly one of the two must stand on z = 0.4, the row where the Blue shot lands; the
        // other is the original.
        Assert.Single(units, u => Mathf.Abs(u.transform.position.z - 0.4f) < 0.01f);
    }
}
