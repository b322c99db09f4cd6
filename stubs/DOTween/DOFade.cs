// Stand-in for DOTween's UI shortcut DOFade (DG.Tweening): tweens a graphic's alpha on the frames.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions46
    {
        public static Tweener DOFade(this UnityEngine.UI.Graphic target, float endValue, float duration)
        {
            return DOTween.Play(() => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration, Mathf.LerpUnclamped, target);
        }
    }
}
