// Stand-in for the Unity engine's AnimationClip: a blank clip with a name, a length and its
// animation events.
namespace UnityEngine
{
    public partial class AnimationClip : Object
    {
        public float length { get; set; }
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }

    public partial class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }
}
