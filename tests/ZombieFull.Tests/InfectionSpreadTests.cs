using System.Linq;
using Landfall.TABS;
using UnityEngine;
using Xunit;
using Zombie;

/// <summary>
/// Infection reaching units in battles staged as the example stages them: bite, claws, potion,
/// harpoon, spit and blasts. Units do not walk, so a unit that must stand out of some reach is
/// moved before the battle runs.
/// </summary>
public class InfectionSpreadTests
{
    static bool Infected(Unit unit)
    {
        return unit.GetComponentsInChildren<Zombification>(true).Length > 0;
    }

    /// <summary>Runs the battle for that many seconds and returns what it logged.</summary>
    static string Run(float seconds)
    {
        return Plugin.Logged(() => Host.Run(seconds, new string[0]));
    }

    [Fact]
    public void TheBiteMoveBitesTheEnemyBesideItAndUnitsWithoutItDoNotBite()
    {
        Plugin.Battlefield();
        // The snake holds no weapon: only its bite move reaches the footman.
        Host.Stage("Zombie Snake", Team.Red);
        Unit footman = Host.Stage("Footman", Team.Blue)[0];
        Assert.Contains("[Zombie] Infection attached to Footman", Run(0.3f));
        Assert.True(Infected(footman));
        Unit host = Plugin.Spawn("Exploding Host Zombie", new Vector3(0f, 0f, 10f), Team.Red);
        Assert.Empty(host.GetComponentsInChildren<ZombieBite>(true));
    }

    [Fact]
    public void ClawsAndHarpoonsOfEitherSideInfectTheEnemyTheyHit()
    {
        Plugin.Battlefield();
        Unit zombie = Host.Stage("Zombie", Team.Red)[0];
        Unit clawed = Host.Stage("Footman", Team.Blue)[0];
        // Beyond the bite (1) but within the claws (2).
        clawed.transform.position += new Vector3(0f, 0f, 1f);
        Assert.DoesNotContain("Infection attached", Run(1f));
        Assert.True(Infected(clawed), "the claw did not infect");
        // A claw that touches a teammate leaves it clean.
        Unit mate = Plugin.Spawn("Footman", new Vector3(0f, 0f, -6f), Team.Red);
        zombie.WeaponHandler.rightWeapon.GetComponent<MeleeWeaponAddEffect>().DoEffect(mate.data.mainRig.transform, null);
        Assert.False(Infected(mate), "the claw infected a teammate");

        foreach (Team side in new[] { Team.Red, Team.Blue })
        {
            Plugin.Battlefield();
            Host.Stage("Seeker Zombie", side);
            Unit hooked = Host.Stage("Footman", side == Team.Red ? Team.Blue : Team.Red)[0];
            // Beyond claws and bite: only the three harpoons fired at 2 s reach it.
            hooked.transform.position += new Vector3(0f, 0f, side == Team.Red ? 6f : -6f);
            Assert.Contains("Hook hit infection -> Footman", Run(2.5f));
            Assert.Single(hooked.GetComponentsInChildren<Zombification>(true));
        }
    }

    [Fact]
    public void TheSpittersThrowOfEitherSideInfectsTheEnemiesItLandsAmongAndSparesItsTeammate()
    {
        foreach (Team side in new[] { Team.Red, Team.Blue })
        {
            Team other = side == Team.Red ? Team.Blue : Team.Red;
            Plugin.Battlefield();
            Unit spitter = Host.Stage("Spitter Zombie", side)[0];
            // Unarmed units, so that nobody dies: the target 4 m off (within the throw, beyond the
            // claws), an enemy and a teammate of the spitter within the spit's 0.6 of its hip.
            Unit target = Host.Stage("UNIT_SUBUNITS_CATAPULTRIDER", other)[0];
            target.transform.position += new Vector3(0f, 0f, side == Team.Red ? 3.6f : -3.6f);
            Unit enemy = Plugin.Spawn("UNIT_SECRET_RAPTOR", target.transform.position + new Vector3(0.4f, 0f, 0f), other);
            Unit teammate = Plugin.Spawn("UNIT_SUBUNITS_SNAKE", target.transform.position - new Vector3(0.4f, 0f, 0f), side);
            // The potion is thrown once its 30 s cooldown has run.
            string log = Run(30.5f);
            Assert.True(Infected(target) && Infected(enemy), "a " + side + " throw did not infect the enemies");
            Assert.False(Infected(teammate), "a " + side + " throw infected the teammate");
            // The spit found the target already infected by the potion's hit, and infected the other.
            Assert.Contains("Spit hit infection -> UNIT_SECRET_RAPTOR", log);
            Assert.DoesNotContain("Spit hit infection -> UNIT_SUBUNITS_CATAPULTRIDER", log);
            // A throw that hits the teammate itself leaves it clean too.
            RangeWeapon potion = (RangeWeapon)spitter.WeaponHandler.leftWeapon;
            potion.SpawnProjectile(potion.transform.position, Quaternion.identity, teammate.data);
            Run(1f);
            Assert.False(Infected(teammate), "a " + side + " throw that hit the teammate infected it");
        }
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<TrailRenderer>(), t => t.name == "ZombieTrailRuntime" && t.startColor.g > 0.8f);
    }

    [Fact]
    public void TheGiantClawSpawnsAnInfectingBlastWhereItStrikes()
    {
        Plugin.Battlefield();
        // On Blue, so that a blast of no side (Red by default) would infect its teammate.
        Host.Stage("Giant Zombie", Team.Blue);
        Unit struck = Host.Stage("Footman", Team.Red)[0];
        // An unarmed enemy and a teammate of the giant stand within the blast (3) of the strike,
        // beyond the giant's claws and bite.
        Unit near = Plugin.Spawn("UNIT_SUBUNITS_CATAPULTRIDER", new Vector3(0f, 0f, -2.9f), Team.Red);
        Unit mate = Plugin.Spawn("UNIT_SUBUNITS_CATAPULTRIDER", new Vector3(1f, 0f, -2.4f), Team.Blue);
        // The giant claws first swing at 5 s.
        Run(4.9f);
        Assert.False(Infected(near));
        Run(0.3f);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Explosion>(), e => e.name.StartsWith("僵尸爆炸") && e.transform.position == struck.data.mainRig.position);
        Assert.True(Infected(near), "the blast did not infect the enemy");
        Assert.False(Infected(mate), "the blast infected the giant's teammate");
    }

    [Fact]
    public void AnExplodingZombieThatDiesLeavesABlastOfItsSide()
    {
        Plugin.Battlefield();
        Unit[] red = Host.Stage("Exploding Zombie,Zombie", Team.Red).ToArray();
        Unit[] blue = Host.Stage("Footman*2", Team.Blue).ToArray();
        // The first footman kills the exploding zombie; the second stands back, out of every reach.
        blue[1].transform.position = new Vector3(0f, 0f, 4f);
        Run(5f);
        Assert.False(Infected(blue[1]));
        Assert.Contains("Exploding Zombie died", Run(3f));
        Assert.True(Infected(blue[1]), "the blast did not infect the enemy");
        Assert.False(Infected(red[1]), "the blast infected the teammate");
    }
}
