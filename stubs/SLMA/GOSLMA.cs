// Stand-in for the SLMA modding library: GOSLMA, events fired as the game spawns units and projectiles.
using System;
using DM;
using HarmonyLib;
using Landfall.TABS;
using UnityEngine;

public static class GOSLMA
{
    /// <summary>Each weapon a spawned unit holds.</summary>
    public static event Action<GameObject, Team, Unit, MeleeWeapon, RangeWeapon, LandfallContentDatabase> EditWeapons;
    /// <summary>Each projectile a unit fires, before it hits.</summary>
    public static event Action<GameObject, ProjectileHit, Unit, LandfallContentDatabase> EditProjectiles;
    /// <summary>Each unit once it is complete.</summary>
    public static event Action<Unit, LandfallContentDatabase> CodeAfterSpawn;
    /// <summary>Each child move of a spawned unit, with its index in the blueprint.</summary>
    public static event Action<GameObject, int, Unit, LandfallContentDatabase> EditCombatMoves;
    /// <summary>Each cloth of a spawned unit, with its index in the blueprint.</summary>
    public static event Action<GameObject, CharacterItem, PropItemData, Unit, int, LandfallContentDatabase> EditClothes;

    private static bool installed;

    /// <summary>The first use (adding a handler) installs the hooks.</summary>
    static GOSLMA()
    {
        Install();
    }

    /// <summary>Postfixes on the game's UnitBlueprint.Spawn and RangeWeapon.SpawnProjectile, once.</summary>
    internal static void Install()
    {
        if (installed) return;
        installed = true;
        Harmony harmony = new Harmony("slma.goslma");
        harmony.Patch(AccessTools.Method(typeof(UnitBlueprint), nameof(UnitBlueprint.Spawn)),
            postfix: new HarmonyMethod(typeof(GOSLMA), nameof(AfterSpawn)));
        harmony.Patch(AccessTools.Method(typeof(RangeWeapon), nameof(RangeWeapon.SpawnProjectile)),
            postfix: new HarmonyMethod(typeof(GOSLMA), nameof(AfterSpawnProjectile)));
    }

    /// <summary>Spawn returns the unit first (its riders, spawned by their own Spawn calls, follow).</summary>
    private static void AfterSpawn(GameObject[] __result)
    {
        Unit unit = __result != null && __result.Length > 0 && __result[0] != null ? __result[0].GetComponentInChildren<Unit>(true) : null;
        if (unit == null) return;
        LandfallContentDatabase db = ContentDatabase.Instance().LandfallContentDatabase;
        WeaponHandler hands = unit.WeaponHandler;
        if (hands != null)
        {
            foreach (Weapon weapon in new[] { hands.rightWeapon, hands.leftWeapon })
            {
                if (weapon != null)
                    Fire(EditWeapons, weapon.gameObject, unit.Team, unit, weapon.GetComponent<MeleeWeapon>(), weapon.GetComponent<RangeWeapon>(), db);
            }
        }
        for (int i = 0; i < unit.spawnedMoves.Count; i++)
            Fire(EditCombatMoves, unit.spawnedMoves[i], i, unit, db);
        for (int i = 0; i < unit.spawnedClothes.Count; i++)
        {
            CharacterItem item = unit.spawnedClothes[i];
            Fire(EditClothes, item.gameObject, item, item.propData, unit, i, db);
        }
        Fire(CodeAfterSpawn, unit, db);
    }

    private static void AfterSpawnProjectile(RangeWeapon __instance, GameObject __result)
    {
        if (__result == null) return;
        Fire(EditProjectiles, __result, __result.GetComponentInChildren<ProjectileHit>(true), __instance.GetComponentInParent<Unit>(),
            ContentDatabase.Instance().LandfallContentDatabase);
    }

    /// <summary>Calls each handler; one that throws is logged and does not stop the others or the game.</summary>
    private static void Fire(Delegate handlers, params object[] args)
    {
        if (handlers == null) return;
        foreach (Delegate handler in handlers.GetInvocationList())
        {
            try
            {
                handler.DynamicInvoke(args);
            }
            catch (Exception e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }
}
