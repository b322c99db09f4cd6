// Stands in for the Unity engine members LuaFramework.Util uses: blank textures and sprites, ScrollRect's value event, and device vibration.
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>Blank placeholder: a size, no pixels.</summary>
    public partial class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }
    }

    public partial class Sprite
    {
        public Texture2D texture { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    /// <summary>Vibrate() only counts the calls.</summary>
    public static partial class Handheld
    {
        public static int Vibrations;

        public static void Vibrate() { Vibrations++; }
    }
}

namespace UnityEngine.UI
{
    public partial class ScrollRect : MonoBehaviour
    {
        public partial class ScrollRectEvent : UnityEvent<Vector2> { }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
    }
}
