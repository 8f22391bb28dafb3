/*
 * Gives the spit projectile a colored trail on a child object of its own, reused across enables.
 * Each enable finds that child by name if the reference was lost, or creates it with a
 * TrailRenderer, then reconfigures it. A reused trail is cleared so points from its previous
 * flight are not drawn, and emission is switched on.
 */
using System;
using UnityEngine;
using Landfall.TABS;

namespace Zombie
{
    /// <summary>
    /// Trail on the spit projectile. On enable, finds or creates a runtime
    /// TrailRenderer child with the configured color; other trails on the object
    /// are left as they are.
    /// </summary>
    public class ZombieSpitTrail : MonoBehaviour
    {
        /// <summary>
        /// The alpha of this color is ignored, because ConfigureTrail forces full opacity.
        /// </summary>
        public Color trailColor = new Color(0.339906f, 0.860533f, 0.295041f, 1f);

        private TrailRenderer runtimeTrail;
        // The material the last configure made; the next configure destroys it as it replaces it.
        private Material runtimeMaterial;
        /// <summary>
        /// Static and shared by every instance, so the diagnostic line is printed for only the
        /// first three enables in total.
        /// </summary>
        private static int diagLogged;

        void OnEnable()
        {
            EnsureTrail();
        }

        private void EnsureTrail()
        {
            try
            {
                if (runtimeTrail == null)
                {
                    // Find searches only direct children for this exact name, which is the name
                    // given to the child created below.
                    Transform existing = transform.Find("ZombieTrailRuntime");
                    if (existing != null)
                    {
                        runtimeTrail = existing.GetComponent<TrailRenderer>();
                    }
                }

                if (diagLogged < 3)
                {
                    diagLogged++;
                    Debug.Log("[ZombieFull] SpitTrail host='" + gameObject.name + "' ownTrail=" + (runtimeTrail != null ? "1" : "0") + " rootHasOtherTrails=" + GetComponentsInChildren<TrailRenderer>(true).Length);
                }

                if (runtimeTrail == null)
                {
                    GameObject trailObject = new GameObject("ZombieTrailRuntime");
                    // Passing false places the child by local values, so it sits at the
                    // projectile's own origin.
                    trailObject.transform.SetParent(transform, false);
                    trailObject.transform.localPosition = Vector3.zero;

                    runtimeTrail = trailObject.AddComponent<TrailRenderer>();
                    ConfigureTrail(runtimeTrail);
                }
                else
                {
                    ConfigureTrail(runtimeTrail);
                    runtimeTrail.Clear();
                }

                runtimeTrail.emitting = true;
            }
            catch (Exception exception)
            {
                Debug.LogWarning("[ZombieFull] EnsureTrail failed: " + exception.Message);
            }
        }

        private void ConfigureTrail(TrailRenderer trail)
        {
            Color main = new Color(trailColor.r, trailColor.g, trailColor.b, 1f);
            trail.time = 0.9f;
            trail.minVertexDistance = 0.04f;
            trail.widthMultiplier = 1.0f;
            // Width tapers from 0.9 at the head to 0.08 at the tail, times the multiplier of 1.
            trail.widthCurve = new AnimationCurve(
                new Keyframe(0f, 0.9f),
                new Keyframe(1f, 0.08f)
            );

            trail.startColor = main;
            trail.endColor = main;

            Gradient colorGradient = new Gradient();
            colorGradient.SetKeys(
                new GradientColorKey[]
                {
                    new GradientColorKey(main, 0f),
                    new GradientColorKey(main, 1f),
                },
                new GradientAlphaKey[]
                {
                    new GradientAlphaKey(1f, 0f),
                    new GradientAlphaKey(1f, 1f),
                }
            );
            trail.colorGradient = colorGradient;

            trail.numCapVertices = 4;
            trail.numCornerVertices = 4;
            // Keeps the child alive when the trail has no points, so it can be reused on the next
            // enable.
            trail.autodestruct = false;
            trail.receiveShadows = false;
            trail.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

            // Shaders are tried in order and the first found is used; if none exists, the trail
            // keeps whatever material it already had.
            Shader shader = Shader.Find("Sprites/Default");
            if (shader == null)
            {
                shader = Shader.Find("Particles/Standard Unlit");
            }

            if (shader == null)
            {
                shader = Shader.Find("Legacy Shaders/Particles/Alpha Blended Premultiply");
            }

            if (shader == null)
            {
                shader = Shader.Find("Mobile/Particles/Additive");
            }

            if (shader != null)
            {
                // A new material is created on every configure, which includes every re-enable,
                // and the one made before it is destroyed.
                Material trailMaterial = new Material(shader);
                STools.SafeSetColor(trailMaterial, main);
                if (trailMaterial.HasProperty("_Color"))
                {
                    trailMaterial.SetColor("_Color", main);
                }

                if (runtimeMaterial != null) Destroy(runtimeMaterial);
                runtimeMaterial = trailMaterial;
                trail.material = trailMaterial;
            }
        }
    }
}
