// Stand-in for BepInEx's loader side: finds the [BepInPlugin] classes of a plug-in assembly, keeps the
// first one per GUID and puts each on a GameObject of its own, as the host does at start.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        public static List<BaseUnityPlugin> LoadPlugins(Assembly assembly)
        {
            var loaded = new List<BaseUnityPlugin>();
            var guids = new HashSet<string>();
            foreach (Type type in assembly.GetTypes().Where(t => typeof(BaseUnityPlugin).IsAssignableFrom(t) && !t.IsAbstract).OrderBy(t => t.MetadataToken))
            {
                BepInPlugin info = type.GetCustomAttribute<BepInPlugin>();
                if (info == null || !guids.Add(info.GUID))
                {
                    if (info != null) Debug.LogWarning("[BepInEx] Skipping " + type.Name + ": GUID " + info.GUID + " is already loaded");
                    continue;
                }
                GameObject holder = new GameObject(info.Name + " " + info.Version);
                UnityEngine.Object.DontDestroyOnLoad(holder);
                loaded.Add((BaseUnityPlugin)holder.AddComponent(type));
            }
            return loaded;
        }
    }
}
