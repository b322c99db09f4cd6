using LuaInterface;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// Owns the Lua state: binds the C# classes, finds scripts under Util.DataPath + "lua/" and
    /// then in the package, runs main.lua and calls its Main.
    /// </summary>
    public class LuaManager : Manager
    {
        private LuaState lua;

        public void InitStart()
        {
            lua = new LuaState();
            DelegateFactory.Init();
            LuaBinder.Bind(lua);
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

        public void Close()
        {
            if (lua != null)
            {
                lua.Dispose();
                lua = null;
            }
        }

        void OnDestroy()
        {
            Close();
        }
    }
}
