/*
 * Keeps spawned units frozen and hidden, and tunes zombie variants after they appear.
 * SpawnerRuntimeLock and SwordEyeHider rerun an Apply step on a fixed frame schedule, so parts
 * that are created or re-enabled a few frames later are caught again. SwordRingSpawner waits for
 * its ProjectileHit to report done, then spawns a ring of blueprints on the holder's team.
 * ZombieCombatMoveTuning looks up the unit's name in static tables and edits its wings, dodge,
 * range, spawn scale, delay and combat moves. The empty marker components record which
 * multiplicative edits were already made, so retries do not compound them.
 */
using System.Collections;
using UnityEngine;
using Landfall.TABS;
using Landfall.TABS.AI;
using TFBGames;

namespace Zombie {

/// <summary>
/// Hides a unit's body and weapons, freezes its rigidbodies and sets its unit data; targetable
/// decides whether the frozen body still collides and can be chosen as a target.
/// </summary>
public class SpawnerRuntimeLock : MonoBehaviour
{
    /// <summary>
    /// Read on every Apply pass, so a change takes effect at the next scheduled pass.
    /// </summary>
    public bool targetable = false;
    /// <summary>
    /// Cached by Run; SyncAttackRange and LockUnitData repeat the lookup themselves if it is still
    /// null.
    /// </summary>
    Unit unit;
    /// <summary>
    /// Set when a Run loop completes; any other Run loop on this object sees it after its next
    /// frame and stops, and OnEnable clears it.
    /// </summary>
    bool finished;

    void Start() { StartCoroutine(Run()); }
    void OnEnable() { finished = false; StartCoroutine(Run()); }

    /// <summary>
    /// Frame counts since Run began at which Apply runs: every frame for the first five, then at
    /// widening gaps up to frame 300, 21 passes in all.
    /// </summary>
    static readonly int[] Schedule = {
        0, 1, 2, 3, 4,
        6, 8, 10, 13, 16, 20, 25, 30,
        40, 55, 75, 100, 130, 170, 220, 300
    };

    /// <summary>
    /// Counts frames in last and yields one frame per step until the next scheduled frame; the 0
    /// entry makes the first Apply happen in the same frame Run starts, and the 1 entry one frame
    /// later.
    /// </summary>
    IEnumerator Run()
    {
        unit = GetComponent<Unit>();
        if (unit == null) unit = GetComponentInParent<Unit>();

        int last = 0;
        for (int i = 0; i < Schedule.Length && !finished; i++)
        {
            // Example: after the pass at frame 4, the entry 6 makes this loop yield twice before
            // Apply runs again.
            while (last < Schedule[i]) { last++; yield return null; if (finished) yield break; }
            Apply();
        }
        finished = true;
    }

    float lastSyncedRange = -1f;

    /// <summary>
    /// Each step sits in its own try, so an exception in one, such as hiding renderers, does not
    /// skip locking physics or syncing range; only the hide, physics and range failures are logged.
    /// </summary>
    public void Apply()
    {
        try
        {
            HideAllRenderers();
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("[ZombieFull] SpawnerLock hide failed: " + e.Message);
        }

        try
        {
            HideEyes();
        }
        catch (System.Exception)
        {
        }

        try
        {
            LockRigidbodies();
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("[ZombieFull] SpawnerLock physics failed: " + e.Message);
        }

        try
        {
            LockUnitData();
        }
        catch (System.Exception)
        {
        }

        try
        {
            HideWeaponModels();
        }
        catch (System.Exception)
        {
        }

        try
        {
            SyncAttackRange();
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("[ZombieFull] SpawnerLock attack range failed: " + e.Message);
        }
    }

