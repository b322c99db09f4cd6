/*
 * After delay, snaps the sprite to colorBegin and uses DOTween to fade it to colorMid over
 * fadeInTime. It then holds for midTime and fades it to colorEnd over fadeOutTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FadeInFadeOut : MonoBehaviour
{
    public SpriteRenderer renderer;
    public Color colorBegin;
    public Color colorMid;
    public Color colorEnd;
    public float delay;
    public float fadeInTime;
    public float midTime;
    public float fadeOutTime;

    Tweener tweener;

    void Start()
    {
        StartCoroutine(DoFade());
    }

    public IEnumerator DoFade()
    {
        yield return new WaitForSeconds(delay);

        renderer.color = colorBegin;
        tweener = renderer.DOColor(colorMid, fadeInTime);

        yield return new WaitForSeconds(fadeInTime);
        yield return new WaitForSeconds(midTime);

        // The first tween should have finished by now. Killing it keeps two tweens from driving
        // the colour at once.
        tweener.Kill();
        tweener = renderer.DOColor(colorEnd, fadeOutTime);

        yield return new WaitForSeconds(fadeOutTime);
        tweener.Kill();
        tweener = null;

    }

    private void OnDestroy()
    {
        // Stopping the coroutine and killing the live tween keeps both from touching the destroyed
        // renderer.
        StopAllCoroutines();
        if (tweener != null)
            tweener.Kill();
    }

}
