/*
 * Tests the infection countdown. A Zombification effect added to a unit turns it into a replica on
 * the other side once the time for the current rate has run out, and the replica carries the green
 * skeleton material. The shared Template is built once and reused for every infection. The second
 * test changes the static GlobalInfectionRate with F7 and has to cycle it back in its finally
 * block, because later tests read the same static rate.
 */
using System.Collections.Generic;
using System.Linq;
using Landfall.TABS;
using UnityEngine;
using Xunit;
using Zombie;

public class InfectionTests
{
    /// <summary>
    /// Built once by ConvenientInstance(1f) and passed to AddEffectToTarget for every infection.
    /// </summary>
    static readonly UnitEffectBase Template = Zombification.ConvenientInstance(1f);

    [Fact]
    public void AnInfectedUnitTurnsAfterThirtySecondsIntoAGreenReplicaOnTheInfectingSide()
    {
        Plugin.Battlefield();
        Unit footman = Plugin.Spawn("Footman", new Vector3(0f, 0f, 0f), Team.Blue);
        UnitEffectBase.AddEffectToTarget(footman.gameObject, Template);

        EngineHost.Run(20f);
        // A second infection at 20 s must not add a second Zombification, and the timing asserts
        // that follow show it does not restart the countdown either.
        UnitEffectBase.AddEffectToTarget(footman.gameObject, Template);
        Assert.Single(footman.GetComponentsInChildren<Zombification>(true));
        EngineHost.Run(9.8f);
        Assert.True(footman != null, "turned before 30 s");
        Assert.Equal(Team.Blue, Plugin.Units("Footman").Single().Team);

        // 9.8 s put the clock at 29.8 s; 0.5 s more passes 30 s, so the unit must have turned.
        EngineHost.Run(0.5f);
        Assert.True(footman == null, "the Ping restarted the countdown");
        Unit replica = Plugin.Units("Footman").Single();
        Assert.Equal(Team.Red, replica.Team);
        Assert.NotNull(replica.GetComponent<SkeletonZombieColor>());
        Assert.Same(SkeletonZombieColor.GreenMaterial, replica.transform.Find("Body").GetComponent<Renderer>().sharedMaterial);
    }

    [Fact]
    public void F7CyclesTheRateAndAnInfectionThenTurnsInFifteenSeconds()
    {
        Plugin.Battlefield();
        List<float> rates = new List<float>();
        try
        {
            Assert.Contains("[ZombieFull] InfectionRate -> x2 = 15s", Plugin.Logged(() => { EngineHost.PressKey(KeyCode.F7); EngineHost.Frame(); }));
            Assert.Equal(2f, Zombification.GlobalInfectionRate);

            Unit footman = Plugin.Spawn("Footman", Vector3.zero, Team.Red);
            UnitEffectBase.AddEffectToTarget(footman.gameObject, Template);
            // At x2 the 30 s countdown halves to 15 s, so the unit is still there at 14.8 s and
            // has turned by 15.3 s.
            EngineHost.Run(14.8f);
            Assert.True(footman != null, "turned before 15 s");
            EngineHost.Run(0.5f);
            Assert.True(footman == null, "not turned at 15 s");
            Assert.Equal(Team.Blue, Plugin.Units("Footman").Single().Team);
        }
        finally
        {
            // x2 -> x4 -> x10 -> x0.5 -> x1, so the other tests see the starting rate.
            for (int i = 0; i < 4; i++) { EngineHost.PressKey(KeyCode.F7); EngineHost.Frame(); rates.Add(Zombification.GlobalInfectionRate); }
        }
        Assert.Equal(new[] { 4f, 10f, 0.5f, 1f }, rates);
    }
}
