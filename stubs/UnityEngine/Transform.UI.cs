// Stand-in for the Unity engine: members of the object tree that the UI scripts use (rect sizes and
// corners, screen to local points, recursive activation, components by type, GUI text colour).
using System;
using System.Linq;

namespace UnityEngine
{
    public partial class RectTransform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var s = sizeDelta;
            s[(int)axis] = size;
            sizeDelta = s;
        }

        /// <summary>Bottom left, top left, top right, bottom right, in world space.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }
    }

    public static partial class RectTransformUtility
    {
        /// <summary>Without a camera (an overlay canvas) screen points are world points.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var world = cam == null ? new Vector3(screenPoint.x, screenPoint.y, rect.position.z)
                : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - cam.transform.position.z));
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }

    public sealed partial class GameObject
    {
        public void SetActiveRecursively(bool state)
        {
            foreach (var t in transform.children.ToArray()) t.gameObject.SetActiveRecursively(state);
            SetActive(state);
        }
    }

    public partial class Component
    {
        public Component[] GetComponentsInChildren(Type t, bool includeInactive)
        {
            return gameObject.GetComponentsInChildren<Component>(includeInactive).Where(t.IsInstanceOfType).ToArray();
        }
    }

    public partial class GUIStyleState { public Color textColor { get; set; } }
    public partial class GUIStyle { public GUIStyleState normal { get; } = new GUIStyleState(); }
}
