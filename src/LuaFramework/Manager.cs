using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// Base of the framework's manager components; ResManager is the ResourceManager GameManager made.
    /// </summary>
    public class Manager : MonoBehaviour
    {
        public ResourceManager ResManager { get { return FindObjectOfType<ResourceManager>(); } }
    }
}
