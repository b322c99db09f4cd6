// Stands in for the Unity engine's delegate types (and their owner types) that the project's DelegateFactory names; none is called.

namespace UnityEngine
{
    public partial class RectOffset { }

    public partial class Camera : Behaviour
    {
        public delegate void CameraCallback(Camera cam);
    }

    public partial class Canvas
    {
        public delegate void WillRenderCanvases();
    }

    public partial class RectTransform
    {
        public delegate void ReapplyDrivenProperties(RectTransform driven);
    }

    public partial class AudioClip : Object
    {
        public delegate void PCMReaderCallback(float[] data);
        public delegate void PCMSetPositionCallback(int position);
    }
}

namespace UnityEngine.UI
{
    public partial class InputField : Selectable
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
    }
}

namespace UnityEngine.U2D
{
    public partial class SpriteAtlas : Object { }

    public static partial class SpriteAtlasManager
    {
        public delegate void RequestAtlasCallback(string tag, System.Action<SpriteAtlas> action);
    }
}
