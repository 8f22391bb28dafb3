/*
 * Two runtime guards. GlobalNaNBlocker uses Harmony prefixes on the setters of
 * Transform.localScale, Rigidbody.position and Rigidbody.rotation so that values with NaN or
 * infinite parts are never written; Install must be called with a Harmony instance for this to
 * apply. DemonGlobalEffect sits on a projectile, polls its ProjectileHit until the hit is done,
 * then once applies a fear effect (Spin) or a zombification (Infect) to each living enemy unit
 * whose main rigidbody lies within radius. Enemies come from the ECS TeamSystem of the active
 * world, and the projectile's team is read from its TeamHolder or owning unit.
 */
using HarmonyLib;
using Landfall.TABS;
using SLMA;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using SLMA.UPool;
using Zombie;
using ZombieFull.Zombie;

namespace Zombie
{
    [HarmonyPatch]
    internal static class GlobalNaNBlocker
    {
        public static void Install(Harmony harmony)
        {
            // AccessTools.PropertySetter gives null when no setter is found, so each patch is
            // applied only when its target was resolved.
            var transformSetter = AccessTools.PropertySetter(typeof(Transform), "localScale");
            if (transformSetter != null)
                harmony.Patch(transformSetter, prefix: new HarmonyMethod(typeof(GlobalNaNBlocker), nameof(BlockLocalScale)));

            var rbPosSetter = AccessTools.PropertySetter(typeof(Rigidbody), "position");
            if (rbPosSetter != null)
                harmony.Patch(rbPosSetter, prefix: new HarmonyMethod(typeof(GlobalNaNBlocker), nameof(BlockVector3)));

            var rbRotSetter = AccessTools.PropertySetter(typeof(Rigidbody), "rotation");
            if (rbRotSetter != null)
                harmony.Patch(rbRotSetter, prefix: new HarmonyMethod(typeof(GlobalNaNBlocker), nameof(BlockQuaternion)));

            Debug.Log("[ZombieFull] GlobalNaNBlocker installed: Transform.localScale, Rigidbody.position/rotation intercepted");
        }

        /// <summary>
        /// Harmony binds __0 to the setter's first argument, the value being assigned. Returning
        /// false makes Harmony skip the original setter, so a vector with any NaN or infinite
        /// component is not written; a finite value returns true and passes through.
        /// </summary>
        static bool BlockLocalScale(ref Vector3 __0)
        {
            if (float.IsNaN(__0.x) || float.IsNaN(__0.y) || float.IsNaN(__0.z) ||
                float.IsInfinity(__0.x) || float.IsInfinity(__0.y) || float.IsInfinity(__0.z))
            {
                __0 = Vector3.one;
                return false;
            }
            return true;
        }

        static bool BlockVector3(ref Vector3 __0)
        {
            if (float.IsNaN(__0.x) || float.IsNaN(__0.y) || float.IsNaN(__0.z) ||
                float.IsInfinity(__0.x) || float.IsInfinity(__0.y) || float.IsInfinity(__0.z))
            {
                __0 = Vector3.zero;
                return false;
            }
            return true;
        }

        static bool BlockQuaternion(ref Quaternion __0)
        {
            // Same rule as the vector checks, over all four components including w.
            if (float.IsNaN(__0.x) || float.IsNaN(__0.y) || float.IsNaN(__0.z) || float.IsNaN(__0.w) ||
                float.IsInfinity(__0.x) || float.IsInfinity(__0.y) || float.IsInfinity(__0.z) || float.IsInfinity(__0.w))
            {
                __0 = Quaternion.identity;
                return false;
            }
            return true;
        }
    }

    public class DemonGlobalEffect : MonoBehaviour
    {
        public enum Mode { Spin, Infect }

        public Mode mode = Mode.Spin;
        public float radius = 200f;

        /// <summary>
        /// triggered limits the effect to one firing; elapsed counts only after a ProjectileHit has
        /// been found.
        /// </summary>
        private bool triggered;
        private ProjectileHit projectileHit;
        private float elapsed;
        /// <summary>
        /// After 30 seconds of polling without the hit finishing, the component disables itself
        /// without firing.
        /// </summary>
        private const float PollTimeout = 30f;

        private static UnitEffectBase s_zombificationPrefab;

        private void Start() { ResolveProjectileHit(); }

        private void ResolveProjectileHit()
        {
            if (projectileHit != null) return;
            projectileHit = GetComponentInChildren<ProjectileHit>(true);
            if (projectileHit == null)
                projectileHit = GetComponent<ProjectileHit>();
        }

        private void Update()
        {
            if (triggered) return;
            // Retried each frame until found, so a ProjectileHit added after Start is still picked
            // up.
            ResolveProjectileHit();
            if (projectileHit == null) return;

            elapsed += Time.deltaTime;
            if (elapsed > PollTimeout)
            {
                enabled = false;
                return;
            }

            if (!projectileHit.done) return;
            // Set before applying, so an exception inside ApplyToAllEnemies is logged once and not
            // retried next frame.
            triggered = true;

            try
            {
                ApplyToAllEnemies();
            }
            catch (Exception ex)
            {
                Debug.LogWarning("[ZombieFull] DemonGlobalEffect failed: " + ex.Message);
            }
        }

