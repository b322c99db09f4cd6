// Stand-in for the Unity engine's ContextMenu attribute: an editor menu entry, unused here.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed partial class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}
