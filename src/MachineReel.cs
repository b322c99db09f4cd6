/*
 * Runs one reel as a state machine over two animated strips, headUnits and trailUnits. ChangeState
 * builds a new ReelState object for the requested ID, and Update ticks the current state every
 * frame. When a state sets forceToNextState, the reel advances from StartRolling to Rolling,
 * RollingStopping, RollingBack and then Idle. The states move and animate the strips through
 * SetToCenterPosition, SetToTopPosition and SwapUnits, and read reelHeight and rollingStopLoop.
 */
using UnityEngine;
using Framework.Utilities;
using UnityEngine.UI;

public class MachineReel : MonoBehaviour {

    public ReelRollingUnits headUnits;
    public ReelRollingUnits trailUnits;

    int rollingCnt;
    public ReelState currentState;
    public int reelHeight = 537;
    /// <summary>
    /// Number of rolling loops before stopping. MachineLit overwrites it on each reel just before
    /// calling Spin.
    /// </summary>
    public int rollingStopLoop = 4;

    void Start() {
        ChangeState(ReelStateEnum.Idle);
    }

    public void ChangeState(ReelStateEnum state) {
        ReelState newState = null;

        switch (state) {
            case ReelStateEnum.Idle:
                newState = new ReelIdleState();
                break;
            case ReelStateEnum.StartRolling:
                newState = new ReelStartRollingState();
                break;
            case ReelStateEnum.Rolling:
                newState = new ReelRollingState();
                break;
            case ReelStateEnum.RollingStopping:
                newState = new ReelRollingStoppingState();
                break;
            case ReelStateEnum.RollingBack:
                newState = new ReelRollingBackState();
                break;
            default:
                break;
        }

        // An ID with no matching case leaves newState null, so the call changes nothing.
        if (newState != null) {
            bool change = true;
            // On the first call there is no current state, so OnEnter runs without an OnExit.
            // Requesting the current ID again does nothing and keeps the existing state object.
            if (currentState != null) {
                if (currentState.stateID != newState.stateID) {
                    currentState.OnExit(this);
                }
                else {
                    change = false;
                }
            }
            // OnEnter runs before the assignment, so during OnEnter the reel's currentState is
            // still the previous state.
            if (change) {
                newState.OnEnter(this);
                currentState = newState;
            }
        }
    }

    public void SetToCenterPosition(ReelRollingUnits units) {
        var rect = units.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(0, 0);
    }

    public void SetToTopPosition(ReelRollingUnits units) {
        var rect = units.GetComponent<RectTransform>();
        // The top position is one reel height above center (537 by default), which places the
        // trail strip directly above the visible one.
        rect.anchoredPosition = new Vector2(0, reelHeight);
    }

    public void Spin() {
        // Spin only starts a reel from Idle, and calls made in any other state are ignored.
        if (currentState.stateID == ReelStateEnum.Idle) {
            Debug.LogError("Spin");
            ChangeState(ReelStateEnum.StartRolling);
        }
    }

    int tick;
    void Update() {
        if (currentState != null) {
            tick++;
            currentState.Update();
            // The flag is read right after the state's own Update, so the transition happens in
            // the same frame the state finishes. Each new state object starts with the flag false.
            if (currentState.forceToNextState) {
                ForceToNextState();
            }
            Debug.Log(tick);
        }
    }

    private void ForceToNextState() {
        // Idle has no successor here, so the reel stays idle until Spin is called.
        switch (currentState.stateID) {
            case ReelStateEnum.StartRolling:
                ChangeState(ReelStateEnum.Rolling);
                break;
            case ReelStateEnum.Rolling:
                ChangeState(ReelStateEnum.RollingStopping);
                break;
            case ReelStateEnum.RollingStopping:
                ChangeState(ReelStateEnum.RollingBack);
                break;
            case ReelStateEnum.RollingBack:
                ChangeState(ReelStateEnum.Idle);
                break;
            default:
                break;
        }
    }

    private bool IsKeepRolling() {
        return rollingCnt < rollingStopLoop;
    }

    public void SwapUnits() {
        // Swapping exchanges the two strips' roles, and the renaming that follows keeps each
        // GameObject's name matching its current role.
        var tmp = headUnits;
        headUnits = trailUnits;
        trailUnits = tmp;
        headUnits.name = "head";
        trailUnits.name = "trail";
        Debug.Log("Reel Head Trail Swap");
    }
}
