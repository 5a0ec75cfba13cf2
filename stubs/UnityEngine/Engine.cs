// Stand-in for the Unity engine (UnityEngine): the engine loop. Engine.Step() runs one frame: Start, Update,
// Invoke timers, coroutines, LateUpdate, then the destroys of the frame. The host (or a test) calls it.
// Plain replacement, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Internal
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Timer> s_timers = new List<Timer>();
        static readonly List<Object> s_destroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        class Timer { public MonoBehaviour owner; public string method; public Action action; public float at; }

        // set by Application.Quit(); the host's frame loop stops on it
        public static bool quitRequested;

        // Raised once per frame after Update (for stand-ins that pump work onto the main thread).
        public static event Action onFrame;

        public static void Step()
        {
            Time.Advance();
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in Roots()) g.Collect(list, false, false);
            list.RemoveAll(mb => !mb.m_awoken || !mb.enabled);
            foreach (MonoBehaviour mb in list)
                if (!mb.m_started && Alive(mb)) { mb.m_started = true; Run(mb, "Start"); }
            // Unlike Unity, no FixedUpdate or physics step runs here, so Update and LateUpdate are
            // the only per-frame messages.
            foreach (MonoBehaviour mb in list) if (Alive(mb)) Send(mb, "Update");
            try { onFrame?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            RunTimers();
            RunCoroutines();
            foreach (MonoBehaviour mb in list) if (Alive(mb)) Send(mb, "LateUpdate");
            while (s_destroy.Count > 0)
            {
                Object o = s_destroy[0];
                s_destroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        static bool Alive(MonoBehaviour mb) { return !mb.m_destroyed && mb.isActiveAndEnabled; }

        internal static IEnumerable<GameObject> Roots()
        {
            return s_objects.FindAll(g => g.transform.parent == null && !g.m_destroyed);
        }

        internal static List<Object> FindAll(Type type)
        {
            var found = new List<Component>();
            foreach (GameObject g in Roots()) g.Collect(found, false, false);
            return found.FindAll(c => type.IsInstanceOfType(c)).ConvertAll(c => (Object)c);
        }

        // calls a message (Awake, Update...) whatever its visibility; the most derived declaration wins
        internal static object Send(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }
        static void Run(MonoBehaviour mb, string name)
        {
            if (Send(mb, name) is IEnumerator e) StartCoroutine(mb, e);
        }
        static MethodInfo Find(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            s_methods[(type, name)] = found;
            return found;
        }

        // a component joins an active object: Awake, then OnEnable when enabled
        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.m_destroyed) return;
            if (!mb.m_awoken) { mb.m_awoken = true; Run(mb, "Awake"); }
            if (mb.enabled && !mb.m_onEnabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) { mb.m_onEnabled = true; Send(mb, "OnEnable"); }
        }
        static void Sleep(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            if (mb.m_onEnabled) { mb.m_onEnabled = false; Send(mb, "OnDisable"); }
        }

        internal static void ActiveChanged(GameObject g, bool on)
        {
            foreach (Component c in g.m_components.ToArray())
                if (c is MonoBehaviour mb) { if (on) Wake(mb); else Sleep(mb); }
            foreach (Transform child in g.transform.m_children.ToArray())
                if (child.gameObject.m_active) ActiveChanged(child.gameObject, on);
        }
        internal static void EnabledChanged(MonoBehaviour mb, bool on)
        {
            if (on) Wake(mb);
            else if (mb.m_onEnabled) { mb.m_onEnabled = false; Send(mb, "OnDisable"); }
        }

        internal static void MarkDestroy(Object o) { if (!s_destroy.Contains(o)) s_destroy.Add(o); }

        internal static void DestroyNow(Object o)
        {
            if (o.m_destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.m_children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in g.m_components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                if (g.transform.parent != null) g.transform.parent.m_children.Remove(g.transform);
                g.transform.m_destroyed = true;
                s_objects.Remove(g);
            }
            else if (o is Component c)
            {
                // Unity refuses to destroy a Transform and logs an error, while here the request
                // is dropped without a message.
                if (c is Transform) return;
                if (c is MonoBehaviour mb)
                {
                    Sleep(mb);
                    CancelTimers(mb, null);
                    if (mb.m_awoken) Send(mb, "OnDestroy");
                }
                c.gameObject.m_components.Remove(c);
            }
            o.m_destroyed = true;
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e) { Debug.LogException(e); c.done = true; return; }
            c.frame = Time.frameCount;
            object w = c.routine.Current;
            if (w is IEnumerator nested) w = StartCoroutine(c.owner, nested);
            else if (w is WaitForSeconds ws) c.resumeAt = Time.time + ws.m_Seconds;
            c.wait = w;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt;
                case Coroutine k: return k.done;
                case WWW www: return www.isDone;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        static void RunCoroutines()
        {
            int n = s_coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine c = s_coroutines[i];
                if (c.done || c.frame == Time.frameCount) continue;
                if (c.owner.m_destroyed) { c.done = true; continue; }
                if (Ready(c)) Advance(c);
            }
            s_coroutines.RemoveAll(c => c.done);
        }

        static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_coroutines)
                if (c.owner == owner) c.done = true;
        }

        // ---- Invoke timers
        internal static void AddTimer(MonoBehaviour owner, string method, float time)
        {
            s_timers.Add(new Timer { owner = owner, method = method, at = Time.time + time });
        }
        internal static void Later(float time, Action action)
        {
            s_timers.Add(new Timer { action = action, at = Time.time + time });
        }
        internal static void CancelTimers(MonoBehaviour owner, string method)
        {
            s_timers.RemoveAll(t => t.owner == owner && (method == null || t.method == method));
        }
        static void RunTimers()
        {
            foreach (Timer t in s_timers.ToArray())
            {
                if (t.at > Time.time || !s_timers.Contains(t)) continue;
                s_timers.Remove(t);
                if (t.action != null) t.action();
                else if (!t.owner.m_destroyed) Send(t.owner, t.method);
            }
        }
    }
}

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
