// Stand-in for DOTween's generic DOTween.To (DG.Tweening): tweens any float through a getter and a
// setter on the frames.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public static partial class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Play(() => getter(), v => setter(v), endValue, duration, Mathf.LerpUnclamped);
        }
    }
}
