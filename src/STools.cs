/*
 * Static helpers that set a colour on every material of a set of renderers, or assign one material
 * array to each renderer, plus an ordered array-to-list copy.
 */
using System;
using System.Collections.Generic;
using Landfall.TABS.GameMode;
using TFBGames;
using UnityEngine;
using Random = UnityEngine.Random;

public static class STools
{
    // URP/Lit uses _BaseColor; built-in Standard uses _Color. Set whichever exists.
    public static void SafeSetColor(Material mat, Color color)
    {
        // A null material is ignored. Only the first property found, in the order _Color,
        // _BaseColor, _TintColor, is set, and a material with none of them is left unchanged.
        if (mat == null) return;
        if (mat.HasProperty("_Color"))
            mat.SetColor("_Color", color);
        else if (mat.HasProperty("_BaseColor"))
            mat.SetColor("_BaseColor", color);
        else if (mat.HasProperty("_TintColor"))
            mat.SetColor("_TintColor", color);
    }

    public static void RendererColorChanger(Renderer[] renderers, Color color)
    {
        // Renderer.materials returns per-renderer material instances, so the colour change does
        // not alter the shared material assets.
        for (int i = 0; i < renderers.Length; i++)
            foreach (var mat in renderers[i].materials)
                SafeSetColor(mat, color);
    }

    /// <summary>
    /// Copies elements in array order.
    /// </summary>
    public static List<T> ToList<T>(T[] ts)
    {
        var result = new List<T>();
        foreach (var t in ts) result.Add(t);
        return result;
    }

    /// <summary>
    /// Behaves the same as the Renderer overload, only typed for MeshRenderer arrays.
    /// </summary>
    public static void RendererColorChanger(MeshRenderer[] renderers, Color color)
    {
        for (int i = 0; i < renderers.Length; i++)
            foreach (var mat in renderers[i].materials)
                SafeSetColor(mat, color);
    }

    public static void RendererColorChanger(SkinnedMeshRenderer[] renderers, Color color)
    {
        for (int i = 0; i < renderers.Length; i++)
            foreach (var mat in renderers[i].materials)
                SafeSetColor(mat, color);
    }

    public static void RendererColorChanger(Renderer[] renderers, Material[] materials)
    {
        // Despite the name, this assigns materials rather than a colour. The same array goes to
        // every renderer, replacing all of its slots, and the array length sets the slot count.
        for (int i = 0; i < renderers.Length; i++)
            renderers[i].materials = materials;
    }

    public static void RendererColorChanger(MeshRenderer[] renderers, Material[] materials)
    {
        for (int i = 0; i < renderers.Length; i++)
            renderers[i].materials = materials;
    }

    public static void RendererColorChanger(SkinnedMeshRenderer[] renderers, Material[] materials)
    {
        for (int i = 0; i < renderers.Length; i++)
            renderers[i].materials = materials;
    }
}
