/*
 * Exposes the empty tween options type to Lua with a constructor, Reset and string conversion,
 * following the same register-then-callback pattern, and binds no properties.
 */
using System;
using LuaInterface;

public class DG_Tweening_Plugins_Options_NoOptionsWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(DG.Tweening.Plugins.Options.NoOptions), (Type)null);
		L.RegFunction("Reset", new LuaCSFunction(Reset));
		L.RegFunction("New", new LuaCSFunction(_CreateDG_Tweening_Plugins_Options_NoOptions));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateDG_Tweening_Plugins_Options_NoOptions(IntPtr L)
	{
		ToLua.PushValue(L, new DG.Tweening.Plugins.Options.NoOptions());
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Reset(IntPtr L)
	{
		try
		{
			// Reset takes exactly one argument, the instance itself.
			ToLua.CheckArgsCount(L, 1);
			DG.Tweening.Plugins.Options.NoOptions noOptions = (DG.Tweening.Plugins.Options.NoOptions)ToLua.CheckObject(L, 1, typeof(DG.Tweening.Plugins.Options.NoOptions));
			noOptions.Reset();
			// Writes the reset value back into argument 1 so the Lua side holds the updated
			// instance.
			ToLua.SetBack(L, 1, noOptions);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
