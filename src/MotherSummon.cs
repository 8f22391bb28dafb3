/*
 * Spawns units from a blueprint in front of the unit it is attached to, on that unit's team, once
 * that unit counts as engaged. Update gates each spawn on a spawn cap, on engagement, on a start
 * delay and then on a repeating interval. HasEngaged treats the unit as engaged if a battle is
 * active, if it has lost health, or if its active weapon is swinging or allowed to fire. The
 * battle flag is read by reflection from a member that is looked up once and cached in static
 * fields shared by every instance. A per-instance blueprintOverride takes priority over the shared
 * static ZombieBlueprint.
 */
using Landfall.TABS;
using Landfall.TABS.AI;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class MotherSummon : MonoBehaviour
{
    /// <summary>
    /// Shared fallback for instances without blueprintOverride; while both are null, Update does
    /// nothing.
    /// </summary>
    public static UnitBlueprint ZombieBlueprint;
    public static float GlobalCooldown;
    private static float globalCooldownRemaining;

    public UnitBlueprint blueprintOverride;
    /// <summary>
    /// Zero or negative means unlimited, because the cap check in Update only applies when this is
    /// above zero.
    /// </summary>
    public int totalSpawns;
    /// <summary>
    /// Seconds counted only after startDelay has elapsed. For example, startDelay 2 and interval 5
    /// put the first spawn about 7 s after engagement begins, then one every 5 s.
    /// </summary>
    public float interval;
    public float startDelay;
    public float detectRadius = 30f;
    public LayerMask enemyLayerMask = -1;
    private Unit unit;
    private float startDelayCounter = 0f;
    private float cdCounter = 0f;
    private int spawned = 0;
    private float detectTimer = 0f;
    private float enemyScanTimer = 0f;
    private bool enemySeen = false;
    private const float EnemyScanInterval = 0.25f;
    /// <summary>
    /// Entries whose object has been destroyed are pruned at the start of each Update that gets
    /// past the alive check.
    /// </summary>
    private readonly List<GameObject> summoned = new List<GameObject>();
    /// <summary>
    /// Set before the lookup runs, so the assembly scan happens at most once per process even when
    /// it finds nothing.
    /// </summary>
    private static bool battleStateProbed;
    private static System.Reflection.MemberInfo battleStateMember;

    void Start()
    {
        unit = GetComponent<Unit>();
        // Falls back to a parent Unit so the component also works when placed on a child object of
        // the unit.
        if (unit == null) unit = GetComponentInParent<Unit>();
        startDelayCounter = 0f;
        cdCounter = 0f;
        spawned = 0;
        Debug.Log("[Zombie] MotherSummon.Start unit=" + (unit != null ? unit.gameObject.name : "NULL") + " blueprint=" + (ZombieBlueprint != null ? ZombieBlueprint.name : "NULL"));
    }

    void Update()
    {
        // While the mother is missing or dead, or no blueprint is available, Update returns early
        // and the counters keep their values.
        if (unit == null || EffectiveBlueprint() == null || unit.data == null || unit.data.Dead) return;

        // Clean up destroyed summons
        for (int i = summoned.Count - 1; i >= 0; i--)
            if (summoned[i] == null) summoned.RemoveAt(i);

        if (totalSpawns > 0 && spawned >= totalSpawns) return;

        // Both counters are reset whenever the unit is not engaged. A lapse in engagement
        // therefore restarts the full start delay and interval from zero.
        if (!HasEngaged())
        {
            startDelayCounter = 0f;
            cdCounter = 0f;
            return;
        }

        startDelayCounter += Time.deltaTime;
        if (startDelayCounter < startDelay) return;

        cdCounter += Time.deltaTime;
        if (cdCounter < interval) return;
        // Reset to zero rather than reduced by interval, so any time past the interval in that
        // frame is dropped.
        cdCounter = 0f;

        // Counted before the spawn is attempted, so a failed spawn still uses up one of
        // totalSpawns, and the log shows a 1-based count.
        spawned++;
        SpawnZombie();
    }

    private bool HasEngaged()
    {
        try
        {
            // Any exception in the checks below is logged as a warning and treated as not engaged.
            if (unit == null || unit.data == null)
                return false;

            // 1) Battle has started.
            if (IsBattleActive()) return true;

            // 2) The mother has taken damage.
            if (unit.data.healthHandler != null && unit.data.health < unit.data.maxHealth)
                return true;

            // 3) The mother is swinging/firing = it has already spotted a target.
            WeaponHandler wh = unit.WeaponHandler;
            if (wh != null)
            {
                // activeWeapon is read by name through SLMA.s.GetField; a null result skips the
                // weapon checks.
                Weapon weapon = (Weapon)SLMA.s.GetField<WeaponHandler>(wh, "activeWeapon");
                if (weapon != null)
                {
                    MeleeWeapon melee = weapon as MeleeWeapon;
                    if (melee != null && melee.isSwinging) return true;
                    RangeWeapon ranged = weapon as RangeWeapon;
                    if (ranged != null && ranged.allowedToFire) return true;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[Zombie] MotherSummon.HasEngaged 异常: " + ex.Message);
        }
        return false;
    }

    private static bool IsBattleActive()
    {
        // Only the first call performs the lookup; later calls reuse the cached member, or return
        // false at once if it was not found.
        if (!battleStateProbed)
        {
            battleStateProbed = true;
            battleStateMember = FindBattleStateMember();
        }
        if (battleStateMember == null) return false;
        try
        {
            System.Reflection.PropertyInfo prop = battleStateMember as System.Reflection.PropertyInfo;
            if (prop != null)
            {
                System.Reflection.MethodInfo getter = prop.GetGetMethod(true);
                if (getter == null) return false;
                // For an instance member, the first object of the declaring type found in the
                // scene is read; if none exists, the battle counts as inactive.
                object target = getter.IsStatic ? null : UnityEngine.Object.FindObjectOfType(prop.DeclaringType);
                if (!getter.IsStatic && target == null) return false;
                // Any exception from reflection or the cast falls through to return false.
                return (bool)prop.GetValue(target, null);
            }
            System.Reflection.FieldInfo field = battleStateMember as System.Reflection.FieldInfo;
            if (field != null)
            {
                object target = field.IsStatic ? null : UnityEngine.Object.FindObjectOfType(field.DeclaringType);
                if (!field.IsStatic && target == null) return false;
                return (bool)field.GetValue(target);
            }
        }
        catch (Exception) { }
        return false;
    }

    private static System.Reflection.MemberInfo FindBattleStateMember()
    {
        // Assemblies whose types cannot be loaded are skipped.
        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
        for (int i = 0; i < assemblies.Length; i++)
        {
            Type[] types;
            try { types = assemblies[i].GetTypes(); }
            catch (Exception) { continue; }
            for (int j = 0; j < types.Length; j++)
            {
                Type t = types[j];
                // Matches on the simple type name only, so the first GameStateManager found in any
                // assembly wins. On that type, isBattleState is preferred over m_inBattleState.
                if (t == null || t.Name != "GameStateManager") continue;
                PropertyInfo prop = t.GetProperty("isBattleState",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static
                    | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (prop != null && prop.PropertyType == typeof(bool))
                {
                    Debug.Log("[Zombie] battle state source: " + t.FullName + ".isBattleState");
                    return prop;
                }
                FieldInfo fld = t.GetField("m_inBattleState",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static
                    | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (fld != null && fld.FieldType == typeof(bool))
                {
                    Debug.Log("[Zombie] battle state source: " + t.FullName + ".m_inBattleState");
                    return fld;
                }
            }
        }
        Debug.Log("[Zombie] battle state source: NOT FOUND (fallback to damage/weapon checks)");
        return null;
    }

    private UnitBlueprint EffectiveBlueprint()
    {
        return blueprintOverride != null ? blueprintOverride : ZombieBlueprint;
    }

    private void SpawnZombie()
    {
        try
        {
            // The spawn point is 2 units ahead of the main rig plus a random offset within radius
            // 1, with y then flattened to the rig height. For example, a rig at (0,1,0) facing +z
            // with offset (0.5,0.3,-0.2) gives (0.5,1,1.8).
            Vector3 pos = unit.data.mainRig.position + unit.data.mainRig.transform.forward * 2f
                        + UnityEngine.Random.insideUnitSphere * 1f;
            pos.y = unit.data.mainRig.position.y;

            var units = EffectiveBlueprint().Spawn(pos,
                Quaternion.LookRotation(unit.data.mainRig.transform.forward),
                unit.Team);
            // Only the first object returned by Spawn is adjusted and tracked.
            GameObject zombie = units[0];

            Unit u = zombie.GetComponent<Unit>();
            if (u != null)
                u.data.fallTime = 0.3f;

            summoned.Add(zombie);
            Debug.Log("[ZombieFull] 召唤了 " + EffectiveBlueprint().name + " (" + spawned + "/" + totalSpawns + ")");
        }
        catch (Exception ex)
        {
            // A failure is only logged, and the spawn still counts toward totalSpawns.
            Debug.LogError("[Zombie] 母体召唤失败: " + ex);
        }
    }
}
