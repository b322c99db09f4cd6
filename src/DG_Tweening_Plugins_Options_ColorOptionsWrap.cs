/*
 * Exposes the tween color-options type to Lua. Register builds a class table in which New
 * constructs a default instance, and Reset and the alphaOnly property forward to the C# value.
 * Each callback reads its arguments from the Lua stack and returns how many results it pushed.
 * Callbacks that change the instance write it back into argument slot 1.
 */
using System;
using LuaInterface;

public class DG_Tweening_Plugins_Options_ColorOptionsWrap
{
	public static void Register(LuaState L)
	{
		// BeginClass and EndClass must bracket every registration; the null second argument gives
		// the class no base type.
		L.BeginClass(typeof(DG.Tweening.Plugins.Options.ColorOptions), (Type)null);
		L.RegFunction("Reset", new LuaCSFunction(Reset));
		L.RegFunction("New", new LuaCSFunction(_CreateDG_Tweening_Plugins_Options_ColorOptions));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Registers alphaOnly as a property, so Lua reads and writes go through the getter and
		// setter below.
		L.RegVar("alphaOnly", new LuaCSFunction(get_alphaOnly), new LuaCSFunction(set_alphaOnly));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateDG_Tweening_Plugins_Options_ColorOptions(IntPtr L)
	{
		ToLua.PushValue(L, new DG.Tweening.Plugins.Options.ColorOptions());
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Reset(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DG.Tweening.Plugins.Options.ColorOptions colorOptions = (DG.Tweening.Plugins.Options.ColorOptions)ToLua.CheckObject(L, 1, typeof(DG.Tweening.Plugins.Options.ColorOptions));
			colorOptions.Reset();
			// Stores the reset value back into argument 1 so the Lua-held object sees the change.
			ToLua.SetBack(L, 1, colorOptions);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_alphaOnly(IntPtr L)
	{
		object result = null;
		try
		{
			result = ToLua.ToObject(L, 1);
			DG.Tweening.Plugins.Options.ColorOptions colorOptions = (DG.Tweening.Plugins.Options.ColorOptions)result;
			bool alphaOnly = colorOptions.alphaOnly;
			LuaDLL.lua_pushboolean(L, alphaOnly);
			return 1;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex, result, "attempt to index alphaOnly on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_alphaOnly(IntPtr L)
	{
		object result = null;
		try
		{
			result = ToLua.ToObject(L, 1);
			DG.Tweening.Plugins.Options.ColorOptions colorOptions = (DG.Tweening.Plugins.Options.ColorOptions)result;
			// Argument 2 must be a boolean; argument 1 is the instance being changed.
			bool alphaOnly = LuaDLL.luaL_checkboolean(L, 2);
			colorOptions.alphaOnly = alphaOnly;
			ToLua.SetBack(L, 1, colorOptions);
			return 0;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex, result, "attempt to index alphaOnly on a nil value");
		}
	}
}
