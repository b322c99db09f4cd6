/*
 * Exposes UIPositionTempFixer to Lua through ToLua with a single ApplyOffset method, plus
 * Unity-aware equality and tostring. Register must run before Lua code uses the class.
 */
using System;
using LuaInterface;

public class UIPositionTempFixerWrap
{	
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIPositionTempFixer), typeof(UnityEngine.MonoBehaviour),null);
		L.RegFunction("ApplyOffset", ApplyOffset);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ApplyOffset(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UIPositionTempFixer obj = (UIPositionTempFixer)ToLua.CheckObject<UIPositionTempFixer>(L, 1);
			// ToVector2 converts the Lua value at argument 2 into a Vector2, which is then passed
			// to ApplyOffset.
			UnityEngine.Vector2 arg0 = ToLua.ToVector2(L, 2);
			obj.ApplyOffset(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			// Requires exactly two operands and compares them with UnityEngine.Object's ==, so a
			// destroyed component equals nil.
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			bool o = obj == obj2;
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
