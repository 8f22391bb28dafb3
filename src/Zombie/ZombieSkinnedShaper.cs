using BepInEx;
using HarmonyLib;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Landfall.TABS;
using Object = UnityEngine.Object;
using MonoBehaviour = UnityEngine.MonoBehaviour;

namespace Zombie
{
    /// <summary>
    /// Corrector for skinned rigs with per-rig scale factors. Resolves the skinned
    /// bones whose parent is one of the unit's rigs and, over a fixed schedule of
    /// frames, rewrites each bone's local scale so that its world scale equals
    /// unit lossyScale * rig factor.
    ///
    /// Per-bone formula:
    ///   target = unitLossy * factor(rig)
    ///   local_bone_scale = target / lossy(parent_bone)
    /// </summary>
    public class ZombieSkinnedShaper : MonoBehaviour
    {
        // frames at which a correction pass runs
        private static readonly int[] Schedule = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 10, 12, 16, 20, 26, 34, 44, 60, 80, 110, 150, 200, 300 };

        // cache of rig -> resolved skinned bones, built once on first correction
        private readonly List<Transform> bones = new List<Transform>();

        /// <summary>
        /// Parallel to bones: boneRig[i] is the rig index for bones[i] and the key into factors.
        /// </summary>
        private readonly List<int> boneRig = new List<int>();
        private Unit unit;
        private Rigidbody[] rigs;
        private Dictionary<int, Vector3> factors;

        private bool resolved;
        private bool finished;
        private int checks;

        private void OnEnable()
        {
            // re-run the schedule when re-enabled after finishing or being cut short
            if (finished)
            {
                // Before the first pass this does nothing, because Start owns the first run.
                // Otherwise re-enabling restarts the schedule at frame 0.
                finished = false;
                checks = 0;
                StartCoroutine(Run());
            }
        }

        private void Start()
        {
            StartCoroutine(Run());
        }

        // Deactivating the object stops the coroutine, so a schedule cut short is marked finished
        // and OnEnable runs it again from frame 0. Before Start's first pass there is nothing to cut.
        private void OnDisable()
        {
            if (checks > 0)
            {
                StopAllCoroutines();
                finished = true;
            }
        }

        // runs the whole schedule in one coroutine
        private IEnumerator Run()
        {
            int last = 0;
            for (int i = 0; i < Schedule.Length; i++)
            {
                // Schedule values are absolute frame counts from the start. Going from entry 12 to
                // 16 waits 4 frames.
                while (last < Schedule[i])
                {
                    yield return null;
                    last++;
                    if (finished)
                    {
                        yield break;
                    }
                }

                bool corrected = Correct();
                checks++;

                // This applies only if the final pass at frame 300 still changed a bone. Up to two
                // more passes follow, 150 frames apart, stopping at the first pass that changes
                // nothing.
                if (i == Schedule.Length - 1 && corrected)
                {
                    // re-check a couple more times for late-settling rigs
                    for (int k = 0; k < 2; k++)
                    {
                        for (int f = 0; f < 150; f++)
                        {
                            yield return null;
                            if (finished)
                            {
                                yield break;
                            }
                        }

                        if (!Correct())
                        {
                            break;
                        }

                        checks++;
                    }
                }
            }

            Finished();
        }

        private void Finished()
        {
            finished = true;
            // The bones are dropped, so a restarted schedule resolves them again.
            resolved = false;
            bones.Clear();
            boneRig.Clear();
        }

        /// <summary>Stop correcting and keep whatever the shaper last wrote to its bones.
        ///  Called by the death explosion before it shrinks the rigs. resetResolve also
        ///  drops the resolved unit, rigs and factors.</summary>
        public void Freeze(bool resetResolve = false)
        {
            StopAllCoroutines();
            finished = true;
            bones.Clear();
            boneRig.Clear();

            if (resetResolve)
            {
                resolved = false;
                factors = null;
                rigs = null;
                unit = null;
            }
        }

