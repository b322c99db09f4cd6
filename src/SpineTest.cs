/*
 * Forwards Play and Stop to the assigned spine, which must be set first.
 */
using UnityEngine;

public class SpineTest : MonoBehaviour {

    public SpineControl spine;

    public  void Play()
    {
        spine.Play(true);
    }

    public void Stop()
    {
        spine.Stop();
    }
}
