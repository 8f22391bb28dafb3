// Stand-in for the Unity engine: the frame loop (EngineHost, host-only API), messages, Time, Input, Debug.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Stand-in only: the host (example program, tests) runs frames and presses keys through this.</summary>
    public static class EngineHost
    {
        /// <summary>Simulated seconds per frame.</summary>
        public static float FrameStep = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// One frame: advance Time, apply pressed keys, Start, Update, routines, LateUpdate, OnGUI, then the
        /// Destroys that are due.
        /// </summary>
        public static void Frame()
        {
            Time.Advance(FrameStep);
            Input.BeginFrame();
            List<MonoBehaviour> live = LiveBehaviours();
            foreach (MonoBehaviour b in live)
            {
                if (b.started || !IsLive(b)) continue;
                b.started = true;
                Call(b, "Start");
            }
            Broadcast(live, "Update");
            RunCoroutines();
            Broadcast(live, "LateUpdate");
            // OnGUI is called once per frame here, whereas Unity can call it several times in one
            // frame, once per GUI event such as layout and repaint.
            Broadcast(live, "OnGUI");
            ProcessDestroys();
        }

        /// <summary>Runs frames until that much simulated time has passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds - FrameStep * 0.5f;
            while (Time.unscaledTime < end) Frame();
        }

        /// <summary>The key is down (GetKeyDown true) during the next frame only.</summary>
        public static void PressKey(KeyCode key) { Input.pending.Add(key); }

        /// <summary>Destroys every object at once, clears keys and routines, Time back to 0, a fresh World.Active.</summary>
        public static void Reset()
        {
            pendingDestroys.Clear();
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.m_Parent == null) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            Input.Reset();
            Time.Reset();
            Unity.Entities.World.Active = new Unity.Entities.World();
        }

        private static bool IsLive(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.enabled) live.Add(mb);
                }
            }
            return live;
        }

        private static void Broadcast(List<MonoBehaviour> live, string message)
        {
            foreach (MonoBehaviour b in live)
                if (b.started && IsLive(b)) Call(b, message);
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)) c.done = true;
                if (!c.done && c.IsReady()) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static void ProcessDestroys()
        {
            List<KeyValuePair<Object, float>> due = pendingDestroys.FindAll(p => p.Value <= Time.time);
            pendingDestroys.RemoveAll(p => p.Value <= Time.time);
            foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
        }

        /// <summary>
        /// Destroys at once: OnDisable and OnDestroy (for behaviours that woke) run, the object and (for a
        /// GameObject) its children and components then compare equal to null.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (Object.IsDead(obj)) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) PropagateActive(go, false);
                List<Component> all = new List<Component>();
                CollectComponents(go.transform, all);
                foreach (Component c in all)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.awoken) Call(mb, "OnDestroy");
                }
                foreach (Component c in all)
                {
                    c.destroyed = true;
                    if (c is Transform)
                    {
                        c.m_GameObject.destroyed = true;
                        objects.Remove(c.m_GameObject);
                    }
                }
                Transform t = go.transform;
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
                return;
            }
            Component comp = obj as Component;
            // Destroying a Transform does nothing and logs nothing here, whereas Unity refuses it
            // with an error telling the caller to destroy the GameObject instead.
            if (comp is Transform) return;
            if (comp != null)
            {
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null)
                {
                    mb.Deactivate(true);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                comp.m_GameObject.components.Remove(comp);
            }
            obj.destroyed = true;
        }

        private static void CollectComponents(Transform t, List<Component> all)
        {
            all.AddRange(t.gameObject.components);
            foreach (Transform child in t.m_Children) CollectComponents(child, all);
        }

        /// <summary>
        /// The object's active-in-hierarchy state changed: Awake/OnEnable (or OnDisable, stopping routines)
        /// run for it and every descendant that is active by itself.
        /// </summary>
        internal static void PropagateActive(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (nowActive) mb.Activate();
                else mb.Deactivate(true);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.activeSelf) PropagateActive(child.gameObject, nowActive);
        }

        private static MethodInfo FindMessage(Type type, string name, Type argType)
        {
            (Type, string) key = (type, argType == null ? name : name + "(" + argType.FullName + ")");
            MethodInfo found;
            if (messageCache.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    bool fits = ps.Length == 0 || (argType != null && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType));
                    if (fits && (found == null || ps.Length > 0)) found = m;
                }
            }
            messageCache[key] = found;
            return found;
        }

        /// <summary>Calls a message (private ones and ones on base classes too); an exception is logged, not thrown.</summary>
        internal static void Call(MonoBehaviour b, string message)
        {
            MethodInfo m = FindMessage(b.GetType(), message, null);
            if (m != null) Invoke(b, m, null);
        }

        internal static void Send(MonoBehaviour b, string message, object value)
        {
            MethodInfo m = FindMessage(b.GetType(), message, value == null ? typeof(object) : value.GetType());
            if (m != null) Invoke(b, m, m.GetParameters().Length == 0 ? null : new object[] { value });
        }

        private static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public static class Time
    {
        private static float s_Time;
        private static float s_Unscaled;
        private static float s_Delta;
        private static float s_UnscaledDelta;
        private static int s_Frame;

        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_Delta; } }
        public static float unscaledTime { get { return s_Unscaled; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDelta; } }
        public static int frameCount { get { return s_Frame; } }

        internal static void Advance(float step)
        {
            s_Frame++;
            s_UnscaledDelta = step;
            s_Unscaled += step;
            // There is no time scale here, so deltaTime and time always equal their unscaled
            // counterparts, whereas in Unity both are multiplied by Time.timeScale.
            s_Delta = step;
            s_Time += s_Delta;
        }

        internal static void Reset()
        {
            s_Time = s_Unscaled = s_Delta = s_UnscaledDelta = 0f;
            s_Frame = 0;
        }
    }

    public enum KeyCode
    {
        None = 0,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        private static HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>Keys pressed by the host are down for this frame only.</summary>
        internal static void BeginFrame()
        {
            down = new HashSet<KeyCode>(pending);
            pending.Clear();
        }

        internal static void Reset()
        {
            pending.Clear();
            down.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    /// <summary>Writes each message to standard output as one line.</summary>
    public static class Debug
    {
        private static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // Line breaks become spaces, unlike Unity's console, which keeps multi-line messages
            // as they are.
            Console.Out.WriteLine(prefix + text.Replace("\r", "").Replace('\n', ' '));
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        /// <summary>
        /// Only the exception's type name and message are written, with no stack trace, whereas
        /// Unity logs the exception together with its trace.
        /// </summary>
        public static void LogException(Exception exception) { Write("Exception: ", exception.GetType().Name + ": " + exception.Message); }
    }
}
