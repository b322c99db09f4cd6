using LuaInterface;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// Owns the Lua state: binds the C# classes, adds the sound and socket managers and sets the
    /// globals ResManager, SoundManager and SocketManager, finds scripts under Util.DataPath +
    /// "lua/" and then in the package, runs main.lua and calls its Main.
    /// </summary>
    public class LuaManager : Manager
    {
        private LuaState lua;

        public void InitStart()
        {
            lua = new LuaState();
            DelegateFactory.Init();
            LuaBinder.Bind(lua);
            // The manager components Lua reaches, as globals.
            LuaTable globals = lua.GetTable("_G");
            globals["ResManager"] = ResManager;
            globals["SoundManager"] = gameObject.AddComponent<SoundManager>();
            globals["SocketManager"] = gameObject.AddComponent<SocketManager>();
            lua.AddSearchPath(Util.DataPath + "lua");
            lua.AddSearchPath(Util.ReadonlyAssetsPath() + "lua");
            lua.DoFile("main.lua");
            CallFunction("Main");
        }

        /// <summary>
        /// Calls a global function, or one in a module table ("Module.Func"); null when Lua is not
        /// running or there is no such function.
        /// </summary>
        public object[] CallFunction(string funcName, params object[] args)
        {
            if (lua == null)
            {
                return null;
            }
            LuaFunction func = lua.GetFunction(funcName);
            if (func == null)
            {
                return null;
            }
            object[] result = func.Call(args);
            func.Dispose();
            return result;
        }

        void OnDestroy()
        {
            if (lua != null)
            {
                lua.Dispose();
                lua = null;
            }
        }
    }
}
