using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// Base of the framework's manager components.
    /// </summary>
    public class Manager : MonoBehaviour
    {
    }
}
