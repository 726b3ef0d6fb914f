// Stand-in for the Unity engine's script life cycle (MonoBehaviour, Invoke, coroutines, Time) and
// the host's frame loop (Engine), which Unity itself runs and which has no Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled == value) return; m_enabled = value; OnEnabledChanged(); }
        }
        internal virtual void OnEnabledChanged() { if (m_gameObject != null) Engine.Refresh(m_gameObject); }
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal float m_resumeAt;
        internal int m_resumeFrame;
        internal MonoBehaviour m_owner;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started, m_enabledCalled;
        internal readonly List<(string method, float time)> m_invokes = new List<(string, float)>();

        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Finds a script's method by name, private ones included, as Unity does; looked up once a type.</summary>
        static MethodInfo Find(Type type, string method)
        {
            if (s_methods.TryGetValue((type, method), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                                    null, Type.EmptyTypes, null);
            return s_methods[(type, method)] = found;
        }

        internal void Call(string method)
        {
            var m = Find(GetType(), method);
            if (m == null) return;
            try { m.Invoke(this, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal void Send(string method, object arg)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(this, new[] { arg }); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        /// <summary>
        /// A method name the script lacks is dropped silently here when its time comes, where Unity
        /// logs an error that the Invoke couldn't be called.
        /// </summary>
        public void Invoke(string methodName, float time) => m_invokes.Add((methodName, Time.time + time));
        public void CancelInvoke() => m_invokes.Clear();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { m_owner = this };
            c.m_stack.Push(routine);
            if (Engine.Advance(c)) Engine.Coroutines.Add(c);
            return c;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    /// <summary>
    /// The host's frame loop. Not a Unity API: Unity's player loop does this work. One Step is one
    /// frame of 1/60 s: Start and Update, due Invokes and coroutines, physics, then pending destroys.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> s_destroys = new List<(Object, float)>();
        static int s_frame;

        /// <summary>Drops every object and timer, for a new scene.</summary>
        public static void Reset()
        {
            Roots.Clear();
            Coroutines.Clear();
            s_destroys.Clear();
            Physics.Clear();
            Input.Reset();
            Time.time = Time.unscaledTime = Time.deltaTime = 0;
            Time.timeScale = 1;
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n; i++) Step();
        }

        /// <summary>
        /// Unlike Unity's player loop, every frame here lasts exactly FrameTime times timeScale.
        /// Physics also runs here after Update, Invokes and coroutines, and its trigger and
        /// collision messages go out then; Unity steps physics on a fixed timestep and sends those
        /// messages before Update.
        /// </summary>
        public static void Step()
        {
            s_frame++;
            Time.unscaledTime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            var live = Behaviours().Where(b => b.m_enabledCalled).ToList();
            foreach (var b in live)
                if (!b.m_started && b.m_enabledCalled && !b.m_destroyed) { b.m_started = true; b.Call("Start"); }
            foreach (var b in live)
                if (b.m_enabledCalled && !b.m_destroyed) b.Call("Update");

            foreach (var b in Behaviours().ToList())
            {
                for (var i = 0; i < b.m_invokes.Count; i++)
                {
                    var (method, time) = b.m_invokes[i];
                    if (time > Time.time || b.m_destroyed) continue;
                    b.m_invokes.RemoveAt(i--);
                    b.Call(method);
                }
            }

            foreach (var c in Coroutines.ToList())
            {
                if (c.m_resumeAt > Time.time || c.m_resumeFrame > s_frame) continue;
                if (c.m_owner.m_destroyed || !Advance(c)) Coroutines.Remove(c);
            }

            Physics.Simulate(Time.deltaTime);
            Input.EndFrame();

            foreach (var d in s_destroys.ToList())
            {
                if (d.time > Time.time) continue;
                s_destroys.Remove(d);
                d.obj.DestroyNow();
            }
            PlayerPrefs.Flush();
        }

        internal static IEnumerable<MonoBehaviour> Behaviours() =>
            Roots.ToArray().SelectMany(r => r.Walk()).SelectMany(o => o.m_components.ToArray()).OfType<MonoBehaviour>();

        /// <summary>Steps a coroutine to its next wait; false once it has ended.</summary>
        internal static bool Advance(Coroutine c)
        {
            while (c.m_stack.Count > 0)
            {
                var top = c.m_stack.Peek();
                if (!top.MoveNext()) { c.m_stack.Pop(); continue; }
                switch (top.Current)
                {
                    case WaitForSeconds w: c.m_resumeAt = Time.time + w.m_seconds; c.m_resumeFrame = 0; break;
                    case IEnumerator inner: c.m_stack.Push(inner); continue;
                    default: c.m_resumeAt = 0; c.m_resumeFrame = s_frame + 1; break;
                }
                return true;
            }
            return false;
        }

        internal static void ScheduleDestroy(Object obj, float time)
        {
            s_destroys.Add((obj, time));
        }

        /// <summary>Calls Awake, OnEnable and OnDisable where a change of activity asks for them.</summary>
        internal static void Refresh(GameObject go)
        {
            foreach (var o in go.Walk().ToList())
            {
                var active = o.activeInHierarchy;
                if (!active)
                    Coroutines.RemoveAll(c => c.m_owner.m_gameObject == o);
                foreach (var mb in o.m_components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.m_destroyed) continue;
                    if (active && !mb.m_awoken) { mb.m_awoken = true; mb.Call("Awake"); }
                    var on = o.activeInHierarchy && mb.enabled && !mb.m_destroyed;
                    if (on && !mb.m_enabledCalled) { mb.m_enabledCalled = true; mb.Call("OnEnable"); }
                    else if (!on && mb.m_enabledCalled) { mb.m_enabledCalled = false; mb.Call("OnDisable"); }
                }
            }
        }
    }
}
