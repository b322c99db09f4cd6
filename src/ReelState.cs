/*
 * Defines the reel states driven by MachineReel. Each state counts its Update calls as frames and
 * sets forceToNextState once its frame budget is spent, and the reel then replaces it with the
 * next state. Entering a state swaps, repositions or animates the head and trail strips. The
 * rolling state scales its length by rollingStopLoop and swaps the strips every half animation
 * cycle, so the two strips take turns scrolling through.
 */
using UnityEngine;

public abstract class ReelState {
    public ReelStateEnum stateID;
    public bool forceToNextState;

    public ReelState() {
        // The base constructor sets None, and every subclass constructor then overwrites it with
        // its own ID.
        this.stateID = ReelStateEnum.None;
    }

    public abstract void OnEnter(MachineReel r);
    public abstract void OnExit(MachineReel r);
    public abstract void Update();
}

public class ReelIdleState : ReelState {
    public ReelIdleState() {
        this.stateID = ReelStateEnum.Idle;
    }

    public override void Update() { }

    /// <summary>
    /// Stops both strips, centres the head, parks the trail one reel height above it and shows the
    /// head's static clip.
    /// </summary>
    public override void OnEnter(MachineReel r) {
        r.headUnits.Stop();
        r.trailUnits.Stop();

        r.SetToCenterPosition(r.headUnits);
        r.SetToTopPosition(r.trailUnits);

        r.headUnits.PlayIdleAnim();
    }
    public override void OnExit(MachineReel r) { }
}

public class ReelStartRollingState : ReelState {
    private float frame;
    private MachineReel reel;
    private int totalframe = 13;
    
    public ReelStartRollingState() {
        this.stateID = ReelStateEnum.StartRolling;

    }

    public override void Update() {
        // The check comes before the increment, so with totalframe 13 the flag is first set on the
        // 14th Update, when frame is 13.
        if(frame >= totalframe) {
            forceToNextState = true;
        }
        frame ++;
    }

    public override void OnEnter(MachineReel r) {
        Debug.LogError("ReelStartRollingState OnEnter");

        r.headUnits.name = "head";
        r.trailUnits.name = "trail";

        // 1 / totalframe is integer division and yields 0, so both clips below start at normalized
        // time 0.
        int frameCount = 1/*秒*/ / totalframe;
        r.headUnits.PlayStartRollingAnim(frameCount * 0);
        // The head plays the start clip while the trail is already on the rolling clip.
        r.trailUnits.PlayRollingAnim(frameCount * 0);
        this.frame = 0;

        this.reel = r;

    }

    public override void OnExit(MachineReel r) {

    }
}

public class ReelRollingState : ReelState {
    int halfAnimationFrame;
    int totalFrame;
    int frame;
    MachineReel reel;

    int animationFrame = 26;

    public ReelRollingState() {
        this.stateID = ReelStateEnum.Rolling;
        // Both totals set here are placeholders: OnEnter recomputes totalFrame, and
        // halfAnimationFrame is 26 >> 1, which is 13.
        this.totalFrame = animationFrame * 2;
        this.halfAnimationFrame = animationFrame >> 1;
        this.frame = 0;
    }

    public override void Update() {
        if (this.frame >= totalFrame) {
            forceToNextState = true;
        }
        else {
            // Frame 0 is skipped because OnEnter has already swapped. With rollingStopLoop 10,
            // totalFrame is 260 and swaps happen at frames 13, 26 and so on up to 247. That gives
            // 19 swaps plus the one from OnEnter, or 20 in total, two per loop.
            if (frame > 0 && frame % halfAnimationFrame == 0) {
                PlayLoopAnimation();
            }
        }
        this.frame++;
    }

    public override void OnEnter(MachineReel r) {
        Debug.LogError("ReelRollingState OnEnter");
        this.frame = 0;
        this.reel = r;
        // The length of the rolling phase is one 26-frame cycle per stop loop.
        this.totalFrame = r.rollingStopLoop * animationFrame;
        PlayLoopAnimation();
    }

    public override void OnExit(MachineReel r) {
    }

    private void PlayLoopAnimation() {
        // The strip that just scrolled through becomes the trail and restarts the rolling clip one
        // frame in.
        reel.SwapUnits();
        reel.headUnits.name = "head";
        reel.trailUnits.name = "trail";
        // 1f/26 is about 0.038 of the clip.
        reel.trailUnits.PlayRollingAnim(1f/animationFrame);
    }
}

public class ReelRollingStoppingState : ReelState {
    private float frame;
    private MachineReel reel;
    private int totalframe = 13;
    
    public ReelRollingStoppingState() {
        this.stateID = ReelStateEnum.RollingStopping;

    }

    public override void Update() {
        if(frame >= totalframe) {
            forceToNextState = true;
        }
        frame ++;
    }

    public override void OnEnter(MachineReel r) {
        Debug.LogError("ReelRollingStoppingState OnEnter");
        // The strips swap once more before stopping, and the new trail plays the stopping clip for
        // 13 frames, so the flag is set on the 14th Update.
        r.SwapUnits();
        r.trailUnits.PlayRollStopingAnim();
        this.frame = 0;

        this.reel = r;

    }

    public override void OnExit(MachineReel r) {

    }
}

public class ReelRollingBackState : ReelState {
    private float frame;
    private MachineReel reel;
    private int totalframe = 10;
    
    public ReelRollingBackState() {
        this.stateID = ReelStateEnum.RollingBack;

    }

    public override void Update() {
        if(frame >= totalframe) {
            forceToNextState = true;
        }
        frame ++;
    }

    public override void OnEnter(MachineReel r) {
        // Swaps again. The new trail is reset to its static clip and parked on top, while the head
        // plays the roll-back clip for 10 frames, so the flag is set on the 11th Update.
        r.SwapUnits();
        r.trailUnits.PlayIdleAnim();
        r.SetToTopPosition(r.trailUnits);
        r.headUnits.PlayRollBackAnim();
        this.frame = 0;

        this.reel = r;
    }

    public override void OnExit(MachineReel r) {

    }
}
