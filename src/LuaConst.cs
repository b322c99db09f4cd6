/// <summary>
/// Static path settings and debug switches for the Lua runtime.
/// </summary>
public static class LuaConst {
    public static string luaDir = UnityEngine.Application.dataPath + "/MyPlugins/LuaFramework/Lua";
    public static string toluaDir = UnityEngine.Application.dataPath + "/MyPlugins/LuaFramework/ToLua/Lua";     //初始目录
    public static string osDir = "Android";
    /// <summary>
    /// Static initializers run in textual order, so osDir is set before this and zbsDir reads the
    /// finished value.
    /// </summary>
    public static string luaResDir = string.Format("{0}/{1}/Lua", UnityEngine.Application.persistentDataPath, osDir);
    public static string zbsDir = luaResDir + "/mobdebug/";

    public static bool openLuaSocket = true;           //Lua Socket调试
    public static bool openLuaDebugger = false;         //Lua 标准的调试方式
}
