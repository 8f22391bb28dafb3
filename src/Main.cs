using BepInEx;
using DM;
using HarmonyLib;
using Landfall.TABS;
using Landfall.TABS.GameMode;
using System;
using TFBGames;
using UnityEngine;

// Not a plug-in of its own: Loader is the one [BepInPlugin] and adds Main to its object.
public class Main : MonoBehaviour
{
    public LandfallUnitDatabase db;
    public void Awake()
    {
        Debug.Log("[ZombieFull] loading...");
        Zombie.GlobalNaNBlocker.Install(new Harmony("org.bepinex.plugins.ZombieFull"));

        SLMALoader.GetInstance();

        // Init UManager databases
        try
        {
            UManager.Init(DM.ContentDatabase.Instance().LandfallContentDatabase);
            Debug.Log("[ZombieFull] UManager.Init complete.");
        }
        catch (Exception ex)
        {
            Debug.LogError("[ZombieFull] UManager.Init FAILED: " + ex);
            // Rethrowing after logging stops Awake here, so "Loaded Successfully" is never logged
            // when UManager.Init fails.
            throw;
        }

        Debug.Log("[ZombieFull] Loaded Successfully");
    }
}
