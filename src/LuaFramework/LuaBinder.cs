using LuaInterface;

namespace LuaFramework
{
    /// <summary>
    /// Registers the wrapped C# classes with Lua, each in the module its wrap's name gives.
    /// </summary>
    public static class LuaBinder
    {
        public static void Bind(LuaState L)
        {
            L.BeginModule(null);
            L.EndModule();
        }
    }
}
