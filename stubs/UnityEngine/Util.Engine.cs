// Stands in for the Unity engine member LuaFramework.Util uses for device vibration.
namespace UnityEngine
{
    /// <summary>Vibrate() does nothing: there is no device.</summary>
    public static partial class Handheld
    {
        public static void Vibrate() { }
    }
}
