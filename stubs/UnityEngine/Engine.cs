// The engine stand-in's player loop: the game clock, Unity's messages by reflection, coroutines and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> PendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> MethodCache = new Dictionary<string, MethodInfo>();
        private static readonly Queue<Action> MainThreadQueue = new Queue<Action>();
        private static readonly List<KeyValuePair<float, Action>> Timers = new List<KeyValuePair<float, Action>>();
        private static float _fixedAccumulator;
        public static int RequestsInFlight;

        /// <summary>Called at the end of every frame (the host answers native dialogs here).</summary>
        public static Action OnFrame;

        /// <summary>Frames a second of the game clock.</summary>
        public const int FrameRate = 60;

        public static IEnumerable<GameObject> AllGameObjects() { return Roots.ToList().SelectMany(r => r.Subtree()); }

        /// <summary>Runs an action on the player loop's thread at the start of the next frame.</summary>
        public static void Post(Action action) { lock (MainThreadQueue) MainThreadQueue.Enqueue(action); }

        /// <summary>Removes every object and coroutine, and resets the clock (for a fresh start in tests).</summary>
        public static void Reset()
        {
            foreach (var r in Roots.ToList()) DestroyNow(r);
            Roots.Clear(); Coroutines.Clear(); PendingDestroy.Clear(); Timers.Clear();
            Time.Reset();
            Application.ResetQuit();
            SceneManagement.SceneManager.Reset();
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame()
        {
            if (RequestsInFlight > 0) Thread.Sleep(2);
            // Each frame hands the clock a fixed 1/60 s step, however long the frame took in real
            // time, while Unity measures the real time between frames.
            Time.Advance(1f / FrameRate);
            Action[] queued; lock (MainThreadQueue) { queued = MainThreadQueue.ToArray(); MainThreadQueue.Clear(); }
            foreach (var a in queued) a();
            var behaviours = LiveBehaviours();
            foreach (var b in behaviours) if (!b.Started && b.isActiveAndEnabled) { b.Started = true; Call(b, "Start"); }
            _fixedAccumulator += Time.deltaTime;
            while (_fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Time.InFixed = true;
                foreach (var b in LiveBehaviours()) if (b.Started) Call(b, "FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Time.InFixed = false;
                StepCoroutines(Coroutine.WaitKind.FixedUpdate);
            }
            foreach (var b in LiveBehaviours()) if (b.Started) Call(b, "Update");
            // Timers set by After fire here, between Update and the coroutines resumed after it, a
            // step with no counterpart in Unity.
            foreach (var t in Timers.Where(t => t.Key <= Time.time + 1e-5f).ToList()) { Timers.Remove(t); t.Value(); }
            StepCoroutines(Coroutine.WaitKind.Update);
            foreach (var b in LiveBehaviours()) if (b.Started) Call(b, "LateUpdate");
            StepCoroutines(Coroutine.WaitKind.EndOfFrame);
            foreach (var p in PendingDestroy.ToList())
                if (p.Value <= Time.time) { PendingDestroy.Remove(p); DestroyNow(p.Key); }
            Input.EndFrame();
            if (OnFrame != null) OnFrame();
        }

        /// <summary>Runs frames for the given seconds of game time (unscaled).</summary>
        public static void Run(float seconds)
        {
            var end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 1e-4f) Frame();
        }

        /// <summary>Runs frames until the condition holds or the seconds of game time have passed; returns the condition.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            var end = Time.unscaledTime + maxSeconds;
            while (!condition() && Time.unscaledTime < end) Frame();
            return condition();
        }

        private static List<Behaviour> LiveBehaviours()
        {
            return AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.Components).OfType<Behaviour>()
                .Where(b => b.Awoken && b.enabled && !b.Destroyed).ToList();
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = type.FullName + "." + name + "/" + argCount;
            MethodInfo m;
            lock (MethodCache)
            {
                if (MethodCache.TryGetValue(key, out m)) return m;
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.IsGenericMethodDefinition);
                MethodCache[key] = m;
            }
            return m;
        }

        /// <summary>Calls one of Unity's messages on a component, if it has it; an IEnumerator result runs as a coroutine.</summary>
        public static bool Call(Component target, string name, params object[] args)
        {
            if (!(target is MonoBehaviour) || target.Destroyed) return false;
            var m = FindMethod(target.GetType(), name, args.Length) ?? (args.Length == 1 ? FindMethod(target.GetType(), name, 0) : null);
            if (m == null) return false;
            object result;
            try
            {
                result = m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return true;
            }
            var routine = result as IEnumerator;
            if (routine != null && target.gameObject.activeInHierarchy) StartCoroutine((MonoBehaviour)target, routine);
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in Coroutines.Where(c => c.Owner == (object)owner && match(c)).ToList()) c.Finish();
            Coroutines.RemoveAll(c => c.Done);
        }

        internal static void StopCoroutinesOf(GameObject go)
        {
            foreach (var c in Coroutines.Where(c => c.Owner.gameObject == (object)go).ToList()) c.Finish();
            Coroutines.RemoveAll(c => c.Done);
        }

        private static void StepCoroutines(Coroutine.WaitKind phase)
        {
            foreach (var c in Coroutines.ToList())
            {
                if (c.Done) continue;
                if (c.Owner.Destroyed || !c.Owner.gameObject.activeInHierarchy) { c.Finish(); continue; }
                if (c.Started && c.Ready(phase)) Advance(c);
                c.Started = true;
            }
            Coroutines.RemoveAll(c => c.Done);
        }

        private static void Advance(Coroutine c)
        {
            while (!c.Done)
            {
                var top = c.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.Finish(); return; }
                if (c.Done) return;
                if (!more)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0) { c.Finish(); return; }
                    continue;
                }
                var y = top.Current;
                var nested = y as IEnumerator;
                if (nested != null && !(y is CustomYieldInstruction) && !(y is AsyncOperation)) { c.Stack.Push(nested); continue; }
                c.Wait(y);
                return;
            }
        }

        /// <summary>Runs an action after the given seconds of game time.</summary>
        public static void After(float seconds, Action action)
        {
            Timers.Add(new KeyValuePair<float, Action>(Time.time + seconds, action));
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.Destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                var wasActive = go.activeInHierarchy;
                foreach (var g in go.Subtree().Reverse().ToList())
                {
                    if (wasActive) g.Deactivate();
                    foreach (var c in g.Components.ToList()) { if (c.Awoken) Call(c, "OnDestroy"); c.Destroyed = true; }
                    g.Destroyed = true;
                }
                Engine.StopCoroutinesOf(go);
                if (go.transform.parent != null) go.transform.parent.Children.Remove(go.transform); else Roots.Remove(go);
                return;
            }
            var comp = obj as Component;
            if (comp != null)
            {
                // Unity refuses to destroy a Transform and logs an error, but this stub destroys
                // its whole GameObject instead.
                if (comp is Transform) { DestroyNow(comp.gameObject); return; }
                var b = comp as Behaviour;
                if (b != null && b.enabled && b.Awoken && comp.gameObject.activeInHierarchy) Call(comp, "OnDisable");
                if (comp.Awoken) Call(comp, "OnDestroy");
                comp.gameObject.Components.Remove(comp);
                Coroutines.Where(c => c.Owner == (object)comp).ToList().ForEach(c => c.Finish());
                Coroutines.RemoveAll(c => c.Done);
            }
            obj.Destroyed = true;
        }
    }
}
