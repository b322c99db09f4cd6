// Stand-in for DOTween (DG.Tweening): the whole-number To tween, the transform and canvas-group
// shortcuts, paths, speed-based tweens and the option types; tweens interpolate on the frames.
using System;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public static partial class DOTween
    {
        /// <summary>Whole numbers: each step is rounded.</summary>
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Play(() => getter(), x => setter(x), endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t));
        }
    }

    public static partial class TweenSettingsExtensions
    {
        /// <summary>The duration becomes a speed (units per second) for moves.</summary>
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { t.speedBased = isSpeedBased; return t; }
    }

    public static partial class ShortcutExtensions
    {
        /// <summary>
        /// Both move shortcuts ignore snapping; in DOTween, true rounds each coordinate to a whole
        /// number.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Move(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Move(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        static Tweener Move(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            var tw = DOTween.Play(get, set, end, duration, Vector3.LerpUnclamped, target);
            var begin = tw.begin;
            // Only the move shortcuts read speedBased, and every other tween here keeps its
            // duration in seconds; DOTween honours SetSpeedBased on other tweens too.
            tw.begin = () => { begin(); if (tw.speedBased) tw.duration = Vector3.Distance(get(), end) / duration; };
            return tw;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Play(() => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped, target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration) { return target.DOScale(Vector3.one * endValue, duration); }

        /// <summary>Euler angles interpolate as given, full turns included (as FastBeyond360 does).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Play(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, Vector3.LerpUnclamped, target);
        }

        /// <summary>
        /// mode is ignored here as in DORotate; with DOTween's default Fast, the rotation takes the
        /// shortest way and never goes beyond 360 degrees.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Play(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, Vector3.LerpUnclamped, target);
        }

        /// <summary>Moves from the current position through the waypoints, evenly per segment.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathMode, resolution and gizmoColor go unused here; DOTween uses resolution to
            // sample curved paths and gizmoColor to draw the path gizmo.
            Vector3[] p = null;
            var tw = DOTween.Play(() => 0f, t => target.position = PathPoint(p, pathType, t), 1f, duration, Mathf.LerpUnclamped, target);
            var begin = tw.begin;
            tw.begin = () => { p = new[] { target.position }.Concat(path).ToArray(); begin(); };
            return tw;
        }

        static Vector3 PathPoint(Vector3[] p, PathType type, float t)
        {
            int n = p.Length - 1;
            if (n < 1) return p[0];
            float s = Mathf.Clamp01(t) * n;
            int i = Math.Min((int)s, n - 1);
            float u = s - i;
            if (type == PathType.Linear) return Vector3.LerpUnclamped(p[i], p[i + 1], u);
            Vector3 a = p[Math.Max(i - 1, 0)], b = p[i], c = p[i + 1], d = p[Math.Min(i + 2, n)];
            return 0.5f * (2f * b + (c - a) * u + (2f * a - 5f * b + 4f * c - d) * (u * u) + (3f * b - a - 3f * c + d) * (u * u * u));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Play(() => target.alpha, a => target.alpha = a, endValue, duration, Mathf.LerpUnclamped, target);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public partial struct ColorOptions
    {
        public bool alphaOnly;
        public void Reset() { alphaOnly = false; }
    }

    public partial struct NoOptions
    {
        public void Reset() { }
    }
}
