// Stand-in for the Unity engine's RuntimeAnimatorController: the controller asset's clips and, for
// its state machine, the behaviours placed on each state (set by the host).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
        public Dictionary<string, StateMachineBehaviour[]> stateBehaviours = new Dictionary<string, StateMachineBehaviour[]>();

        internal StateMachineBehaviour[] BehavioursOf(string state)
        {
            return state != null && stateBehaviours.TryGetValue(state, out var b) ? b : new StateMachineBehaviour[0];
        }
    }
}
