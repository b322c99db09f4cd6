/*
 * Runs the reels as one machine. Roll moves it from Idle to Rolling, which gives each reel a
 * staggered stop-loop count and spins it. Update returns the machine to Idle once every reel's
 * state reports Idle.
 */
using UnityEngine;
using Framework.Utilities;
using UnityEngine.UI;
using MyGame.Configs;
using MyGame.Logic.Signals.CString;

public class MachineLit : MonoBehaviour {
    public MachineReel[] reels;
    MachineState currentState;
    public int rollintCnt = 10;
    public void Roll() {
        // A Roll call made while the machine is rolling is ignored.
        if (currentState == MachineState.Idle) {
            ChangeState(MachineState.Rolling);
        }
    }

    public void Update() {
        if (currentState == MachineState.Rolling) {
            bool allIdle = true;
            foreach (var r in reels) {
                if (r.currentState.stateID != ReelStateEnum.Idle) {
                    allIdle = false;
                    break;
                }
            }
            if (allIdle) {
                ChangeState(MachineState.Idle);
            }
        }
    }

    void ChangeState(MachineState state) {
        switch (state) {
            case MachineState.Idle:
                break; 
            case MachineState.Rolling:
                // Each reel gets two more loops than the one before it, so with rollintCnt 10 and
                // three reels the counts are 10, 12 and 14, and the reels stop in array order.
                int extraLoops = 0;
                foreach (var r in reels) {
                    r.rollingStopLoop = rollintCnt + extraLoops;
                    extraLoops += 2;
                    r.Spin();
                }
                break;
            default:
                break;
        }
        currentState = state;
    }
}
