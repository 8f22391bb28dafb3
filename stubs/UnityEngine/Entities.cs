// Stand-in for Unity.Entities: World (with a default Active world) and the ComponentSystem base.
using System;
using System.Collections.Generic;

namespace Unity.Entities
{
    public class World
    {
        private readonly Dictionary<Type, ComponentSystem> managers = new Dictionary<Type, ComponentSystem>();

        public World(string name) { Name = name; }

        public static World Active { get; set; } = new World("Default World");

        public string Name { get; private set; }

        /// <summary>One instance per type per world, created (OnCreateManager runs) on first request.</summary>
        public T GetOrCreateManager<T>() where T : ComponentSystem
        {
            ComponentSystem m;
            if (!managers.TryGetValue(typeof(T), out m))
            {
                m = (ComponentSystem)Activator.CreateInstance(typeof(T), true);
                m.World = this;
                managers[typeof(T)] = m;
                m.OnCreateManager();
            }
            return (T)m;
        }
    }

    public abstract class ComponentSystem
    {
        protected ComponentSystem() { }

        public World World { get; internal set; }

        protected internal virtual void OnCreateManager() { }
    }
}
