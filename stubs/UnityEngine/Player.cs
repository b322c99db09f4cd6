// Stand-in for the Unity engine's player loop: frames with a fixed time step, the MonoBehaviour
// messages called by name, coroutines, Invoke, and a queue for work handed to the main thread.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Player
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();
        static readonly List<Action> hooks = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Seconds of game time that one frame lasts.</summary>
        public static float FrameTime = 1f / 30f;
        /// <summary>When set, each frame also waits this share of FrameTime in real time (the example paces itself).</summary>
        public static float RealTimePacing;
        public static bool QuitRequested { get; internal set; }
        public static int MainThreadId = Environment.CurrentManagedThreadId;

        /// <summary>Runs an action on the main thread at the start of the next frame; callable from any thread.</summary>
        public static void Post(Action action) { mainThread.Enqueue(action); }

        /// <summary>Adds work that runs every frame after the coroutines (tweens, for one).</summary>
        public static void AddHook(Action hook) { if (!hooks.Contains(hook)) hooks.Add(hook); }

        /// <summary>Runs an action after t seconds of game time.</summary>
        public static void Schedule(float t, Action action) { invokes.Add(new InvokeEntry { action = action, time = Time.time + t, rate = -1f }); }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }

        /// <summary>Runs frames until done() is true or maxFrames ran; returns done().</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames = 10000)
        {
            for (int i = 0; i < maxFrames && !done(); i++) Frame();
            return done();
        }

        public static void Frame()
        {
            while (mainThread.TryDequeue(out var a)) Guard(a);
            foreach (var b in Behaviours())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            // Only the behaviours started by now get Update, LateUpdate and OnGUI this frame.
            var live = Behaviours().Where(b => b.started).ToArray();
            foreach (var b in live)
                if (!b.destroyed && b.isActiveAndEnabled) Send(b, "Update");
            foreach (var i in invokes.ToArray())
                if (i.time <= Time.time + 1e-5f && invokes.Contains(i))
                {
                    if (i.rate >= 0f) i.time += Math.Max(i.rate, 1e-4f); else invokes.Remove(i);
                    if (i.owner is null) Guard(i.action);
                    else if (i.owner.destroyed) invokes.Remove(i);
                    else Send(i.owner, i.method);
                }
            StepCoroutines(false);
            foreach (var h in hooks.ToArray()) Guard(h);
            foreach (var b in live)
                if (!b.destroyed && b.isActiveAndEnabled) Send(b, "LateUpdate");
            GUI.Shown.Clear();
            foreach (var b in live)
                if (!b.destroyed && b.isActiveAndEnabled) Send(b, "OnGUI");
            StepCoroutines(true);
            foreach (var o in pendingDestroy.ToArray()) Object.DestroyImmediate(o);
            pendingDestroy.Clear();
            Time.Advance(FrameTime);
            if (RealTimePacing > 0f) System.Threading.Thread.Sleep((int)(FrameTime * RealTimePacing * 1000));
        }

        /// <summary>Calls a message (OnApplicationPause, OnApplicationFocus, OnApplicationQuit...) on every live script.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (var b in Behaviours()) if (b.awoken) Send(b, message, args);
        }

        /// <summary>Destroys every object and clears all engine state, as a new start of the player.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) if (g.transform.parent == null) g.DestroyTree();
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            while (mainThread.TryDequeue(out _)) { }
            QuitRequested = false;
            MainThreadId = Environment.CurrentManagedThreadId;
            Time.Reset();
            SceneManagement.SceneManager.Reset();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().Where(b => !b.destroyed);
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name), out var m)) return m;
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                return methods[(type, name)] = m;
            }
        }

        /// <summary>Calls a message method by name if the script has one, as Unity does; exceptions are logged.</summary>
        internal static void Send(MonoBehaviour target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return;
            var ps = m.GetParameters();
            var call = ps.Length == 0 ? null : new[] { args != null && args.Length > 0 ? args[0] : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                var r = m.Invoke(target, call);
                if (r is IEnumerator e && (name == "Start") && target.gameObject.activeInHierarchy) StartCoroutine(target, e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, rate = rate });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Step();
            if (c.done) coroutines.Remove(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (var c in coroutines.Where(x => match(x)).ToArray()) { c.done = true; coroutines.Remove(c); }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.startFrame == Time.frameCount && !endOfFrame) continue;
                if (c.owner != null && c.owner.destroyed) { c.done = true; }
                else if (c.Ready(endOfFrame)) c.Step();
                if (c.done) coroutines.Remove(c);
            }
        }

        internal class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public Action action;
            public float time, rate;
        }
    }

    public partial class YieldInstruction { }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
    public sealed partial class WaitForFixedUpdate : YieldInstruction { }

    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        /// <summary>
        /// Unlike Unity, where a handler added after the operation has finished is called at once,
        /// a handler added after Complete here is never called.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; progress = 1f; completed?.Invoke(this); }
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string method;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int startFrame;
        object waitFor;
        float waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            method = routine.GetType().Name.Split('>')[0].TrimStart('<');
            stack.Push(routine);
        }

        internal bool Runs(IEnumerator routine) { return stack.Contains(routine); }

        internal bool Ready(bool endOfFrame)
        {
            switch (waitFor)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= waitUntil - 1e-5f;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction y: return !y.keepWaiting;
                // WaitForFixedUpdate lands here as well, so it resumes like yield return null in
                // the next frame's coroutine pass. Unity would resume it after the physics step
                // instead, and Frame never sends FixedUpdate at all.
                default: return !endOfFrame;
            }
        }

        internal void Step()
        {
            startFrame = Time.frameCount;
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                var cur = top.Current;
                if (cur is IEnumerator e2 && !(cur is CustomYieldInstruction)) { stack.Push(e2); continue; }
                waitFor = cur;
                if (cur is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                return;
            }
            done = true;
        }
    }

    public static partial class Time
    {
        static float timeField, unscaledField;
        public static float timeScale = 1f;
        public static float time { get { return timeField; } }
        /// <summary>
        /// Unity measures deltaTime from the real length of the last frame. This stub returns the
        /// fixed FrameTime times timeScale on every call. With the default 1/30 s and a timeScale
        /// of 0.5, it always gives about 0.0167.
        /// </summary>
        public static float deltaTime { get { return Player.FrameTime * timeScale; } }
        /// <summary>
        /// Unity takes this from the real clock. This stub only adds FrameTime once per Frame call,
        /// so it stays still between frames and ignores how long each frame really took, even when
        /// RealTimePacing sleeps.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledField; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            timeField += dt * timeScale;
            unscaledField += dt;
            frameCount++;
        }

        internal static void Reset() { timeField = unscaledField = 0f; timeScale = 1f; }
    }
}
