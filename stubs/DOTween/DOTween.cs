// Stand-in for DOTween (DG.Tweening): tweens that interpolate on the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InOutSine }
    /// <summary>
    /// Incremental runs here exactly like Restart; in DOTween each Incremental loop continues from
    /// where the previous one ended.
    /// </summary>
    public enum LoopType { Restart, Yoyo, Incremental }

    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public abstract partial class Tween
    {
        internal float duration, delay, elapsed;
        internal Ease ease;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal bool killed, speedBased;
        public object target;
        public TweenCallback onUpdate, onComplete;

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) { Apply(1f); onComplete?.Invoke(); }
            killed = true;
        }

        internal abstract void Apply(float t);
        internal virtual void Begin() { }

        /// <summary>Advances by dt seconds; returns false once finished or killed.</summary>
        internal bool Advance(float dt)
        {
            if (killed) return false;
            if (elapsed == 0f && delay <= 0f) Begin();
            if (delay > 0f) { delay -= dt; if (delay > 0f) return true; dt = -delay; delay = 0f; Begin(); }
            elapsed += dt;
            bool last = loops >= 0 && loopsDone >= loops - 1;
            float t = duration <= 0f ? 1f : Math.Min(elapsed / duration, 1f);
            bool back = loopType == LoopType.Yoyo && loopsDone % 2 == 1;
            Apply(Eval(back ? 1f - t : t));
            onUpdate?.Invoke();
            if (t < 1f) return true;
            if (!last) { loopsDone++; elapsed = 0f; return true; }
            killed = true;
            onComplete?.Invoke();
            return false;
        }

        float Eval(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public partial class Tweener : Tween
    {
        internal Action<float> apply;
        internal Action begin;
        internal override void Apply(float t) { apply(t); }
        internal override void Begin() { begin?.Invoke(); begin = null; }
    }

    public static partial class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                // As in safe mode: a tween whose target was destroyed is killed.
                if (t.target is UnityEngine.Object o && o == null) t.Kill();
                if (!t.Advance(Time.deltaTime)) tweens.Remove(t);
            }
        }

        /// <summary>Starts a tween from the value read at its start to end, written through set.</summary>
        internal static Tweener Play<T>(Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp, object target = null)
        {
            var tw = new Tweener { duration = duration, target = target };
            T from = default(T);
            tw.begin = () => from = get();
            tw.apply = t => set(lerp(from, end, t));
            Player.AddHook(Update);
            tweens.Add(tw);
            return tw;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (Equals(t.target, targetOrId)) { t.Kill(complete); tweens.Remove(t); n++; }
            return n;
        }
    }

    public static partial class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static partial class ShortcutExtensions
    {
        public static Tweener DOValue(this UnityEngine.UI.Slider target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Play(() => target.value, v => target.value = snapping ? Mathf.Round(v) : v, endValue, duration, Mathf.LerpUnclamped, target);
        }
    }
}
