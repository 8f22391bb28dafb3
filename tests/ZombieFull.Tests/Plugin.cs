using System;
using System.IO;
using System.Linq;
using Landfall.TABS;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The plug-in loaded once for the whole run, as the example loads it, with the log of its load.
/// </summary>
static class Plugin
{
    public static readonly string LoadLog = Logged(Host.Start);

    /// <summary>Runs the action and returns what it wrote to the log.</summary>
    public static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// <summary>
    /// Loads the plug-in if it is not yet, and clears the field of every unit and of what battles
    /// leave lying (projectiles and clouds that would still hit the units staged on the same spots).
    /// </summary>
    public static void Battlefield()
    {
        GC.KeepAlive(LoadLog);
        foreach (Unit unit in UnityEngine.Object.FindObjectsOfType<Unit>())
            UnityEngine.Object.Destroy(unit.transform.root.gameObject);
        foreach (TeamHolder left in UnityEngine.Object.FindObjectsOfType<TeamHolder>())
            UnityEngine.Object.Destroy(left.transform.root.gameObject);
        EngineHost.Frame();
    }

    public static UnitBlueprint Blueprint(string name)
    {
        return DM.ContentDatabase.Instance().LandfallContentDatabase.GetUnitBlueprints().First(b => b.Entity.Name == name);
    }

    public static Unit Spawn(string name, Vector3 position, Team team)
    {
        return Blueprint(name).Spawn(position, Quaternion.identity, team)[0].GetComponent<Unit>();
    }

    public static Unit[] Units(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Unit>().Where(u => u.unitBlueprint != null && u.unitBlueprint.Entity.Name == name).ToArray();
    }
}
