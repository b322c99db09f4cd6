/// <summary>
/// Exposes SpriteToggle to Lua through tolua with only equality, string conversion and a read-write
/// On flag; there are no method bindings. Register must run on the LuaState before scripts use the
/// type.
/// </summary>
public class SpriteToggleWrap {
	public SpriteToggleWrap ()
	{

	}

	public static void Register (LuaInterface.LuaState L) {
		L.BeginClass(typeof(SpriteToggle), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("__eq", (LuaInterface.LuaCSFunction) op_Equality);
		L.RegFunction("__tostring", (LuaInterface.LuaCSFunction) LuaInterface.ToLua.op_ToString);
		L.RegVar("On", (LuaInterface.LuaCSFunction) get_On, (LuaInterface.LuaCSFunction) set_On);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality (System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// Unity's UnityEngine.Object == is used, so a toggle compared with itself is true and
			// a destroyed one equals null.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_On (System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpriteToggle obj = (SpriteToggle)o;

			// There is no receiver type check: a nil target makes this read throw, and the error
			// then names On.
			bool ret = obj.On;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index On on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_On (System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpriteToggle obj = (SpriteToggle)o;

			// Only a boolean is accepted for On; any other Lua value raises an error before the
			// assignment.
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.On = arg0;
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index On on a nil value");
		}
	}
}
