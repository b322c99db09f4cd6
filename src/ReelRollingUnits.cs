/*
 * Wraps the Animator of one reel strip. Each Play method starts a named clip on layer 0 at a given
 * normalized time and records the phase in currentAnimation. Stop freezes the strip by disabling
 * the animator, and OnAnimationComplete forwards to OnAnimationCompleteHandler when a handler is
 * set.
 */
using UnityEngine;
using System.Collections;
using Framework.Utilities;
using System;

[RequireComponent(typeof(Animator))]
public class ReelRollingUnits : MonoBehaviour {
    private Animator animator;
    public ReelRollingAnimation currentAnimation;
    public System.Action OnAnimationCompleteHandler;
    void Awake() {
        this.animator = GetComponent<Animator>();
    }

    public void PlayIdleAnim() {
        // The animator is re-enabled here because Stop may have disabled it.
        this.animator.enabled = true;
        // Normalized time 0 restarts the clip from its beginning even if it is already playing.
        this.animator.Play("Static", 0, 0);
        this.currentAnimation = ReelRollingAnimation.Idle;
    }

    /// <summary>
    /// fixTime is a normalized clip time, where 0 is the start and 1 is the end.
    /// </summary>
    public void PlayStartRollingAnim(float fixTime) {
        this.animator.enabled = true;
        this.animator.Play("ani_spin_jubao_move01", 0, fixTime);
        this.currentAnimation = ReelRollingAnimation.StartRolling;
    }

    public void PlayRollingAnim(float fixTime) {
        this.animator.enabled = true;
        this.animator.Play("ani_spin_jubao_move02", 0, fixTime);
        this.currentAnimation = ReelRollingAnimation.Rolling;
    }

    public void PlayRollStopingAnim() {
        this.animator.Play("ani_spin_jubao_move03", 0, 0);
        this.currentAnimation = ReelRollingAnimation.RollingBack;
    }

    public void PlayRollBackAnim() {
        this.animator.Play("ani_spin_jubao_re", 0, 0);
        this.currentAnimation = ReelRollingAnimation.RollingBack;
    }

    public void OnAnimationComplete() {
        if(null != this.OnAnimationCompleteHandler) {
            OnAnimationCompleteHandler();
        }
    }

    /// <summary>
    /// Yielding null resumes on the next frame, so the handler fires one frame after the coroutine
    /// starts.
    /// </summary>
    IEnumerator TriggerEventAfterOneFrame() {
        yield return null;
        this.OnAnimationCompleteHandler();
    }

    public void Stop() {
        // With the animator disabled, the strip holds its current pose until a Play method enables
        // it again.
        animator.enabled = false;
    }
}
