/*
 * Forces a hook object to be visible: on Awake and again on Start it enables every child renderer,
 * hides line renderers, and resets any zero scale to one on the object and its direct children.
 */
using UnityEngine;

namespace Zombie
{
    public class HarpoonHookFixer : MonoBehaviour
    {
        private bool fixedOnce;

        private void Awake()
        {
            FixRenderers();
        }

        private void Start()
        {
            FixRenderers();
        }

        private void FixRenderers()
        {
            Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i] != null)
                    renderers[i].enabled = true;
            }

            // LineRenderer is a Renderer, so the loop above turned these on; this pass must come
            // after it to leave them off.
            var lines = GetComponentsInChildren<LineRenderer>(true);
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i] != null)
                    lines[i].enabled = false;
            }

            if (transform.localScale == Vector3.zero)
                transform.localScale = Vector3.one;

            // Iterating a Transform visits only direct children, not deeper descendants.
            foreach (Transform child in transform)
            {
                if (child.localScale == Vector3.zero)
                    child.localScale = Vector3.one;
            }
        }
    }
}
