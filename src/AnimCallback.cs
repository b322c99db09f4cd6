using UnityEngine;

/// <summary>
/// 动画播放回调脚本，用来在播放动画〇中触发锁操作的
/// </summary>
public class AnimCallback : StateMachineBehaviour
{
    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Entering the state turns on the touch_event_shield child of the object tagged GuiCamera,
        // so touches are blocked while this state plays.
        GameObject guiCameraObj = GameObject.FindGameObjectWithTag("GuiCamera");
        if (guiCameraObj != null)
        {
            Transform touch_event_shield = guiCameraObj.transform.Find("touch_event_shield");
            // If the tag or the child is missing, nothing happens and touches stay open.
            if (touch_event_shield != null)
                touch_event_shield.gameObject.SetActive(true);
        }
    }

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Exiting the state turns the same shield off again, so every enter must be paired with an
        // exit.
        GameObject guiCameraObj = GameObject.FindGameObjectWithTag("GuiCamera");
        if (guiCameraObj != null)
        {
            Transform touch_event_shield = guiCameraObj.transform.Find("touch_event_shield");
            if (touch_event_shield != null)
                touch_event_shield.gameObject.SetActive(false);
        }
    }
}
