// Stand-in for the Unity engine's Renderer: keeps its sorting order; nothing is drawn.
namespace UnityEngine
{
    public partial class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }
}
