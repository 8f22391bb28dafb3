// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        internal static int nextId;

        // Engine bookkeeping: [NonSerialized] fields of this assembly are not copied by Instantiate.
        [NonSerialized] internal int instanceId;
        [NonSerialized] internal bool destroyed;
        private string m_Name;
        private HideFlags m_HideFlags;

        public Object() { instanceId = ++nextId; }

        public string name { get { return GetName(); } set { SetName(value); } }
        public HideFlags hideFlags { get { return m_HideFlags; } set { m_HideFlags = value; } }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        public int GetInstanceID() { return instanceId; }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        internal static bool IsDead(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xd = IsDead(x), yd = IsDead(y);
            if (xd || yd) return xd && yd;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return !IsDead(o); }

        public override bool Equals(object other)
        {
            if (other == null) return IsDead(this);
            Object o = other as Object;
            return (object)o != null && this == o;
        }

        public override int GetHashCode() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject src = SourceObject(original);
            if (src == null) return (T)Cloner.CloneAsset(original);
            return (T)Cloner.CloneHierarchy(original, null, src.transform.position, src.transform.rotation, true);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiate(original, parent, false);
        }

        /// <summary>worldPositionStays false keeps the original's local placement under the new parent.</summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            Transform t = SourceObject(original).transform;
            if (worldPositionStays || parent == null)
                return (T)Cloner.CloneHierarchy(original, parent, t.position, t.rotation, true);
            return (T)Cloner.CloneHierarchy(original, parent, t.localPosition, t.localRotation, false);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.CloneHierarchy(original, null, position, rotation, true);
        }

        private static GameObject SourceObject(Object o)
        {
            GameObject go = o as GameObject;
            if (go != null) return go;
            Component c = o as Component;
            return c != null ? c.gameObject : null;
        }

        /// <summary>Takes effect at the end of the current (or next) frame.</summary>
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if ((object)obj != null) EngineHost.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        /// <summary>There are no scene loads here, so this only keeps the call valid.</summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>Components on active objects, as Unity does.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in EngineHost.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        /// <summary>
        /// Only the constructor runs here, whereas Unity also calls Awake and OnEnable on a
        /// ScriptableObject as it is created.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        private bool m_Active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new Transform();
            t.m_GameObject = this;
            components.Add(t);
            EngineHost.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_Active || t.m_GameObject.destroyed) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool before = activeInHierarchy;
            m_Active = value;
            if (before != activeInHierarchy) EngineHost.PropagateActive(this, !before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>Runs the constructor (field initializers), then Awake and OnEnable if the object is active.</summary>
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return null;
            foreach (RequireComponentAttribute req in componentType.GetCustomAttributes(typeof(RequireComponentAttribute), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && activeInHierarchy) mb.Activate();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(Search(typeof(T), true, includeInactive, false)); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> found = Search(type, true, includeInactive, true);
            return found.Count > 0 ? found[0] : null;
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Search(type, true, includeInactive, false).ToArray(); }

        /// <summary>Only components on active objects are returned, as in Unity.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                object c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)c;
            }
            return default(T);
        }

        private List<Component> Search(Type type, bool recursive, bool includeInactive, bool firstOnly)
        {
            List<Component> found = new List<Component>();
            Collect(transform, type, recursive, includeInactive, firstOnly, found);
            return found;
        }

        private static T[] Cast<T>(List<Component> found) { return found.ConvertAll(c => (T)(object)c).ToArray(); }

        // The object searched from always answers, whatever its parents' state (a pooled template
        // under an inactive holder still finds its own parts); below it, an object whose own
        // active flag is off is skipped with its children unless inactive ones are asked for.
        private static bool Collect(Transform t, Type type, bool recursive, bool includeInactive, bool firstOnly, List<Component> found)
        {
            foreach (Component c in t.gameObject.components)
            {
                if (!type.IsInstanceOfType(c)) continue;
                found.Add(c);
                if (firstOnly) return true;
            }
            if (!recursive) return false;
            foreach (Transform child in t.m_Children)
                if ((includeInactive || child.gameObject.activeSelf) && Collect(child, type, true, includeInactive, firstOnly, found)) return true;
            return false;
        }

        /// <summary>Calls the method on every enabled MonoBehaviour of this (active) object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // The options argument is ignored, so no error is ever logged, whereas Unity logs an
            // error under RequireReceiver when no component has the method.
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                // Disabled behaviours are skipped here, whereas Unity's SendMessage still calls
                // the method on a disabled MonoBehaviour of an active object.
                if (IsDead(mb) || !mb.enabled) continue;
                EngineHost.Send(mb, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }

        internal override string GetName() { return m_GameObject.name; }
        internal override void SetName(string value) { m_GameObject.name = value; }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb == null || destroyed || !gameObject.activeInHierarchy) return;
                if (value) mb.Activate();
                else mb.Deactivate(false);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool onEnableCalled;

        /// <summary>Awake once, then OnEnable if enabled (the object is active in hierarchy).</summary>
        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                EngineHost.Call(this, "Awake");
            }
            if (enabled && !onEnableCalled && !destroyed)
            {
                onEnableCalled = true;
                EngineHost.Call(this, "OnEnable");
            }
        }

        internal void Deactivate(bool stopCoroutines)
        {
            if (onEnableCalled)
            {
                onEnableCalled = false;
                EngineHost.Call(this, "OnDisable");
            }
            if (stopCoroutines) StopAllCoroutines();
        }

        /// <summary>Runs the routine to its first yield at once; it stops when this object is destroyed or deactivated.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            EngineHost.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineHost.coroutines)
                if (c.owner == this) c.done = true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running routine and the frame and time it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal bool done;
        internal int readyFrame;
        internal float readyTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool IsReady()
        {
            return Time.frameCount >= readyFrame && Time.time >= readyTime;
        }

        /// <summary>Advances to the routine's next yield (null: the next frame; WaitForSeconds), or its end.</summary>
        internal void Step()
        {
            bool moved;
            try
            {
                moved = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                done = true;
                return;
            }
            if (!moved)
            {
                done = true;
                return;
            }
            readyFrame = Time.frameCount + 1;
            // Any yielded value other than WaitForSeconds, including a Coroutine or another
            // IEnumerator, just resumes on the next frame. Unity waits for a yielded Coroutine to
            // finish and runs a yielded IEnumerator as a nested routine.
            readyTime = routine.Current is WaitForSeconds ? Time.time + ((WaitForSeconds)routine.Current).seconds : 0f;
        }
    }

    /// <summary>
    /// Instantiate's copier. Every field of every object in the copied hierarchy is copied; references to
    /// objects inside the hierarchy are pointed at their copies; arrays, List&lt;T&gt; and plain
    /// (non-System, non-Object) class instances are copied; other Objects (assets), strings, delegates,
    /// Types and other System objects are shared.
    /// </summary>
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, bool> deepStructCache = new Dictionary<Type, bool>();

        internal static Object CloneHierarchy(Object original, Transform parent, Vector3 position, Quaternion rotation, bool worldSpace)
        {
            Component comp = original as Component;
            GameObject srcRoot = comp != null ? comp.gameObject : (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Object> sources = new List<Object>();
            MapHierarchy(srcRoot.transform, map, sources);
            foreach (Object s in sources) CopyFields(s, map[s], map);

            GameObject root = (GameObject)map[srcRoot];
            foreach (Object s in sources)
            {
                Object copy = (Object)map[s];
                copy.instanceId = ++Object.nextId;
                GameObject go = copy as GameObject;
                if (go != null) EngineHost.objects.Add(go);
            }
            root.name = srcRoot.name + "(Clone)";
            Transform rt = root.transform;
            rt.m_Parent = null;
            if (parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
            }
            if (worldSpace)
            {
                rt.position = position;
                rt.rotation = rotation;
            }
            else
            {
                rt.localPosition = position;
                rt.localRotation = rotation;
            }
            if (root.activeInHierarchy) EngineHost.PropagateActive(root, true);
            return (Object)map[original];
        }

        private static void MapHierarchy(Transform t, Dictionary<object, object> map, List<Object> sources)
        {
            GameObject go = t.gameObject;
            map[go] = RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
            sources.Add(go);
            foreach (Component c in go.components)
            {
                // The copy is created without running its constructor, so field initializers do
                // not run. Unity constructs a cloned MonoBehaviour normally before filling in
                // serialized data.
                map[c] = RuntimeHelpers.GetUninitializedObject(c.GetType());
                sources.Add(c);
            }
            foreach (Transform child in t.m_Children) MapHierarchy(child, map, sources);
        }

        /// <summary>Copies a non-hierarchy Object (a ScriptableObject, a Mesh, ...).</summary>
        internal static Object CloneAsset(Object original)
        {
            Material m = original as Material;
            Object copy = m != null ? new Material(m) : (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
            if (m == null)
            {
                Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.instanceId = ++Object.nextId;
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only [NonSerialized] fields declared in the engine's own assembly are
                    // skipped, so a user's private and [NonSerialized] fields are copied too.
                    // Unity's Instantiate copies only serialized fields.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) && f.DeclaringType.Assembly == typeof(Object).Assembly) continue;
                    list.Add(f);
                }
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
                f.SetValue(dst, Copy(f.GetValue(src), map));
        }

        private static bool IsSimple(Type t) { return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal); }

        private static bool NeedsDeepCopy(Type structType)
        {
            bool deep;
            if (deepStructCache.TryGetValue(structType, out deep)) return deep;
            deepStructCache[structType] = false;
            foreach (FieldInfo f in Fields(structType))
                if (!IsSimple(f.FieldType) && (!f.FieldType.IsValueType || NeedsDeepCopy(f.FieldType))) deep = true;
            deepStructCache[structType] = deep;
            return deep;
        }

        private static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object mapped;
            if (map.TryGetValue(v, out mapped)) return mapped;
            Type t = v.GetType();
            if (IsSimple(t) || v is Object || v is Delegate || v is MemberInfo) return v;
            if (t.IsValueType)
            {
                if (!NeedsDeepCopy(t)) return v;
                object box = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, box, map);
                return box;
            }
            Array array = v as Array;
            if (array != null)
            {
                if (array.Rank != 1) return array.Clone();
                Array a = Array.CreateInstance(t.GetElementType(), array.Length);
                map[v] = a;
                for (int i = 0; i < a.Length; i++) a.SetValue(Copy(array.GetValue(i), map), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                map[v] = list;
                foreach (object item in (IList)v) list.Add(Copy(item, map));
                return list;
            }
            // Dictionaries, hash sets and other System-namespace instances end up shared between
            // the original and the clone. Unity does not serialize such fields, so its clone never
            // receives the original's instance.
            if (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal)) return v;
            object plain = RuntimeHelpers.GetUninitializedObject(t);
            map[v] = plain;
            CopyFields(v, plain, map);
            return plain;
        }
    }
}
