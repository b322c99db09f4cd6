// Stand-in for the Unity engine's SpriteRenderer and CanvasGroup: they keep their color and alpha;
// nothing is drawn.
namespace UnityEngine
{
    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public partial struct Color
    {
        public static Color blue { get { return new Color(0, 0, 1, 1); } }
    }
}