    /// <summary>
    /// Sets the unit's attack distance to the longest maxRange among its held weapons, or among any
    /// RangeWeapon children if the hands give nothing positive. Example: right 8 and left 12 give
    /// 12, so m_AttackDistance becomes 12 and m_PreferedDistance 11.7. With no positive range the
    /// unit is left untouched.
    /// </summary>
    void SyncAttackRange()
    {
        if (unit == null) { unit = GetComponent<Unit>(); if (unit == null) unit = GetComponentInParent<Unit>(); }
        if (unit == null) return;

        float range = 0f;
        WeaponHandler wh = GetComponentInChildren<WeaponHandler>(true);
        if (wh != null)
        {
            if (wh.rightWeapon != null && wh.rightWeapon.maxRange > range) range = wh.rightWeapon.maxRange;
            if (wh.leftWeapon != null && wh.leftWeapon.maxRange > range) range = wh.leftWeapon.maxRange;
        }
        if (range <= 0f)
        {
            RangeWeapon[] rws = GetComponentsInChildren<RangeWeapon>(true);
            for (int i = 0; i < rws.Length; i++)
                if (rws[i] != null && rws[i].maxRange > range) range = rws[i].maxRange;
        }
        if (range <= 0f) return;

        // Approximately avoids rewriting the distances on every pass when they already match.
        bool changed = !Mathf.Approximately(unit.m_AttackDistance, range);
        if (changed)
        {
            unit.m_AttackDistance = range;
            unit.m_PreferedDistance = range - 0.3f;
        }

        // UpdateECSValues is called on each pass whether or not the distances changed.
        UnitAPI api = unit.api;
        if (api == null) api = unit.GetComponent<UnitAPI>();
        if (api != null) api.UpdateECSValues();
    }

