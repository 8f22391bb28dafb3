/*
 * Turns a unit green by finding the shared material used most often across all of its child
 * renderers and swapping it for the static GreenMaterial. The swap is tried in Awake, OnEnable and
 * Start, then for up to 12 LateUpdate frames, and greenApplied stops further attempts after the
 * first success.
 */
using Landfall.TABS.AI;
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
public class SkeletonZombieColor : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before any swap can succeed; while it is null, every attempt returns false.
    /// </summary>
    public static Material GreenMaterial;
    private bool greenApplied;
    private int retryFrames;

    void Awake()
    {
        greenApplied = TryApplyZombieGreen();
    }

    void OnEnable()
    {
        if (!greenApplied)
            greenApplied = TryApplyZombieGreen();
    }

    void Start()
    {
        if (!greenApplied)
            greenApplied = TryApplyZombieGreen();
    }

    void LateUpdate()
    {
        // Renderers may be set up late, so retry for a few frames.
        if (!greenApplied && retryFrames < 12)
        {
            retryFrames++;
            greenApplied = TryApplyZombieGreen();
        }
    }

    // Finds the material used most often across all renderers (the body material)
    // and replaces it with the green zombie material wherever it appears.
    private bool TryApplyZombieGreen()
    {
        if (GreenMaterial == null)
            return false;

        // Includes inactive children, so renderers on disabled parts are recoloured too.
        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
        if (renderers == null || renderers.Length == 0)
            return false;

        var counts = new Dictionary<Material, int>();
        var originals = new Dictionary<Renderer, Material[]>();
        foreach (Renderer renderer in renderers)
        {
            if (renderer == null) continue;
            // Uses sharedMaterials, so writing them back changes only the slot assignments and
            // never modifies the original material assets.
            Material[] mats = renderer.sharedMaterials;
            if (mats == null || mats.Length == 0) continue;
            originals[renderer] = (Material[])mats.Clone();
            foreach (Material mat in mats)
            {
                // GreenMaterial is excluded from the count, so a partly converted unit still picks
                // its remaining body material.
                if (mat == null || mat == GreenMaterial) continue;
                if (counts.ContainsKey(mat)) counts[mat] += 1;
                else counts.Add(mat, 1);
            }
        }

        if (counts.Count == 0)
            return originals.Count > 0; // already green everywhere

        Material body = null;
        int best = 0;
        foreach (var kv in counts)
            if (kv.Value > best) { best = kv.Value; body = kv.Key; }

        if (body == null)
            return false;

        bool applied = false;
        foreach (var kv in originals)
        {
            Renderer renderer = kv.Key;
            // Works on a copy of the snapshot, and only renderers that actually used the body
            // material are written back.
            Material[] mats = (Material[])kv.Value.Clone();
            bool changed = false;
            for (int i = 0; i < mats.Length; i++)
            {
                if (mats[i] == body)
                {
                    mats[i] = GreenMaterial;
                    changed = true;
                    applied = true;
                }
            }
            if (changed)
                renderer.sharedMaterials = mats;
        }
        return applied;
    }
}
