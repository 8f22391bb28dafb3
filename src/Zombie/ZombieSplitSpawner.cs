/*
 * Spawns up to numOfObjects units from a randomly picked blueprint at this object's position,
 * rotation and team. Spawning is gated by the state of a child ProjectileHit. Each frame, Update
 * checks for a blueprint, looks up ProjectileHit and TeamHolder, and builds up a start delay while
 * the trigger condition holds. After that delay it runs a cooldown timer, spawning one unit each
 * time the timer exceeds cd. Each spawned unit gets zombie helper components, a short fall time,
 * full muscle control and rig masses rescaled by spawn size. Spawn errors are logged instead of
 * thrown.
 */
using System;
using Landfall.TABS;
using UnityEngine;

namespace Zombie
{
    public class ZombieSplitSpawner : MonoBehaviour
    {
        /// <summary>
        /// Fallback blueprint, used only when blueprints holds no non-null entry.
        /// </summary>
        public UnitBlueprint blueprint;
        /// <summary>
        /// Candidate blueprints; null entries are skipped, and each spawn picks one of the rest
        /// uniformly at random.
        /// </summary>
        public UnitBlueprint[] blueprints;
        /// <summary>
        /// Seconds of ready frames required before the cooldown timer starts running.
        /// </summary>
        public float startDelay;
        public int numOfObjects = 1;
        /// <summary>
        /// Seconds between spawns once the delay has passed; counter must strictly exceed cd, so
        /// with 0 a spawn happens on the first frame with positive deltaTime.
        /// </summary>
        public float cd;
        /// <summary>
        /// Values other than the three constants below never make ready true, so the start delay
        /// never accumulates.
        /// </summary>
        public int triggerType;

        private const int TriggerStill = 0, TriggerMoving = 1, TriggerAll = 2;

        private ProjectileHit projectileHit;
        private TeamHolder teamHolder;
        private float counter;
        private float startDelayCounter;
        private int iterations;
        private bool broken;

        private void Start()
        {
        }

        /// <summary>
        /// Caches the lookups and returns false while either is missing, so Update retries every
        /// frame until both exist. ProjectileHit is searched in children including inactive ones,
        /// while TeamHolder must be on this object.
        /// </summary>
        private bool EnsureComponents()
        {
            if (projectileHit == null)
            {
                projectileHit = GetComponentInChildren<ProjectileHit>(true);
                if (projectileHit == null) return false;
            }
            if (teamHolder == null)
            {
                teamHolder = GetComponent<TeamHolder>();
                if (teamHolder == null) return false;
            }
            return true;
        }

        private void Update()
        {
            if (broken) return;
            if (!HasAnyBlueprint()) return;

            // Checked before the component lookup, so a value of 0 or less disables the spawner on
            // the first frame that has a blueprint.
            if (iterations >= numOfObjects)
            {
                enabled = false;
                return;
            }

            if (!EnsureComponents()) return;

            bool ready;
            if (triggerType == TriggerMoving)
                ready = !projectileHit.done;
            else if (triggerType == TriggerStill)
                ready = projectileHit.done;
            else
                ready = triggerType == TriggerAll;

            if (ready)
                startDelayCounter += Time.deltaTime;
            // This tests the accumulated delay, not ready, so once the delay has passed spawns
            // continue even if the trigger condition stops holding.
            if (startDelayCounter > startDelay)
                counter += Time.deltaTime;

            if (counter > cd)
            {
                // Resetting to 0 drops any overshoot past cd. Iterations is counted before Spawn,
                // so a spawn that returns early or throws still uses up one of numOfObjects.
                counter = 0f;
                iterations++;
                Spawn();
            }
        }

        private bool HasAnyBlueprint()
        {
            if (blueprints != null)
            {
                for (int i = 0; i < blueprints.Length; i++)
                {
                    if (blueprints[i] != null)
                        return true;
                }
            }
            return blueprint != null;
        }

        /// <summary>
        /// Counts the non-null entries, draws pick in [0, validCount) because the int overload of
        /// Range excludes the maximum, then walks the array skipping nulls. For example, with [A,
        /// null, B] and pick 1, A decrements pick to 0, the null is skipped, and B is returned.
        /// </summary>
        private UnitBlueprint PickBlueprint()
        {
            if (blueprints != null && blueprints.Length > 0)
            {
                int validCount = 0;
                for (int i = 0; i < blueprints.Length; i++)
                {
                    if (blueprints[i] != null) validCount++;
                }
                if (validCount > 0)
                {
                    int pick = UnityEngine.Random.Range(0, validCount);
                    for (int i = 0; i < blueprints.Length; i++)
                    {
                        if (blueprints[i] == null) continue;
                        if (pick == 0) return blueprints[i];
                        pick--;
                    }
                }
            }
            return blueprint;
        }

