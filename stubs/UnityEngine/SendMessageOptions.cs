// Stand-in for the Unity engine's SendMessageOptions and the Component.SendMessage forms that take it.
namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public partial class Component
    {
        public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value); }
    }
}
