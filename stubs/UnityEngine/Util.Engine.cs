// Stands in for the Unity engine members LuaFramework.Util uses: blank textures and device vibration.
namespace UnityEngine
{
    /// <summary>Blank placeholder: a size, no pixels.</summary>
    public partial class Texture2D
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>Vibrate() does nothing: there is no device.</summary>
    public static partial class Handheld
    {
        public static void Vibrate() { }
    }
}