        private void Spawn()
        {
            try
            {
                UnitBlueprint chosen = PickBlueprint();
                if (chosen == null) return;
                // Only the first returned instance is given components and physics changes.
                var newInstances = chosen.Spawn(transform.position, transform.rotation, teamHolder.team);
                if (newInstances != null && newInstances.Length > 0 && newInstances[0] != null)
                {
                    var unit = newInstances[0].GetComponent<Unit>();
                    if (unit != null && unit.data != null)
                    {
                        try
                        {
                            string splitName = chosen.Entity.Name;
                            var id = newInstances[0].GetComponent<ZombieIdentity>();
                            // Each component is added only when absent, so one already on the
                            // blueprint is not duplicated.
                            if (id == null) id = newInstances[0].AddComponent<ZombieIdentity>();
                            if (!string.IsNullOrEmpty(splitName)) id.unitName = splitName;
                            if (newInstances[0].GetComponent<ZombieRigScaler>() == null)
                                newInstances[0].AddComponent<ZombieRigScaler>();
                            if (newInstances[0].GetComponent<ZombieVoiceOverride>() == null)
                                newInstances[0].AddComponent<ZombieVoiceOverride>();
                            if (newInstances[0].GetComponent<ZombieSkinnedShaper>() == null)
                                newInstances[0].AddComponent<ZombieSkinnedShaper>();
                            if (newInstances[0].GetComponent<ZombieCombatMoveTuning>() == null)
                                newInstances[0].AddComponent<ZombieCombatMoveTuning>();
                            if (newInstances[0].GetComponent<ZombieSpawnBehavior>() == null)
                                newInstances[0].AddComponent<ZombieSpawnBehavior>();
                        }
                        catch (Exception exIdent)
                        {
                            // Caught separately so a failure here does not skip the physics tuning
                            // below.
                            Debug.LogWarning("[ZombieFull] split component ensure failed: " + exIdent.Message);
                        }
                    }
                    if (unit != null && unit.data != null)
                    {
                        unit.data.fallTime = 0.05f;
                        unit.data.ragdollControl = 1f;
                        unit.data.muscleControl = 1f;

                        // Scale the rig mass toward 25 times the squared spawn scale.
                        try
                        {
                            UnitBlueprint childBp = unit.unitBlueprint;
                            // Only the x scale is used, so the rig is assumed to be scaled
                            // uniformly.
                            float finalScale = newInstances[0].transform.localScale.x;
                            if (childBp != null && finalScale > 0.01f && unit.data.mainRig != null)
                            {
                                float actualRigTotalMass = 0f;
                                // If no RigidbodyHolder is found this throws, and the empty catch
                                // below silently skips the mass adjustment.
                                foreach (Rigidbody rig in newInstances[0].GetComponentInChildren<RigidbodyHolder>().AllRigs)
                                    if (rig != null) actualRigTotalMass += rig.mass;
                                float targetRigTotalMass = 25f * finalScale * finalScale;

                                // The 0.5 to 500 target window limits rescaling to scales between
                                // about 0.14 and 4.47.
                                if (actualRigTotalMass > 0.01f && targetRigTotalMass > 0.5f && targetRigTotalMass < 500f)
                                {
                                    // For example, at scale 2 the target is 25 × 2 × 2 = 100; with
                                    // an actual total of 80 the factor is 1.25, which is outside
                                    // the 0.92 to 1.08 band, so each rig's mass is multiplied by
                                    // 1.25 to reach 100.
                                    float factor = targetRigTotalMass / actualRigTotalMass;
                                    if (factor < 0.92f || factor > 1.08f)
                                    {
                                        var holder = newInstances[0].GetComponentInChildren<RigidbodyHolder>();
                                        if (holder != null && holder.AllRigs != null)
                                        {
                                            for (int i = 0; i < holder.AllRigs.Length; i++)
                                            {
                                                if (holder.AllRigs[i] != null)
                                                    holder.AllRigs[i].mass *= factor;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                }
            }
            catch (Exception ex)
            {
                // The whole exception is logged, including the stack trace, rather than only its
                // message.
                Debug.LogError("[ZombieFull] ZombieSplitSpawner failed: " + ex);
            }
        }
    }
}
