// Stand-in for Unity.Entities: World (with a default Active world) and the ComponentSystem base.
using System;
using System.Collections.Generic;

namespace Unity.Entities
{
    public class World
    {
        private readonly Dictionary<Type, ComponentSystem> managers = new Dictionary<Type, ComponentSystem>();

        public static World Active { get; set; } = new World();

        /// <summary>One instance per type per world, created on first request.</summary>
        public T GetOrCreateManager<T>() where T : ComponentSystem
        {
            ComponentSystem m;
            if (!managers.TryGetValue(typeof(T), out m))
            {
                m = (ComponentSystem)Activator.CreateInstance(typeof(T), true);
                managers[typeof(T)] = m;
            }
            return (T)m;
        }
    }

    public abstract class ComponentSystem
    {
    }
}