    /// <summary>
    /// Disables every renderer under this object, inactive ones included, except those under a
    /// CharacterItem.
    /// </summary>
    void HideAllRenderers()
    {
        Renderer[] all = GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i] == null) continue;
            if (IsClothRenderer(all[i])) continue;
            all[i].enabled = false;
        }
    }

    /// <summary>
    /// GetComponentInParent also checks the renderer's own object, so a renderer on the
    /// CharacterItem itself counts as cloth and stays visible.
    /// </summary>
    static bool IsClothRenderer(Renderer renderer)
    {
        return renderer.GetComponentInParent<CharacterItem>() != null;
    }

    void HideEyes()
    {
        EyeSpawner eyes = GetComponentInChildren<EyeSpawner>(true);
        if (eyes != null) eyes.SetEyesVisable(false);
    }

    /// <summary>
    /// Makes each rigidbody kinematic with no gravity, frozen rotation and zero velocity, so the
    /// body holds its pose; collisions stay on only when targetable is set.
    /// </summary>
    void LockRigidbodies()
    {
        Rigidbody[] rbs = GetComponentsInChildren<Rigidbody>(true);
        for (int i = 0; i < rbs.Length; i++)
        {
            Rigidbody rb = rbs[i];
            if (rb == null) continue;
            rb.freezeRotation = true;
            rb.isKinematic = true;
            rb.useGravity = false;
            rb.detectCollisions = targetable;
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Repeats the Unit lookup in case Run found none.
    /// </summary>
    void LockUnitData()
    {
        if (unit == null)
        {
            unit = GetComponent<Unit>();
            if (unit == null) unit = GetComponentInParent<Unit>();
        }
        if (unit == null) return;
        // Prevent physics from throwing the frozen corpse around / knocking it over.
        if (unit.data != null) unit.data.canFall = false;
        // Forces the unit to AI control; a targeting priority multiplier of 0 is used when
        // targetable is false.
        unit.unitType = Unit.UnitType.AI;
        unit.targetingPriorityMultiplier = targetable ? 1f : 0f;
        try
        {
            // Zeroing the Balance force multiplier stops that component from pushing the body; its
            // own try keeps a failure here silent.
            Balance bal = GetComponentInChildren<Balance>(true);
            if (bal != null) bal.forceMultiplier = 0f;
        }
        catch (System.Exception) { }
    }

    /// <summary>
    /// For each RangeWeapon, scales it to zero, turns off collisions on its own rigidbody and
    /// disables its renderers, ropes and line renderers; each weapon has its own try, so one
    /// failing weapon does not stop the rest.
    /// </summary>
    void HideWeaponModels()
    {
        RangeWeapon[] weapons = GetComponentsInChildren<RangeWeapon>(true);
        for (int i = 0; i < weapons.Length; i++)
        {
            RangeWeapon weapon = weapons[i];
            if (weapon == null) continue;
            try
            {
                weapon.transform.localScale = Vector3.zero;

                Rigidbody rb = weapon.GetComponent<Rigidbody>();
                if (rb != null) rb.detectCollisions = false;

                Renderer[] rs = weapon.GetComponentsInChildren<Renderer>(true);
                for (int r = 0; r < rs.Length; r++)
                    if (rs[r] != null) rs[r].enabled = false;

                Rope[] ropes = weapon.GetComponentsInChildren<Rope>(true);
                for (int r = 0; r < ropes.Length; r++)
                {
                    if (ropes[r] == null) continue;
                    ropes[r].enabled = false;
                    LineRenderer lr = ropes[r].GetComponent<LineRenderer>();
                    if (lr != null) lr.enabled = false;
                }

                LineRenderer[] lrs = weapon.GetComponentsInChildren<LineRenderer>(true);
                for (int r = 0; r < lrs.Length; r++)
                    if (lrs[r] != null) lrs[r].enabled = false;
            }
            catch (System.Exception)
            {
            }
        }
    }
}

/// <summary>
/// Hides the eyes of every EyeSpawner under this object on the same kind of frame schedule as
/// SpawnerRuntimeLock, 16 passes up to frame 300.
/// </summary>
public class SwordEyeHider : MonoBehaviour
{
    static readonly int[] Schedule = {
        0, 1, 2, 3,
        5, 8, 12, 18, 25, 35, 50, 70, 100,
        150, 220, 300
    };

    bool finished;

    void Start() { StartCoroutine(Run()); }
    void OnEnable() { finished = false; StartCoroutine(Run()); }

    IEnumerator Run()
    {
        int last = 0;
        for (int i = 0; i < Schedule.Length && !finished; i++)
        {
            // Same frame counting as SpawnerRuntimeLock.Run: Apply runs at frame 0 without a
            // yield, then once last reaches each later entry.
            while (last < Schedule[i]) { last++; yield return null; if (finished) yield break; }
            Apply();
        }
        finished = true;
    }

    public void Apply()
    {
        try
        {
            EyeSpawner[] eyeSpawners = GetComponentsInChildren<EyeSpawner>(true);
            for (int i = 0; i < eyeSpawners.Length; i++)
                if (eyeSpawners[i] != null) eyeSpawners[i].SetEyesVisable(false);
        }
        catch (System.Exception)
        {
        }
    }
}

/// <summary>
/// Spawns ringUnits evenly spaced on a circle around this object once its child ProjectileHit
/// reports done and startDelay seconds have passed.
/// </summary>
public class SwordRingSpawner : MonoBehaviour
{
    public UnitBlueprint[] ringUnits;
    public float radius = 6f;
    public float startDelay = 0f;
    public float startAngleDegrees = 0f;
    public bool spawnOnlyOnce = true;

    ProjectileHit projectileHit;
    TeamHolder teamHolder;
    float delayCounter = 0f;
    bool fired = false;
    bool ready = false;
    bool resolved = false;

    void Start()
    {
        EnsureResolved();
    }

    /// <summary>
    /// Runs its lookup once per reset; if the ProjectileHit or TeamHolder is missing it disables
    /// the component, and only ResetState can arm it again.
    /// </summary>
    void EnsureResolved()
    {
        if (resolved) return;
        resolved = true;

        projectileHit = GetComponentInChildren<ProjectileHit>();
        teamHolder = GetComponent<TeamHolder>();

        if (projectileHit == null || teamHolder == null)
        {
            Debug.LogWarning("[ZombieFull] SwordRingSpawner: missing ProjectileHit/TeamHolder, disabled. go=" + gameObject.name);
            enabled = false;
            return;
        }

        ready = true;
        Debug.Log("[ZombieFull] SwordRingSpawner armed: units=" + (ringUnits != null ? ringUnits.Length : 0) + " radius=" + radius.ToString("0.##"));
    }

    /// <summary>
    /// EnsureResolved is also called here, not only in Start, so state cleared by ResetState is
    /// resolved again before the next check.
    /// </summary>
    void Update()
    {
        if (fired) return;
        EnsureResolved();
        if (!ready) return;
        if (!projectileHit.done) return;

        // The delay counts only frames after the hit is done, since earlier frames return above.
        delayCounter += Time.deltaTime;
        if (delayCounter < startDelay) return;

        // When spawnOnlyOnce is false, fired stays false and, because the counter is never reset,
        // SpawnRing runs again on every later frame.
        fired = spawnOnlyOnce;
        SpawnRing();
    }

    /// <summary>
    /// Slot i gets angle startAngleDegrees + i times 360/n. Example: 4 units, radius 6, start 0
    /// give angles 0, 90, 180, 270 and offsets (0,0,6), (6,0,0), (0,0,-6), (-6,0,0), each unit
    /// facing the center. A single unit, or a radius of 0 or less, spawns at the center with this
    /// object's rotation.
    /// </summary>
    void SpawnRing()
    {
        if (ringUnits == null || ringUnits.Length == 0)
        {
            Debug.LogWarning("[ZombieFull] SwordRingSpawner: ringUnits empty, nothing to spawn");
            return;
        }
        if (teamHolder == null)
        {
            Debug.LogWarning("[ZombieFull] SwordRingSpawner: teamHolder lost, abort");
            return;
        }

        Vector3 center = transform.position;
        int n = ringUnits.Length;
        int spawnedCount = 0;
        for (int i = 0; i < n; i++)
        {
            UnitBlueprint blueprint = ringUnits[i];
            // Null entries are skipped but still hold their slot, so the ring keeps a gap and n in
            // the log counts them.
            if (blueprint == null) continue;

            float ang = (startAngleDegrees + (360f / Mathf.Max(1, n)) * i) * Mathf.Deg2Rad;
            Vector3 offset = (radius > 0f && n > 1)
                ? new Vector3(Mathf.Sin(ang) * radius, 0f, Mathf.Cos(ang) * radius)
                : Vector3.zero;
            Vector3 pos = center + offset;

            Quaternion rot = (radius > 0f && n > 1)
                ? Quaternion.LookRotation((center - pos), Vector3.up)
                : transform.rotation;

            // A failing spawn is logged and the loop moves on, so spawnedCount counts only
            // successful spawns.
            try
            {
                blueprint.Spawn(pos, rot, teamHolder.team, 1f);
                spawnedCount++;
            }
            catch (System.Exception e)
            {
                Debug.LogWarning("[ZombieFull] SwordRingSpawner: spawn failed for " + (blueprint.Entity != null ? blueprint.Entity.Name : "?") + ": " + e.Message);
            }
        }
        Debug.Log("[ZombieFull] SwordRingSpawner: spawned " + spawnedCount + "/" + n + " ring units at radius=" + radius.ToString("0.##") + " center=" + center.ToString("0.0"));
    }

    /// <summary>
    /// Rearms the spawner with new settings: clears the counters, flags and cached references so
    /// the next Update resolves them again, and sets enabled in case a failed resolve switched it
    /// off; spawnOnlyOnce is forced back to true.
    /// </summary>
    public void ResetState(UnitBlueprint[] units, float ringRadius, float delay, float startAngle)
    {
        ringUnits = units;
        radius = ringRadius;
        startDelay = delay;
        startAngleDegrees = startAngle;
        spawnOnlyOnce = true;
        delayCounter = 0f;
        fired = false;
        ready = false;
        resolved = false;
        projectileHit = null;
        teamHolder = null;
        enabled = true;
    }
}

/// <summary>
/// Once the unit and its name are available, applies per-name tuning from the static tables, whose
/// keys must match the name exactly, case included.
/// </summary>
public class ZombieCombatMoveTuning : MonoBehaviour
{
    /// <summary>
    /// Wing settings per name: ScaleMul and FlightForceMul multiply the current values, while the
    /// other fields replace them.
    /// </summary>
    static readonly System.Collections.Generic.Dictionary<string, WingTuning> WingTable =
        new System.Collections.Generic.Dictionary<string, WingTuning>(System.StringComparer.Ordinal)
        {
            { "Flying Zombie",                   new WingTuning { ScaleMul = 0.5f,  FlightForceMul = 6f, HeightVariance = 1f, LegForce = 1f, RotationTorque = 10f, VariationSpeed = 1f } },
            { "Mutated Flying-Seeker Zombie",    new WingTuning { ScaleMul = 0.5f,  FlightForceMul = 6f, HeightVariance = 3f, LegForce = 1f, RotationTorque = 10f, VariationSpeed = 1f } },
            { "2nd Evolution Flying-Shouting-Seeker Zombie",       new WingTuning { ScaleMul = 1.5f,  FlightForceMul = 7f, HeightVariance = 3f, LegForce = 1f, RotationTorque = 10f, VariationSpeed = 5f } },
            { "2nd Evolution Flying-Spitting-Cytokinesis Zombie",   new WingTuning { ScaleMul = 1.25f, FlightForceMul = 7f, HeightVariance = 3f, LegForce = 1f, RotationTorque = 10f, VariationSpeed = 5f } },
            { "2nd Evolution Flying-Exploding-Charging Host Zombie",new WingTuning { ScaleMul = 1.55f, FlightForceMul = 7f, HeightVariance = 3f, LegForce = 1f, RotationTorque = 10f, VariationSpeed = 5f } },
            { "Mutated Flying-Cytokinesis Zombie",               new WingTuning { ScaleMul = 0.5f,  FlightForceMul = 6f, HeightVariance = 3f, LegForce = 1f, RotationTorque = 10f, VariationSpeed = 1f } }
        };

    /// <summary>
    /// Dodge force multipliers written into the unit's DodgeMove.
    /// </summary>
    static readonly System.Collections.Generic.Dictionary<string, float> DodgeTable =
        new System.Collections.Generic.Dictionary<string, float>(System.StringComparer.Ordinal)
        {
            { "Flying Zombie",                       1.75f },
            { "Mutated Flying-Seeker Zombie",        1.5f  },
            { "2nd Evolution Flying-Shouting-Seeker Zombie",      2f    },
            { "2nd Evolution Flying-Spitting-Cytokinesis Zombie",  2f    },
            { "2nd Evolution Flying-Exploding-Charging Host Zombie", 3f  },
            { "Mutated Flying-Cytokinesis Zombie",              1.5f  }
        };

    /// <summary>
    /// Values written into the extraRange of the unit's ConditionalEvent.
    /// </summary>
    static readonly System.Collections.Generic.Dictionary<string, float> ExtraRangeTable =
        new System.Collections.Generic.Dictionary<string, float>(System.StringComparer.Ordinal)
        {
            { "2nd Evolution Flying-Shouting-Seeker Zombie",      10f },
            { "2nd Evolution Flying-Exploding-Charging Host Zombie", 10f }
        };

    /// <summary>
    /// Multiplier applied once to the local scale of the unit's SpawnObject.
    /// </summary>
    static readonly System.Collections.Generic.Dictionary<string, float> SpawnScaleTable =
        new System.Collections.Generic.Dictionary<string, float>(System.StringComparer.Ordinal)
        {
            { "2nd Evolution Flying-Shouting-Seeker Zombie", 2f }
        };

    /// <summary>
    /// Value written into the delay of the unit's DelayEvent.
    /// </summary>
    static readonly System.Collections.Generic.Dictionary<string, float> DelayEventTable =
        new System.Collections.Generic.Dictionary<string, float>(System.StringComparer.Ordinal)
        {
            { "2nd Evolution Flying-Shouting-Seeker Zombie", 0f }
        };

    /// <summary>
    /// Names whose DodgeMove combat moves get includeWeapons and body movement set.
    /// </summary>
    static readonly System.Collections.Generic.HashSet<string> CombatMoveDataTable =
        new System.Collections.Generic.HashSet<string>(System.StringComparer.Ordinal)
        {
            "2nd Evolution Flying-Shouting-Seeker Zombie"
        };

    struct WingTuning
    {
        public float ScaleMul;
        public float FlightForceMul;
        public float HeightVariance;
        public float LegForce;
        public float RotationTorque;
        public float VariationSpeed;
    }

    /// <summary>
    /// Set once Apply succeeds, which ends the retry loop.
    /// </summary>
    bool applied;
    const bool CombatMoveFieldsUnavailable = true;

    void Start()
    {
        StartCoroutine(ApplyWhenReady());
    }

    /// <summary>
    /// Tries once per frame for up to 180 frames and stops on success; if the unit, its name or its
    /// wings never appear, it gives up silently after the last attempt.
    /// </summary>
    System.Collections.IEnumerator ApplyWhenReady()
    {
        for (int i = 0; i < 180; i++)
        {
            if (applied) yield break;

            Unit unit = GetComponent<Unit>();
            if (unit == null) unit = GetComponentInParent<Unit>();
            if (unit != null)
            {
                string unitName = GetUnitName(unit);
                if (!string.IsNullOrEmpty(unitName) && Apply(unit, unitName))
                {
                    applied = true;
                    yield break;
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Returns false only when the name has wing tuning but no Wings child exists yet, so the
    /// caller retries on a later frame; a name found in no table returns true at once, and nothing
    /// more is attempted.
    /// </summary>
    bool Apply(Unit unit, string unitName)
    {
        WingTuning tuning;
        bool hasWings = WingTable.TryGetValue(unitName, out tuning);

        float dodgeForce;
        bool hasDodge = DodgeTable.TryGetValue(unitName, out dodgeForce);

        float extraRange;
        bool hasExtraRange = ExtraRangeTable.TryGetValue(unitName, out extraRange);

        float spawnScale;
        bool hasSpawnScale = SpawnScaleTable.TryGetValue(unitName, out spawnScale);

        float delayEventDelay;
        bool hasDelayEvent = DelayEventTable.TryGetValue(unitName, out delayEventDelay);

        bool hasCombatMoveData = CombatMoveDataTable.Contains(unitName);

        if (!hasWings && !hasDodge && !hasExtraRange && !hasSpawnScale && !hasDelayEvent && !hasCombatMoveData)
        {
            return true;
        }

        GameObject unitObject = unit.gameObject;

        if (hasWings)
        {
            Wings wings = unitObject.GetComponentInChildren<Wings>();
            if (wings == null) return false;

            // The marker components make each multiplication run once per unit object even if
            // Apply runs again; the plain assignments below are safe to repeat.
            if (unitObject.GetComponent<ZombieWingsTuned>() == null)
            {
                // Example: ScaleMul 0.5 halves the wings' local scale, and FlightForceMul 6 makes
                // flightForce six times its current value.
                wings.transform.localScale = wings.transform.localScale * tuning.ScaleMul;
                unitObject.AddComponent<ZombieWingsTuned>();
            }

            if (tuning.FlightForceMul != 1f)
            {
                if (unitObject.GetComponent<ZombieWingsForceTuned>() == null)
                {
                    wings.flightForce *= tuning.FlightForceMul;
                    unitObject.AddComponent<ZombieWingsForceTuned>();
                }
            }

            wings.heightVariance = tuning.HeightVariance;
            wings.legForceMultiplier = tuning.LegForce;
            wings.rotationTorque = tuning.RotationTorque;
            wings.variationSpeed = tuning.VariationSpeed;

            // The tint marker sits on the wings object, not on the unit object like the other wing
            // markers.
            if (wings.GetComponent<ZombieWingsTinted>() == null)
            {
                TintWings(wings.gameObject);
                wings.gameObject.AddComponent<ZombieWingsTinted>();
            }
        }

        if (hasDodge)
        {
            DodgeMove dm = unitObject.GetComponentInChildren<DodgeMove>();
            if (dm != null)
            {
                dm.forceMultiplier = dodgeForce;
            }
        }

        if (hasExtraRange)
        {
            ConditionalEvent ce = unitObject.GetComponentInChildren<ConditionalEvent>();
            if (ce != null)
            {
                ce.extraRange = extraRange;
            }
        }

        if (hasSpawnScale)
        {
            SpawnObject so = unitObject.GetComponentInChildren<SpawnObject>();
            // The ZombieSpawnObjectScaled marker on the SpawnObject's own object keeps the scale
            // from compounding.
            if (so != null && so.GetComponent<ZombieSpawnObjectScaled>() == null)
            {
                so.transform.localScale = so.transform.localScale * spawnScale;
                so.gameObject.AddComponent<ZombieSpawnObjectScaled>();
            }
        }

        if (hasDelayEvent)
        {
            DelayEvent de = unitObject.GetComponentInChildren<DelayEvent>();
            if (de != null)
            {
                de.delay = delayEventDelay;
            }
        }

        if (hasCombatMoveData)
        {
            // The entries are plain data held in each DodgeMove's moves, not components.
            DodgeMove[] dodges = unitObject.GetComponentsInChildren<DodgeMove>(true);
            for (int d = 0; d < dodges.Length; d++)
            {
                // The loop condition checks moves for null, so a DodgeMove without moves is passed
                // over.
                CombatMoveDataInstance[] moves = dodges[d].moves;
                for (int i = 0; moves != null && i < moves.Length; i++)
                {
                    CombatMoveDataInstance move = moves[i];
                    if (move == null) continue;
                    move.includeWeapons = true;
                    move.setDirectionContiniouiouss = true;
                    move.rigidbodyToMove = CombatMoveDataInstance.RigidBodyToMove.Body;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Gives each wing renderer clones of its materials with the color set to the fixed tint;
    /// cloning leaves the shared material assets, and any other renderer using them, unchanged.
    /// Line and trail renderers and outline materials keep their look.
    /// </summary>
    static void TintWings(GameObject wingsObject)
    {
        try
        {
            Color tealGreen = new Color(0.339906f, 0.860533f, 0.295041f, 1f);
            Renderer[] renderers = wingsObject.GetComponentsInChildren<Renderer>(true);
            for (int r = 0; r < renderers.Length; r++)
            {
                Renderer rend = renderers[r];
                if (rend == null) continue;
                if (rend is LineRenderer || rend is TrailRenderer) continue;

                Material[] mats = rend.sharedMaterials;
                if (mats == null || mats.Length == 0) continue;

                bool changed = false;
                for (int m = 0; m < mats.Length; m++)
                {
                    Material mat = mats[m];
                    if (mat == null) continue;
                    if (IsOutlineMaterial(mat)) continue;

                    // Prefers _Color when both properties exist; materials with neither are left
                    // as they are.
                    bool hasColor = mat.HasProperty("_Color");
                    bool hasBaseColor = mat.HasProperty("_BaseColor");
                    if (!hasColor && !hasBaseColor) continue;

                    Material clone = new Material(mat);
                    if (hasColor) clone.SetColor("_Color", tealGreen);
                    else clone.SetColor("_BaseColor", tealGreen);
                    mats[m] = clone;
                    changed = true;
                }

                // Assigns the array back only when a clone was made, because sharedMaterials hands
                // out a copy of the array and editing that copy alone changes nothing.
                if (changed)
                {
                    rend.sharedMaterials = mats;
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("[ZombieFull] wing tint failed: " + e.Message);
        }
    }

    /// <summary>
    /// Uses a ZombieIdentity on the unit or a parent when it carries a non-empty name, and
    /// otherwise falls back to UManager.GetAuthoritativeUnitName.
    /// </summary>
    static string GetUnitName(Unit unit)
    {
        ZombieIdentity identity = unit.GetComponent<ZombieIdentity>();
        if (identity == null) identity = unit.GetComponentInParent<ZombieIdentity>();
        if (identity != null && !string.IsNullOrEmpty(identity.unitName))
            return identity.unitName;

        return UManager.GetAuthoritativeUnitName(unit);
    }

    /// <summary>
    /// Treats a material as an outline if its name or shader name contains "Outline" in any case,
    /// or if it has an _OutlineWidth property; a null material or an exception also counts, so the
    /// material is skipped rather than tinted.
    /// </summary>
    static bool IsOutlineMaterial(Material mat)
    {
        if (mat == null) return true;
        try
        {
            string name = mat.name;
            if (!string.IsNullOrEmpty(name))
            {
                if (name.IndexOf("Outline", System.StringComparison.OrdinalIgnoreCase) >= 0)
                    return true;
            }

            Shader shader = mat.shader;
            if (shader != null)
            {
                string shaderName = shader.name;
                if (!string.IsNullOrEmpty(shaderName) &&
                    shaderName.IndexOf("Outline", System.StringComparison.OrdinalIgnoreCase) >= 0)
                    return true;
            }

            if (mat.HasProperty("_OutlineWidth"))
                return true;
        }
        catch (System.Exception)
        {
            return true;
        }

        return false;
    }
}

/// <summary>
/// Empty marker components whose presence records that a one-time multiplicative edit was done on
/// that object.
/// </summary>
public class ZombieWingsTuned : MonoBehaviour { }
public class ZombieWingsForceTuned : MonoBehaviour { }
public class ZombieWingsTinted : MonoBehaviour { }
public class ZombieSpawnObjectScaled : MonoBehaviour { }

/// <summary>
/// Lets a unit carry its own name for the tuning tables, taking precedence over the UManager
/// lookup.
/// </summary>
public class ZombieIdentity : MonoBehaviour
{
    public string unitName;
}

}