        // One correction pass. Idempotent — equality-guarded — so retries are harmless.
        private bool Correct()
        {
            try
            {
                if (!resolved && !Resolve())
                {
                    return false;
                }

                // An empty bone list ends the schedule at once.
                if (bones.Count == 0)
                {
                    Finished();
                    return false;
                }

                Vector3 unitLossy = unit.transform.lossyScale;
                int changedCount = 0;

                for (int i = 0; i < bones.Count; i++)
                {
                    Transform bone = bones[i];
                    if (bone == null)
                    {
                        continue;
                    }

                    Transform parent = bone.parent;
                    if (parent == null)
                    {
                        continue;
                    }

                    // Example: unit lossy (1,1,1), factor (1.2,1,1.2) and parent lossy (2,2,2)
                    // give target (1.2,1,1.2) and bone local (0.6,0.5,0.6).
                    Vector3 meshRigFactor = factors[boneRig[i]];
                    Vector3 target = new Vector3(
                        unitLossy.x * meshRigFactor.x,
                        unitLossy.y * meshRigFactor.y,
                        unitLossy.z * meshRigFactor.z);

                    Vector3 parentLossy = parent.lossyScale;
                    Vector3 newBoneLocal = new Vector3(
                        SafeDiv(target.x, parentLossy.x),
                        SafeDiv(target.y, parentLossy.y),
                        SafeDiv(target.z, parentLossy.z));

                    // A squared tolerance of 1e-8 is a difference of about 1e-4. Passes that only
                    // re-derive the same value report no change, which ends the extra passes.
                    if ((bone.localScale - newBoneLocal).sqrMagnitude > 1e-8f)
                    {
                        bone.localScale = newBoneLocal;
                        changedCount++;
                    }
                }

                return changedCount > 0;
            }
            catch (Exception exception)
            {
                Debug.LogWarning("[ZombieFull] Skinned shape failed: " + exception.Message);
                Finished();
                return false;
            }
        }

        private bool Resolve()
        {
            unit = GetComponent<Unit>();
            if (unit == null)
            {
                unit = GetComponentInParent<Unit>();
            }

            if (unit == null)
            {
                return false;
            }

            RigidbodyHolder holder = unit.GetComponentInChildren<RigidbodyHolder>();
            if (holder == null || holder.AllRigs == null)
            {
                return false;
            }

            rigs = holder.AllRigs;

            // On failure resolved stays false, so every scheduled pass tries Resolve again.
            if (!UManager.TryGetSkinnedFactors(unit, rigs, out factors))
            {
                return false;
            }

            if (factors == null || factors.Count == 0)
            {
                // no factors for this rig: nothing to correct
                resolved = true;
                Finished();
                return false;
            }

            // rig name -> index, for bones whose parent is not a rig transform itself
            Dictionary<string, int> nameToRig = new Dictionary<string, int>();
            for (int i = 0; i < rigs.Length; i++)
            {
                if (rigs[i] == null)
                {
                    continue;
                }

                string rigName = rigs[i].name;
                if (string.IsNullOrEmpty(rigName))
                {
                    continue;
                }

                if (!nameToRig.ContainsKey(rigName))
                {
                    nameToRig[rigName] = i; // first wins
                }
            }

            SkinnedMeshRenderer[] allSkinned = unit.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            HashSet<Transform> seenBones = new HashSet<Transform>();

            for (int s = 0; s < allSkinned.Length; s++)
            {
                if (allSkinned[s] == null || allSkinned[s].bones == null)
                {
                    continue;
                }

                Transform[] skelBones = allSkinned[s].bones;
                for (int b = 0; b < skelBones.Length; b++)
                {
                    Transform bone = skelBones[b];
                    // A bone shared by several meshes is recorded once, so it is written once per
                    // pass.
                    if (bone == null || !seenBones.Add(bone))
                    {
                        continue; // skip null and duplicates across meshes
                    }

                    Transform parent = bone.parent;
                    if (parent == null)
                    {
                        continue;
                    }

                    // Only bones whose direct parent is a rig, or is named like one, are
                    // corrected. Deeper bones are skipped.
                    int rigIdx = IndexOf(rigs, parent);
                    if (rigIdx < 0)
                    {
                        // fall back to matching the parent by rig name
                        if (!nameToRig.TryGetValue(parent.name, out rigIdx) || !factors.ContainsKey(rigIdx))
                        {
                            continue;
                        }
                    }

                    if (!factors.ContainsKey(rigIdx))
                    {
                        continue;
                    }

                    bones.Add(bone);
                    boneRig.Add(rigIdx);
                }
            }

            resolved = true;
            return true;
        }

        private string GetUnitName()
        {
            if (unit != null)
            {
                string name = UManager.GetAuthoritativeUnitName(unit);
                if (!string.IsNullOrEmpty(name))
                {
                    return name;
                }
            }

            return gameObject.name;
        }

        private static int IndexOf(Rigidbody[] rigs, Transform t)
        {
            for (int i = 0; i < rigs.Length; i++)
            {
                if (rigs[i] != null && rigs[i].transform == t)
                {
                    return i;
                }
            }

            return -1;
        }

        private static float SafeDiv(float a, float b)
        {
            // For a near-zero parent scale the target is returned unchanged rather than divided.
            return (Mathf.Abs(b) < 1e-5f) ? a : (a / b);
        }
    }
}
