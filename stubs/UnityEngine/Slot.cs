// Stand-in for the Unity engine: members of shared types that the slot machine and animation
// scripts call (GameObject.FindGameObjectWithTag, Color.grey).
namespace UnityEngine
{
    public sealed partial class GameObject
    {
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
    }

    public partial struct Color
    {
        public static Color grey { get { return gray; } }
    }
}
