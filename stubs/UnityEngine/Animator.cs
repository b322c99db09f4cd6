// Stand-in for the Unity engine's Animator: a behaviour that can be switched on and off; nothing
// is animated.
namespace UnityEngine
{
    public partial class Animator : Behaviour { }
}
