// Stand-in for the Unity engine's Camera: an orthographic view along its forward axis that maps
// world points to the viewport and the screen; nothing is drawn.
namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = transform.InverseTransformPoint(position);
            return new Vector3(p.x / (2 * HalfWidth) + 0.5f, p.y / (2 * orthographicSize) + 0.5f, p.z);
        }

        /// <summary>z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float vx = position.x / Screen.width - 0.5f, vy = position.y / Screen.height - 0.5f;
            return transform.TransformPoint(new Vector3(vx * 2 * HalfWidth, vy * 2 * orthographicSize, position.z));
        }
    }
}
