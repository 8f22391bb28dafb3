// The start: does the host's part and no more. It loads the game's content, then the plug-in as
// BepInEx does, and shows what the plug-in registered or stages a battle and runs it.
//
//   dotnet run --project example -- list
//   dotnet run --project example -- battle SECONDS RED BLUE [KEY@SECONDS ...]
//     RED and BLUE: comma-separated blueprint names, each optionally followed by *N for N of them
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BepInEx.Bootstrap;
using DM;
using Landfall.TABS;
using UnityEngine;

public static class Host
{
    private static bool started;

    /// <summary>
    /// Loads the game's content, then the ZombieFull assembly through the BepInEx loader, so that
    /// Loader, Main and UManager.Init run. The plug-in is loaded once per process, as in the game.
    /// </summary>
    public static void Start()
    {
        if (started) return;
        started = true;
        EngineHost.Reset();
        ContentDatabase.Instance();
        Chainloader.LoadPlugins(Assembly.Load("ZombieFull"));
    }

    /// <summary>The factions the plug-in registered, in the order it registered them.</summary>
    public static IEnumerable<Faction> PluginFactions()
    {
        return SLMATool.SLMADic.Values.OfType<Faction>();
    }

    /// <summary>
    /// Spawns one side: "Name*N,Other" gives N of Name and one Other, in a row across the field.
    /// Red stands at z = -0.4 facing blue at z = +0.4, near enough for a bite to reach.
    /// </summary>
    public static List<Unit> Stage(string side, Team team)
    {
        List<Unit> units = new List<Unit>();
        float z = team == Team.Red ? -0.4f : 0.4f;
        Quaternion facing = Quaternion.LookRotation(team == Team.Red ? Vector3.forward : -Vector3.forward);
        foreach (string entry in side.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            string[] parts = entry.Split('*');
            int count = parts.Length > 1 ? int.Parse(parts[1]) : 1;
            UnitBlueprint blueprint = ContentDatabase.Instance().LandfallContentDatabase.GetUnitBlueprints().FirstOrDefault(b => b.Entity.Name == parts[0]);
            if (blueprint == null) throw new ArgumentException("no blueprint named " + parts[0]);
            for (int i = 0; i < count; i++)
            {
                Vector3 position = new Vector3(units.Count * 1.5f, 0f, z);
                units.Add(blueprint.Spawn(position, facing, team)[0].GetComponent<Unit>());
            }
        }
        return units;
    }

    /// <summary>Runs the battle for that many simulated seconds, pressing each KEY@SECONDS at its time.</summary>
    public static void Run(float seconds, IEnumerable<string> keys)
    {
        var presses = keys.Select(k => k.Split('@')).Select(k => (key: Enum.Parse<KeyCode>(k[0]), at: float.Parse(k[1], System.Globalization.CultureInfo.InvariantCulture))).OrderBy(k => k.at).ToList();
        float end = Time.time + seconds, start = Time.time;
        while (Time.time < end)
        {
            while (presses.Count > 0 && presses[0].at <= Time.time - start)
            {
                EngineHost.PressKey(presses[0].key);
                presses.RemoveAt(0);
            }
            EngineHost.Frame();
        }
    }

    public static int Main(string[] args)
    {
        string command = args.Length > 0 ? args[0] : "";
        if (command == "battle" && args.Length >= 4)
        {
            Start();
            List<Unit> staged = Stage(args[2], Team.Red);
            staged.AddRange(Stage(args[3], Team.Blue));
            Run(float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture), args.Skip(4));
            foreach (Team team in new[] { Team.Red, Team.Blue })
            {
                Console.WriteLine(team + ":");
                foreach (Unit unit in UnityEngine.Object.FindObjectsOfType<Unit>().Where(u => u.Team == team && u.unitBlueprint != null))
                    Console.WriteLine("  " + unit.unitBlueprint.Entity.Name + "  " + (unit.data != null && unit.data.Dead ? "dead" : "alive"));
            }
            // A unit that sank after dying, or that turned, is no longer on the field.
            Console.WriteLine("Gone: " + staged.Count(u => u == null) + " of the " + staged.Count + " staged units");
            return 0;
        }
        if (command != "list")
        {
            Console.WriteLine("usage: example list | example battle SECONDS RED BLUE [KEY@SECONDS ...]");
            return 2;
        }
        Start();
        foreach (Faction faction in PluginFactions())
        {
            Console.WriteLine(faction.Entity.Name + " (" + faction.Units.Length + " units)");
            foreach (UnitBlueprint unit in faction.Units)
                Console.WriteLine("  " + unit.Entity.Name + "  health " + unit.health + "  cost " + unit.cost
                    + "  right " + Describe(unit.RightWeapon) + "  left " + Describe(unit.LeftWeapon));
        }
        return 0;
    }

    private static string Describe(GameObject weapon)
    {
        return weapon != null ? weapon.name : "-";
    }
}
