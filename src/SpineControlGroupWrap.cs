/// <summary>
/// Exposes SpineControlGroup components to Lua through the tolua runtime. Register fills a Lua
/// class table with the static callbacks below. Each callback reads its arguments from the Lua
/// stack, calls the component and pushes any result back. Register has to run on the LuaState
/// before scripts use the type. Each callback hands C# exceptions to toluaL_exception, so failures
/// surface as Lua errors.
/// </summary>
public class SpineControlGroupWrap {
	public SpineControlGroupWrap ()
	{

	}

	public static void Register (LuaInterface.LuaState L) {
		// BeginClass opens the class table with MonoBehaviour as its base type, and every
		// RegFunction and RegVar call must come before EndClass closes it.
		L.BeginClass(typeof(SpineControlGroup), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("Play", (LuaInterface.LuaCSFunction) Play);
		L.RegFunction("Stop", (LuaInterface.LuaCSFunction) Stop);
		L.RegFunction("SetSortingOrder", (LuaInterface.LuaCSFunction) SetSortingOrder);
		L.RegFunction("__eq", (LuaInterface.LuaCSFunction) op_Equality);
		L.RegFunction("__tostring", (LuaInterface.LuaCSFunction) LuaInterface.ToLua.op_ToString);
		L.RegVar("spinControlls", (LuaInterface.LuaCSFunction) get_spinControlls, (LuaInterface.LuaCSFunction) set_spinControlls);
		L.EndClass();
	}

	/// <summary>
	/// The attribute lets the static method serve as a native Lua callback on ahead-of-time
	/// compiled platforms; the returned int is the number of results pushed, here none.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Play (System.IntPtr L) {
		try {
			// The count includes the component at index 1, so obj:Play(true) passes 2 while
			// obj.Play(true) passes 1 and raises a Lua error.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			SpineControlGroup obj = (SpineControlGroup)LuaInterface.ToLua.CheckObject<SpineControlGroup>(L, 1);
			System.Boolean arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.Play(arg0);
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Stop (System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			SpineControlGroup obj = (SpineControlGroup)LuaInterface.ToLua.CheckObject<SpineControlGroup>(L, 1);
			obj.Stop();
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetSortingOrder (System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			SpineControlGroup obj = (SpineControlGroup)LuaInterface.ToLua.CheckObject<SpineControlGroup>(L, 1);
			// The Lua number is cast to int, dropping any fraction toward zero: 4.9 becomes 4 and
			// -1.5 becomes -1.
			System.Int32 arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.SetSortingOrder(arg0);
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality (System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_spinControlls (System.IntPtr L) {
		object o = null;
		try {
			// Unlike the method callbacks, property access checks neither argument count nor type:
			// a nil target leaves obj null so the field read throws, and another type makes the
			// cast throw.
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpineControlGroup obj = (SpineControlGroup)o;

			SpineControl[] ret = obj.spinControlls;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index spinControlls on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_spinControlls (System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpineControlGroup obj = (SpineControlGroup)o;

			SpineControl[] arg0 = LuaInterface.ToLua.CheckObjectArray<SpineControl>(L, 2);
			obj.spinControlls = arg0;
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index spinControlls on a nil value");
		}
	}
}
