// Stand-in for the Unity engine's StateMachineBehaviour: the Animator stand-in calls it when its
// state is entered or left.
namespace UnityEngine
{
    public abstract partial class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
