/*
 * Exposes the Unity component TransformController to Lua through ToLua. It offers four sizing
 * methods (SetHeight, SetWidth, SmoothHeightTo, SmoothWidthTo), Unity-aware equality and tostring,
 * and a read-write state property holding a TRANSFORM_STATE enum. The method callbacks check the
 * exact argument count and the component type before calling into C#. The property callbacks
 * instead read the target loosely and rely on the catch block to report a nil target.
 */
using System;
using LuaInterface;

public class TransformControllerWrap
{	
	/// <summary>
	/// Method names registered here are the names Lua scripts call with colon syntax, for example
	/// ctrl:SetHeight(100).
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(TransformController), typeof(UnityEngine.MonoBehaviour),null);
		L.RegFunction("SetHeight", SetHeight);
		L.RegFunction("SetWidth", SetWidth);
		L.RegFunction("SmoothHeightTo", SmoothHeightTo);
		L.RegFunction("SmoothWidthTo", SmoothWidthTo);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("state", get_state, set_state);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetHeight(IntPtr L)
	{
		try
		{
			// Two arguments are required, the component and the height. With colon syntax the
			// component counts as argument 1, so obj:SetHeight(10) passes the check and
			// obj.SetHeight(10) fails it.
			ToLua.CheckArgsCount(L, 2);
			TransformController obj = (TransformController)ToLua.CheckObject<TransformController>(L, 1);
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.SetHeight(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetWidth(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			TransformController obj = (TransformController)ToLua.CheckObject<TransformController>(L, 1);
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.SetWidth(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SmoothHeightTo(IntPtr L)
	{
		try
		{
			// The smooth variants take three arguments: the component followed by two numbers, in
			// the order SmoothHeightTo receives them.
			ToLua.CheckArgsCount(L, 3);
			TransformController obj = (TransformController)ToLua.CheckObject<TransformController>(L, 1);
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			float arg1 = (float)LuaDLL.luaL_checknumber(L, 3);
			obj.SmoothHeightTo(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SmoothWidthTo(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			TransformController obj = (TransformController)ToLua.CheckObject<TransformController>(L, 1);
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			float arg1 = (float)LuaDLL.luaL_checknumber(L, 3);
			obj.SmoothWidthTo(arg0, arg1);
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
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// UnityEngine.Object equality, so a destroyed controller equals nil in Lua.
			bool o = obj == obj2;
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_state(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			TransformController obj = (TransformController)o;
			TransformController.TRANSFORM_STATE ret = obj.state;
			// ToLua.Push is given the enum value so Lua receives a TRANSFORM_STATE value.
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index state on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_state(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			TransformController obj = (TransformController)o;
			// The untyped CheckObject overload checks argument 2 against the enum type, so an
			// unsuitable value raises a Lua error before state changes.
			TransformController.TRANSFORM_STATE arg0 = (TransformController.TRANSFORM_STATE)ToLua.CheckObject(L, 2, typeof(TransformController.TRANSFORM_STATE));
			obj.state = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index state on a nil value");
		}
	}
}
