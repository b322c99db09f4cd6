// Stand-in for the Unity engine's Input: no keyboard here; a test or the host presses a key with
// Input.PressKey, and it counts as pressed down during the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Space = 32, RightArrow = 275, LeftArrow = 276 }

    public static partial class Input
    {
        static readonly Dictionary<KeyCode, int> pressed = new Dictionary<KeyCode, int>();

        /// <summary>Presses the key down in the next frame.</summary>
        public static void PressKey(KeyCode key) { pressed[key] = Time.frameCount; }

        public static bool GetKeyDown(KeyCode key) { return pressed.TryGetValue(key, out var f) && f == Time.frameCount; }
        public static bool anyKeyDown { get { return pressed.ContainsValue(Time.frameCount); } }
    }
}
