// Stand-in for DOTween's sprite shortcut DOColor (DG.Tweening): tweens a sprite renderer's colour
// on the frames.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions43
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.Play(() => target.color, c => target.color = c, endValue, duration, Color.Lerp, target);
        }
    }
}
