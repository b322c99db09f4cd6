// Stand-in for the Unity engine's Canvas: keeps its sorting values; nothing is drawn.
namespace UnityEngine
{
    public partial class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }
}
