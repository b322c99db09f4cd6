// Stand-in for the Unity engine's immediate-mode GUI: nothing is drawn; the labels and buttons of
// the last OnGUI pass are kept in GUI.Shown, and a button named in GUI.Click reports one press.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class GUIStyle { public int fontSize { get; set; } }
    public partial class GUISkin { public GUIStyle label { get; } = new GUIStyle(); public GUIStyle button { get; } = new GUIStyle(); }
    public sealed partial class GUILayoutOption { }

    public static partial class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();
        public static Color color { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        /// <summary>The texts drawn in this frame's OnGUI pass.</summary>
        public static readonly List<string> Shown = new List<string>();
        static readonly List<string> clicks = new List<string>();

        /// <summary>Presses the button with that text in the next OnGUI pass.</summary>
        public static void Click(string text) { clicks.Add(text); }

        internal static void Show(string text) { Shown.Add(text); }
        internal static bool Pressed(string text) { Show(text); return clicks.Remove(text); }
        public static void Box(Rect position, string text) { Show(text); }
        public static void Label(Rect position, string text) { Show(text); }
        public static bool Button(Rect position, string text) { return Pressed(text); }
    }

    public static partial class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Show(text); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }

        public partial class VerticalScope : IDisposable
        {
            public VerticalScope(params GUILayoutOption[] options) { }
            public void Dispose() { }
        }

        public partial class HorizontalScope : IDisposable
        {
            public HorizontalScope(params GUILayoutOption[] options) { }
            public void Dispose() { }
        }
    }
}
