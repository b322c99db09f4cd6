// Stand-in for the Unity engine's CanvasGroup (it keeps its alpha; nothing is drawn) and Color.blue.
namespace UnityEngine
{
    public partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public partial struct Color
    {
        public static Color blue { get { return new Color(0, 0, 1, 1); } }
    }
}
