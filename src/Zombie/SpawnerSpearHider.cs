/*
 * Hides every visible effect under this object and its children, inactive ones included. It
 * disables renderers, rope components with their line renderers, lights and trails, stops and
 * clears particle systems, and deactivates any child whose name contains "eye", "glow" or "flash".
 * The same pass runs on Awake, Start and OnEnable. Because OnEnable fires on every re-enable, the
 * hiding is applied again each time the object is switched back on.
 */
using UnityEngine;

namespace Zombie
{
    public class SpawnerSpearHider : MonoBehaviour
    {
        private void Awake()
        {
            HideAll();
        }

        private void Start()
        {
            HideAll();
        }

        private void OnEnable()
        {
            HideAll();
        }

        private void HideAll()
        {
            // Passing true includes inactive children, so parts that become active later are
            // already disabled.
            Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i] != null)
                    renderers[i].enabled = false;
            }

            Rope[] ropes = GetComponentsInChildren<Rope>(true);
            for (int i = 0; i < ropes.Length; i++)
            {
                if (ropes[i] != null)
                {
                    ropes[i].enabled = false;
                    var lr = ropes[i].GetComponent<LineRenderer>();
                    if (lr != null) lr.enabled = false;
                }
            }

            LineRenderer[] lineRenderers = GetComponentsInChildren<LineRenderer>(true);
            for (int i = 0; i < lineRenderers.Length; i++)
            {
                if (lineRenderers[i] != null)
                    lineRenderers[i].enabled = false;
            }

            ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < particleSystems.Length; i++)
            {
                // The first argument, true, also stops child systems. StopEmittingAndClear removes
                // particles already alive as well as halting new emission.
                if (particleSystems[i] != null)
                    particleSystems[i].Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            }

            Light[] lights = GetComponentsInChildren<Light>(true);
            for (int i = 0; i < lights.Length; i++)
            {
                if (lights[i] != null)
                    lights[i].enabled = false;
            }

            TrailRenderer[] trails = GetComponentsInChildren<TrailRenderer>(true);
            for (int i = 0; i < trails.Length; i++)
            {
                if (trails[i] != null)
                    trails[i].enabled = false;
            }

            var transforms = GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < transforms.Length; i++)
            {
                if (transforms[i] != null)
                {
                    // Lower-casing makes the match case-insensitive; for example, "LeftEyeGlow"
                    // becomes "lefteyeglow" and is deactivated. Deactivating a match also hides
                    // all of its children, and this object itself is deactivated if its own name
                    // matches.
                    string transformName = transforms[i].name.ToLower();
                    if (transformName.Contains("eye") || transformName.Contains("glow") || transformName.Contains("flash"))
                        transforms[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
