/*
 * Runtime components for zombie units and their projectiles. ZombieSpawnBehavior polls a spawned
 * unit for up to 120 frames until it has data and a name. It then applies rig scales, arms a death
 * explosion for exploding names, adds sinking on death and attaches per-name tweaks such as
 * ZombieNoWalkBack. At death the explosion spawns a team-stamped prefab, then freezes
 * ZombieSkinnedShaper and stops ZombieRigScaler before shrinking two rigs, so no later pass writes
 * scales over the shrink. ZombieInfectionTeamFilter switches a projectile's add-effect on or off
 * by the team of each unit it collides with.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BepInEx;
using UnityEngine;
using Landfall.TABS;

namespace Zombie
{
    /// <summary>
    /// Prevents the zombie from infecting units on its own team (self zombie-ification).
    /// Reads the ProjectileHitAddEffect on this object and disables it (effect only,
    /// hit destroy still works) when the unit we hit shares the attacker's team.
    /// </summary>
    public class ZombieInfectionTeamFilter : MonoBehaviour
    {
        // team of the player who owns the weapon that fired this projectile
        public Team attackerTeam;

        private ProjectileHitAddEffect effect;
        private ProjectileHit hit;

        void Awake()
        {
            // Both lookups search only this object, not its children or parents, and are cached
            // for its lifetime; with no effect found, collisions still run but change nothing.
            effect = GetComponent<ProjectileHitAddEffect>();
            hit = GetComponent<ProjectileHit>();
        }

        void OnEnable()
        {
            if (hit != null)
            {
                // no data modification; keep hit.disableOnCollide as-is
            }
        }

        /// <summary>
        /// Runs for each new contact, so the effect's enabled flag follows the last unit hit. A hit
        /// on a teammate switches it off and a later hit on any other team switches it back on,
        /// while hits on non-units or dead units leave the flag as it was.
        /// </summary>
        void OnCollisionEnter(Collision collision)
        {
            if (collision.collider == null)
            {
                return;
            }

            // GetComponentInParent lets a hit on any limb collider resolve to the owning unit.
            Unit hitUnit = collision.collider.GetComponentInParent<Unit>();
            if (hitUnit == null || hitUnit.data == null || hitUnit.data.Dead)
            {
                return;
            }

            // Attacker's own team only — enemies of the shooter still get infected.
            if (hitUnit.Team == attackerTeam)
            {
                if (effect != null)
                {
                    effect.enabled = false; // no infection, projectile still continues/hits
                }
            }
            else if (effect != null)
            {
                // Re-enabling is needed because the flag cleared by a teammate hit persists on the
                // component.
                effect.enabled = true;
            }
        }
    }

    /// <summary>
    /// Keeps a spawned zombie replica glued to its host and never walking backwards.
    /// Attached once at spawn to the zombie root and applied exactly once.
    ///
    /// simpleAttach: searches children for HoldingHandler at spawn and applies
    ///   simpleAttach=true once for a stable host grab.
    /// walkBackwards: disables backward walking on every MeleeWeaponStick, turns the
    ///   component off and removes its joint.
    /// </summary>
    public class ZombieNoWalkBack : MonoBehaviour
    {
        /// <summary>
        /// Guards Apply so a second call returns at once; it is set before any lookup, so a unit
        /// without a HoldingHandler is not retried.
        /// </summary>
        private bool applied;

        void Start()
        {
            // Apply runs before the velocity reset, and both happen in this single Start, so the
            // component acts once per spawn.
            Apply();

            // Clear any residual velocity from the initial spawn burst once.
            Rigidbody[] rigs = GetComponentsInChildren<Rigidbody>(true);
            if (rigs.Length > 0)
            {
                for (int i = 0; i < rigs.Length; i++)
                {
                    Rigidbody rig = rigs[i];
                    if (rig == null)
                    {
                        continue;
                    }

                    // Zeroes linear and angular velocity on every child body, including inactive
                    // ones, because the lookup above passes true.
                    rig.velocity = Vector3.zero;
                    rig.angularVelocity = Vector3.zero;
                }

                // The logged count is the array length, including any null entries that were
                // skipped.
                Debug.Log("[ZombieFull] NoWalkBack: cleared birth velocity (" + rigs.Length + " rigs)");
            }
        }

        private void Apply()
        {
            if (applied)
            {
                return;
            }

            applied = true;

            // Only the first HoldingHandler found in the hierarchy is changed.
            HoldingHandler hh = GetComponentInChildren<HoldingHandler>();
            if (hh == null)
            {
                Debug.Log("[ZombieFull] NoWalkBack: no HoldingHandler found");
                // Returning here also skips the MeleeWeaponStick pass below, so stick settings
                // stay untouched when the unit has no HoldingHandler.
                return;
            }

            if (!hh.simpleAttach)
            {
                hh.simpleAttach = true;
                Debug.Log("[ZombieFull] NoWalkBack: set HoldingHandler.simpleAttach = true");
            }

            // Includes inactive children; besides the steps the class summary lists, each stick's
            // downward force on a stuck rig is also zeroed.
            MeleeWeaponStick[] stickList = GetComponentsInChildren<MeleeWeaponStick>(true);
            for (int i = 0; i < stickList.Length; i++)
            {
                MeleeWeaponStick stick = stickList[i];
                if (stick == null)
                {
                    continue;
                }

                if (stick.walkBackwardsWhenStuck)
                {
                    stick.walkBackwardsWhenStuck = false;
                }

                if (stick.downwardsForceOnStuckRig != 0f)
                {
                    stick.downwardsForceOnStuckRig = 0f;
                }

                if (stick.enabled)
                {
                    stick.enabled = false;
                }

                if (stick.joint != null)
                {
                    try
                    {
                        // Unity defers the destroy to the end of the frame; any exception is
                        // swallowed so one joint does not stop the loop over the remaining sticks.
                        UnityEngine.Object.Destroy(stick.joint);
                    }
                    catch
                    {
                    }

                    // Clearing the field makes anything reading stick.joint see null at once, even
                    // before the deferred destroy completes.
                    stick.joint = null;
                }
            }

            if (stickList.Length > 0)
            {
                Debug.Log("[ZombieFull] NoWalkBack: processed " + stickList.Length + " MeleeWeaponStick(s)");
            }
        }
    }

    /// <summary>Marker component.</summary>
    public class ZombieRigApplied : MonoBehaviour
    {
    }

    /// <summary>Marker component.</summary>
    public class ZombieBalanceApplied : MonoBehaviour
    {
    }

    /// <summary>Applies the zombie's rig scales, retrying for a few frames until the unit is ready.</summary>
    public class ZombieRigScaler : MonoBehaviour
    {
        /// <summary>
        /// True once scales are applied or StopRetry is called; Start and each retry check it to
        /// stop early.
        /// </summary>
        private bool applied;

        void Awake()
        {
            // Start scaling in Awake, so the scale is already in place on the first
            // painted frame when the identity is already stamped.
            ZombieIdentity identity = GetComponent<ZombieIdentity>();
            if (identity == null)
            {
                identity = GetComponentInParent<ZombieIdentity>();
            }

            // Without a stamped, non-empty name Awake does nothing and Start falls back to the
            // per-frame retry.
            if (identity == null || string.IsNullOrEmpty(identity.unitName))
            {
                return;
            }

            Unit u = GetComponent<Unit>();
            if (u == null)
            {
                u = GetComponentInParent<Unit>();
            }

            if (u == null)
            {
                return;
            }

            try
            {
                // Uses the overload that takes the stamped name; an exception is swallowed and
                // leaves applied false, so Start still schedules the retry.
                applied = UManager.ApplyRigScalesFor(u, identity.unitName);
            }
            catch (Exception)
            {
            }
        }

        void Start()
        {
            if (applied)
            {
                return;
            }

            // Reached only when Awake did not succeed.
            StartCoroutine(ApplyWhenReady());
        }

        public void StopRetry()
        {
            // Called by ZombieSpawnBehavior.Explode at death; setting applied also keeps a Start
            // that has not yet run from starting the retry.
            applied = true;
            StopAllCoroutines();
        }

        private IEnumerator ApplyWhenReady()
        {
            // Up to 120 attempts, one per frame; if none succeeds the loop ends without logging
            // and applied stays false.
            for (int i = 0; i < 120; i++)
            {
                if (applied)
                {
                    yield break;
                }

                Unit u = GetComponent<Unit>();
                if (u == null)
                {
                    u = GetComponentInParent<Unit>();
                }

                // The retry calls the overload without a name, unlike Awake.
                if (u != null && UManager.ApplyRigScalesFor(u))
                {
                    applied = true;
                    yield break;
                }

                // wait a frame until the rigs/spawner are fully assigned
                yield return null;
            }
        }
    }

    /// <summary>
    /// Waits until the spawned zombie has its unit data and name, then applies rig
    /// scales, death explosion, sinking on death and per-variant tweaks once.
    /// </summary>
    public class ZombieSpawnBehavior : MonoBehaviour
    {
        /// <summary>
        /// Set right after Apply runs, so Apply is invoked at most once per component.
        /// </summary>
        private bool applied;

        private void Start()
        {
            StartCoroutine(ApplyWhenReady());
        }

        // polls for up to 120 frames until the unit and its name are available
        private IEnumerator ApplyWhenReady()
        {
            for (int i = 0; i < 120; i++)
            {
                if (applied)
                {
                    yield break;
                }

                Unit u = GetComponent<Unit>();
                if (u == null)
                {
                    u = GetComponentInParent<Unit>();
                }

                // A unit found without data, or with no name from either source below, is simply
                // tried again next frame.
                if (u != null && u.data != null)
                {
                    string unitName = null;
                    ZombieIdentity identity = GetComponent<ZombieIdentity>();
                    if (identity == null)
                    {
                        identity = GetComponentInParent<ZombieIdentity>();
                    }

                    if (identity != null)
                    {
                        unitName = identity.unitName;
                    }

                    // The stamped identity wins; the authoritative lookup is used only when it is
                    // missing or empty.
                    if (string.IsNullOrEmpty(unitName))
                    {
                        unitName = UManager.GetAuthoritativeUnitName(u);
                    }

                    if (!string.IsNullOrEmpty(unitName))
                    {
                        Apply(u, unitName);
                        applied = true;
                        yield break;
                    }
                }

                yield return null;
            }
        }

        // identity wiring
        private void Apply(Unit unit, string unitName)
        {
            // Each step below has its own try, so a failure in one, such as rig scaling, still
            // lets the later steps run.
            try
            {
                UManager.ApplyRigScalesFor(unit, unitName);
            }
            catch (Exception exception)
            {
                Debug.LogWarning("[ZombieFull] rig/physics apply failed: " + exception.Message);
            }

            // arm death explosion for exploding variants
            if (UManager.IsExplodingUnit(unitName))
            {
                try
                {
                    if (unit.data != null && unit.data.healthHandler != null)
                    {
                        // The lambda captures this unit, so Explode runs against it when the
                        // health handler fires its die actions.
                        unit.data.healthHandler.AddDieAction(() => Explode(unit));
                    }
                }
                catch (Exception exception)
                {
                    Debug.LogWarning("[ZombieFull] arm die-explosion failed: " + exception.Message);
                }
            }

            // sinking-on-death: zombies sink into the ground after dying
            SinkOnDeath sink = unit.gameObject.GetComponent<SinkOnDeath>();
            // An existing SinkOnDeath keeps its own time; the 10-second value is set only on one
            // added here.
            if (sink == null)
            {
                sink = unit.gameObject.AddComponent<SinkOnDeath>();
                sink.time = 10f;
            }

            // Mutated Giant-Seeker: walk-backwards-when-stuck disabled.
            if (unitName == "Mutated Giant-Seeker Zombie")
            {
                try
                {
                    if (unit.gameObject.GetComponent<ZombieNoWalkBack>() == null)
                    {
                        // The check prevents a second NoWalkBack; the added component makes its
                        // changes in its own Start.
                        unit.gameObject.AddComponent<ZombieNoWalkBack>();
                    }
                }
                catch (Exception exception)
                {
                    Debug.LogWarning("[ZombieFull] NoWalkBack attach failed: " + exception.Message);
                }
            }

            // 2nd Evolution Flying-Exploding-Charging Host Zombie: disable collision for
            // the left/right hand rigs (hands are modeled wings).
            if (unitName == "2nd Evolution Flying-Exploding-Charging Host Zombie")
            {
                try
                {
                    RigidbodyHolder holder = unit.gameObject.GetComponentInChildren<RigidbodyHolder>();
                    if (holder != null)
                    {
                        Rigidbody[] rigs = holder.AllRigs;
                        // Requires at least 11 rigs but touches only indices 3 through 6, four
                        // bodies; with fewer rigs nothing happens and nothing is logged.
                        if (rigs != null && rigs.Length >= 11)
                        {
                            int changed = 0;
                            for (int i = 3; i <= 6; i++)
                            {
                                Rigidbody r = rigs[i];
                                if (r == null)
                                {
                                    continue;
                                }

                                // With detectCollisions off, the body is still simulated but takes
                                // part in no collisions.
                                r.detectCollisions = false;
                                // Counts non-null rigs only; for example, if index 5 is null,
                                // three rigs are changed and the message reports 3.
                                changed++;
                            }

                            if (changed > 0)
                            {
                                Debug.Log("[ZombieFull] Left/Right hand rigs collision disabled for 2nd Evo Flying-Exploding-Charging Host Zombie (" + changed + " rigs)");
                            }
                            else
                            {
                                Debug.LogWarning("[ZombieFull] Left/Right hand rigs not found for 2nd Evo Flying-Exploding-Charging Host Zombie");
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    Debug.LogWarning("[ZombieFull] Hand rigs collision disable failed: " + exception.Message);
                }
            }
        }

        // Death explosion VFX for the exploding variants.
        // Spawn at unit.data.mainRig.position with identity rotation.
        private void Explode(Unit unit)
        {
            try
            {
                // Without a main rig there is no spawn position, so nothing is spawned or shrunk.
                if (unit.data == null || unit.data.mainRig == null)
                {
                    return;
                }

                // The name is resolved again at death rather than passed in from Apply.
                string unitName = ResolveUnitName(unit);
                Team unitTeam = unit.Team;

                GameObject prefab;
                float shrink;
                // Matching is case-insensitive. "Exploding Zombie" gets the small prefab and
                // factor 0.3, and "Exploding Host Zombie" gets the big prefab and 0.5. "2nd
                // Evolution Flying-Exploding-Charging Host Zombie" contains neither phrase, so it
                // gets the big prefab and 0.65.
                if (IsExplodingZombie(unitName))
                {
                    prefab = UManager.ExplodeInfectPrefab;
                    shrink = 0.3f;
                }
                else
                {
                    prefab = UManager.ExplodeInfectBigPrefab;
                    shrink = IsExplodingHost(unitName) ? 0.5f : 0.65f;
                }

                if (prefab != null)
                {
                    // Identity rotation ignores the orientation of the dead body.
                    GameObject fx = UnityEngine.Object.Instantiate<GameObject>(prefab, unit.data.mainRig.position, Quaternion.identity);
                    if (fx != null)
                    {
                        // A TeamHolder is taken from the root, then from any child including
                        // inactive ones, and added only if neither has one. Either way the effect
                        // ends up carrying the dead unit's team and this unit as spawner.
                        TeamHolder teamHolder = fx.GetComponent<TeamHolder>();
                        if (teamHolder == null)
                        {
                            teamHolder = fx.GetComponentInChildren<TeamHolder>(true);
                        }

                        if (teamHolder == null)
                        {
                            teamHolder = fx.AddComponent<TeamHolder>();
                        }

                        teamHolder.team = unitTeam;
                        teamHolder.spawner = unit.gameObject;
                    }
                }
                else
                {
                    Debug.LogWarning("[ZombieFull] death explosion prefab missing for " + unitName);
                }

                // Freeze the shaper and stop the scale retry loop, then shrink the
                // rig transforms at AllRigs[2] and AllRigs[1] by the explode factor.
                try
                {
                    // This inner try gives a shrink failure its own log message, separate from
                    // failures in spawning the effect.
                    RigidbodyHolder rigHolder = unit.gameObject.GetComponentInChildren<RigidbodyHolder>();
                    if (rigHolder != null)
                    {
                        Rigidbody[] allRigs = rigHolder.AllRigs;
                        // Needs at least three rigs because indices 1 and 2 are scaled.
                        if (allRigs != null && allRigs.Length > 2)
                        {
                            ZombieSkinnedShaper shaper = unit.gameObject.GetComponentInChildren<ZombieSkinnedShaper>();
                            if (shaper != null)
                            {
                                // Freeze(true) stops the shaper's coroutine and drops its resolved
                                // data, and StopRetry ends the scaler loop, so neither writes
                                // scales after the shrink below.
                                shaper.Freeze(true);
                            }

                            ZombieRigScaler scaler = unit.gameObject.GetComponentInChildren<ZombieRigScaler>();
                            if (scaler != null)
                            {
                                scaler.StopRetry();
                            }

                            if (allRigs[2] != null)
                            {
                                // Multiplies the current local scale, so a rig at (1, 1, 1) with
                                // factor 0.3 becomes (0.3, 0.3, 0.3).
                                allRigs[2].transform.localScale = allRigs[2].transform.localScale * shrink;
                            }

                            if (allRigs[1] != null)
                            {
                                allRigs[1].transform.localScale = allRigs[1].transform.localScale * shrink;
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    Debug.LogWarning("[ZombieFull] death explosion rig shrink failed: " + exception.Message);
                }
            }
            catch (Exception exception)
            {
                // Any other exception in Explode is logged here rather than thrown out to the
                // health handler.
                Debug.LogWarning("[ZombieFull] death explosion failed: " + exception.Message);
            }
        }

        // which zombie variant names explode infected
        private static bool IsExplodingZombie(string name)
        {
            // Null or empty names never count.
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            // Host names are excluded first, so a name matching both phrases is treated only as a
            // host.
            if (IsExplodingHost(name))
            {
                return false;
            }

            if (name.IndexOf("Exploding Zombie", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }

            return name == "自爆僵尸";
        }

        private static bool IsExplodingHost(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            if (name.IndexOf("Exploding Host Zombie", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }

            return name == "自爆宿主僵尸";
        }

        // stamped identity first, authoritative fallback
        private static string ResolveUnitName(Unit unit)
        {
            try
            {
                // Returns empty for a null unit, and also when a lookup throws, since the catch
                // falls through to the final return.
                if (unit == null)
                {
                    return string.Empty;
                }

                ZombieIdentity identity = unit.GetComponent<ZombieIdentity>();
                if (identity == null)
                {
                    identity = unit.GetComponentInParent<ZombieIdentity>();
                }

                if (identity != null && !string.IsNullOrEmpty(identity.unitName))
                {
                    return identity.unitName;
                }

                return UManager.GetAuthoritativeUnitName(unit);
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }
    }
}
