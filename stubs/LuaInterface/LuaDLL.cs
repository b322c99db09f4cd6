// Stands in for ToLua's LuaDLL (the Lua C API as the wraps call it), on KeraLua.
using System;
using KeraLua;

namespace LuaInterface
{
    /// <summary>A C# function callable from Lua: reads its arguments from L, pushes results, returns their count.</summary>
    public delegate int LuaCSFunction(IntPtr L);

    [AttributeUsage(AttributeTargets.Method)]
    public sealed partial class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }

    public static partial class LuaDLL
    {
        public static int lua_gettop(IntPtr L) { return ToLua.Lua(L).GetTop(); }

        public static void lua_pushboolean(IntPtr L, bool b) { ToLua.Lua(L).PushBoolean(b); }

        public static void lua_pushinteger(IntPtr L, long n) { ToLua.Lua(L).PushInteger(n); }

        public static void lua_pushnumber(IntPtr L, double n) { ToLua.Lua(L).PushNumber(n); }

        /// <summary>A null string pushes nil.</summary>
        public static void lua_pushstring(IntPtr L, string s) { ToLua.Push(L, s); }

        public static double lua_tonumber(IntPtr L, int pos) { return ToLua.Lua(L).ToNumber(pos); }

        public static double luaL_checknumber(IntPtr L, int pos)
        {
            var n = ToLua.Lua(L).ToNumberX(pos);
            if (n == null)
                throw ToLua.ArgError(L, pos, "number");
            return n.Value;
        }

        public static bool luaL_checkboolean(IntPtr L, int pos)
        {
            var l = ToLua.Lua(L);
            if (l.Type(pos) != LuaType.Boolean)
                throw ToLua.ArgError(L, pos, "boolean");
            return l.ToBoolean(pos);
        }

        /// <summary>Lua 5.4 integers are 64-bit, so int64 values are plain Lua integers.</summary>
        public static void tolua_pushint64(IntPtr L, long n) { ToLua.Lua(L).PushInteger(n); }

        public static long tolua_checkint64(IntPtr L, int pos)
        {
            var n = ToLua.Lua(L).ToIntegerX(pos);
            if (n == null)
                throw ToLua.ArgError(L, pos, "int64");
            return n.Value;
        }

        /// <summary>
        /// Reports a Lua error: pushes the sentinel and the message and returns 2, to be returned by
        /// the C# function; its Lua closure then raises error(message, 2). It never calls lua_error.
        /// </summary>
        public static int luaL_throw(IntPtr L, string message)
        {
            var l = ToLua.Lua(L);
            l.PushLightUserData(LuaState.Sentinel);
            l.PushString(message ?? "error");
            return 2;
        }

        /// <summary>As luaL_throw with the exception's message, or msg when the object o is null (a nil receiver).</summary>
        public static int toluaL_exception(IntPtr L, Exception e, object o = null, string msg = null)
        {
            if (o == null && !string.IsNullOrEmpty(msg))
                return luaL_throw(L, msg);
            return luaL_throw(L, e is LuaException ? e.Message : e.GetType().Name + ": " + e.Message);
        }
    }
}