        private void ApplyToAllEnemies()
        {
            Team myTeam = ResolveMyTeam();

            Landfall.TABS.AI.Systems.TeamSystem teamSys = null;
            try
            {
                // With no active world or a failing lookup, teamSys stays null and the effect does
                // nothing.
                if (Unity.Entities.World.Active != null)
                    teamSys = Unity.Entities.World.Active.GetOrCreateManager<Landfall.TABS.AI.Systems.TeamSystem>();
            }
            catch (Exception ex)
            {
                Debug.LogWarning("[ZombieFull] DemonGlobalEffect: TeamSystem unavailable: " + ex.Message);
            }

            if (teamSys == null) return;

            List<Unit> units = teamSys.GetAllUnits();
            if (units == null || units.Count == 0) return;

            // The loop walks a copy, so changes to the team system's list while effects are added
            // do not shift its indices.
            var snapshot = new List<Unit>(units);
            UnitEffectBase effectPrefab = ResolveEffectPrefab();
            if (effectPrefab == null) return;

            Vector3 origin = transform.position;
            int applied = 0;

            for (int i = 0; i < snapshot.Count; i++)
            {
                Unit u = snapshot[i];
                if (u == null) continue;
                if (u.Team == myTeam) continue;
                if (u.data == null || u.data.Dead) continue;

                Rigidbody rb = u.data.mainRig;
                if (rb == null) continue;

                // Measured from the projectile to each unit's main rigidbody; with the default
                // radius 200 a unit 250 units away is skipped.
                if (Vector3.Distance(origin, rb.position) > radius) continue;

                if (ApplyToUnit(u, effectPrefab)) applied++;
            }

            Debug.Log("[ZombieFull] DemonGlobalEffect " + mode + " applied=" + applied + " total=" + snapshot.Count + " team=" + myTeam);
        }

        private bool ApplyToUnit(Unit u, UnitEffectBase effectPrefab)
        {
            try
            {
                GameObject targetGo = u.transform.root.gameObject;
                // When AddEffectToTarget returns an instance it is triggered and pinged at once;
                // only a null result leads to the manual path below.
                UnitEffectBase instance = UnitEffectBase.AddEffectToTarget(targetGo, effectPrefab);
                if (instance != null)
                {
                    instance.DoEffect();
                    instance.Ping();
                    return true;
                }

                // Fallback: manual instantiate + TeamHolder.
                UnitEffectBase manualInstance = Instantiate<UnitEffectBase>(effectPrefab, targetGo.transform);
                // The effect looks along the line from the projectile to the unit, so it faces
                // away from the projectile.
                manualInstance.transform.SetPositionAndRotation(targetGo.transform.position, Quaternion.LookRotation(targetGo.transform.position - transform.position));
                TeamHolder th = manualInstance.gameObject.GetComponent<TeamHolder>();
                if (th == null) th = manualInstance.gameObject.AddComponent<TeamHolder>();
                th.team = ResolveMyTeam();
                th.spawner = gameObject;
                manualInstance.DoEffect();
                return true;
            }
            catch (Exception ex)
            {
                Debug.LogWarning("[ZombieFull] DemonGlobalEffect apply failed: " + ex.Message);
                // A failure counts as not applied, lowering the logged count without stopping the
                // loop over other units.
                return false;
            }
        }

        private Team ResolveMyTeam()
        {
            TeamHolder th = GetComponent<TeamHolder>();
            if (th == null) th = GetComponentInChildren<TeamHolder>(true);
            if (th != null) return th.team;
            try
            {
                Unit rootUnit = transform.root.GetComponentInChildren<Unit>();
                if (rootUnit != null) return rootUnit.Team;
            }
            catch (Exception) { }
            // Team.Red is the last fallback when neither a TeamHolder nor a unit under the root is
            // found.
            return Team.Red;
        }

        private UnitEffectBase ResolveEffectPrefab()
        {
            // For Spin mode use pool effect "DemonFear". For Infect mode build a Zombification
            // via its static factory and cache it.
            if (mode == Mode.Spin)
            {
                // Nothing is cached for Spin, so the pool is queried on each firing and the first
                // UnitEffectBase in the pooled object is used.
                GameObject fearObject = MyPool.GetObject("DemonFear");
                if (fearObject == null)
                {
                    Debug.LogWarning("[ZombieFull] DemonGlobalEffect: pool object missing DemonFear");
                    return null;
                }
                return fearObject.GetComponentInChildren<UnitEffectBase>();
            }

            // The cache is static, so one zombification prefab is shared by every
            // DemonGlobalEffect; a destroyed cached object compares equal to null in Unity and is
            // rebuilt.
            if (s_zombificationPrefab == null)
            {
                Zombification zombification = Zombification.ConvenientInstance(1f);
                if (zombification != null)
                    s_zombificationPrefab = zombification.GetComponent<UnitEffectBase>();
            }
            return s_zombificationPrefab;
        }
    }
}
