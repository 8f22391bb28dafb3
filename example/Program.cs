// The start: does the host's part and no more. It loads the game's content, then the plug-in as
// BepInEx does, and shows what the plug-in registered.
//
//   dotnet run --project example -- list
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

    public static int Main(string[] args)
    {
        string command = args.Length > 0 ? args[0] : "";
        if (command != "list")
        {
            Console.WriteLine("usage: example list");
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
