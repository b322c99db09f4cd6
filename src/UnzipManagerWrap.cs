/*
 * Exposes UnzipManager to Lua through ToLua. Register declares the class with its Singleton base
 * and binds Unzip, equality and tostring. Each static callback reads its arguments from the Lua
 * stack, calls into C#, and returns how many values it pushed. Exceptions are passed to
 * toluaL_exception instead of escaping the native callback.
 */
using System;
public class UnzipManagerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// The RegFunction calls must come between BeginClass and EndClass.
		L.BeginClass(typeof(UnzipManager), typeof(MyGame.GameObjects.Components.Singleton<UnzipManager>), null);
		L.RegFunction("Unzip", Unzip);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Unzip(IntPtr L)
	{
		try
		{
			// Six stack slots are required: the instance, two strings and three callbacks, in the
			// order Unzip takes them. It returns 0 because nothing is pushed.
			LuaInterface.ToLua.CheckArgsCount(L, 6);
			UnzipManager obj = (UnzipManager)LuaInterface.ToLua.CheckObject<UnzipManager>(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
			System.String arg1 = LuaInterface.ToLua.CheckString(L, 3);
			System.Action arg2 = (System.Action)LuaInterface.ToLua.CheckDelegate<System.Action>(L, 4);
			System.Action<System.String> arg3 = (System.Action<System.String>)LuaInterface.ToLua.CheckDelegate<System.Action<System.String>>(L, 5);
			System.Action<System.Single> arg4 = (System.Action<System.Single>)LuaInterface.ToLua.CheckDelegate<System.Action<System.Single>>(L, 6);
			obj.Unzip(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		catch(Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// Both values are cast to UnityEngine.Object, so Unity's overloaded == decides the
			// result. One boolean is pushed, hence return 1.
			bool o = obj1 == obj2;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
