/// <summary>
/// Binds SpineControl components into Lua with tolua. Register publishes six methods, equality,
/// string conversion and five read-write fields, each backed by a static callback that unpacks the
/// Lua stack, forwards to the component and pushes what it returns. Method callbacks verify the
/// exact argument count and the receiver's type before the call. Field callbacks do neither and
/// rely on the exception path to report a nil receiver. Errors from either kind are converted to
/// Lua errors by toluaL_exception.
/// </summary>
public class SpineControlWrap {
	public SpineControlWrap ()
	{

	}

	public static void Register (LuaInterface.LuaState L) {
		// The second argument registers MonoBehaviour as the base type; the member registrations
		// below are only valid between BeginClass and EndClass.
		L.BeginClass(typeof(SpineControl), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("Play", (LuaInterface.LuaCSFunction) Play);
		L.RegFunction("PlayByName", (LuaInterface.LuaCSFunction) PlayByName);
		L.RegFunction("Stop", (LuaInterface.LuaCSFunction) Stop);
		L.RegFunction("ResetAnimation", (LuaInterface.LuaCSFunction) ResetAnimation);
		L.RegFunction("GetActionName", (LuaInterface.LuaCSFunction) GetActionName);
		L.RegFunction("SetSortingOrder", (LuaInterface.LuaCSFunction) SetSortingOrder);
		L.RegFunction("__eq", (LuaInterface.LuaCSFunction) op_Equality);
		L.RegFunction("__tostring", (LuaInterface.LuaCSFunction) LuaInterface.ToLua.op_ToString);
		// Each RegVar pairs a getter and a setter callback, so actionName, canvas, animator,
		// overrideLoop and loopValue read and assign like fields from Lua.
		L.RegVar("actionName", (LuaInterface.LuaCSFunction) get_actionName, (LuaInterface.LuaCSFunction) set_actionName);
		L.RegVar("canvas", (LuaInterface.LuaCSFunction) get_canvas, (LuaInterface.LuaCSFunction) set_canvas);
		L.RegVar("animator", (LuaInterface.LuaCSFunction) get_animator, (LuaInterface.LuaCSFunction) set_animator);
		L.RegVar("overrideLoop", (LuaInterface.LuaCSFunction) get_overrideLoop, (LuaInterface.LuaCSFunction) set_overrideLoop);
		L.RegVar("loopValue", (LuaInterface.LuaCSFunction) get_loopValue, (LuaInterface.LuaCSFunction) set_loopValue);
		L.EndClass();
	}

	/// <summary>
	/// Returning 0 tells Lua the call produced no results; the component is called only after both
	/// arguments pass their checks.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Play (System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			SpineControl obj = (SpineControl)LuaInterface.ToLua.CheckObject<SpineControl>(L, 1);
			System.Boolean arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.Play(arg0);
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int PlayByName (System.IntPtr L) {
		try {
			// Three slots are required, the component, the name string and the flag, as in
			// ctrl:PlayByName("idle", true); a missing flag fails here before anything is played.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			SpineControl obj = (SpineControl)LuaInterface.ToLua.CheckObject<SpineControl>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			// The value at index 3 must be a Lua boolean.
			System.Boolean arg1 = LuaInterface.LuaDLL.luaL_checkboolean(L, 3);
			obj.PlayByName(arg0, arg1);
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Stop (System.IntPtr L) {
		try {
			// Only the receiver is expected, so any extra argument makes the call fail instead of
			// being ignored.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			SpineControl obj = (SpineControl)LuaInterface.ToLua.CheckObject<SpineControl>(L, 1);
			obj.Stop();
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ResetAnimation (System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			SpineControl obj = (SpineControl)LuaInterface.ToLua.CheckObject<SpineControl>(L, 1);
			obj.ResetAnimation();
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetActionName (System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			SpineControl obj = (SpineControl)LuaInterface.ToLua.CheckObject<SpineControl>(L, 1);
			string o = obj.GetActionName();
			// The C# string is pushed as a Lua string, and returning 1 tells Lua there is one
			// result to hand back to the caller.
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetSortingOrder (System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			SpineControl obj = (SpineControl)LuaInterface.ToLua.CheckObject<SpineControl>(L, 1);
			// Truncating cast: a Lua value of 10.8 sets sorting order 10.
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
			// Unity's == on UnityEngine.Object is applied, so two wrappers of the same component
			// compare equal and a destroyed component compares equal to null; an operand that is
			// not a UnityEngine.Object fails the cast and becomes a Lua error.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_actionName (System.IntPtr L) {
		object o = null;
		try {
			// Index 1 is read without a type check; a nil receiver leaves obj null and the field
			// read throws, while a receiver of another type fails the cast.
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpineControl obj = (SpineControl)o;

			string ret = obj.actionName;
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			// Passing o along with the message lets toluaL_exception use this nil-index text when
			// the receiver was nil.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index actionName on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_canvas (System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpineControl obj = (SpineControl)o;

			UnityEngine.Canvas ret = obj.canvas;
			// Canvas is a sealed class, so it is pushed with PushSealed rather than the general
			// Push used for arrays.
			LuaInterface.ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index canvas on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_animator (System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpineControl obj = (SpineControl)o;

			UnityEngine.Animator ret = obj.animator;
			LuaInterface.ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index animator on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_overrideLoop (System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpineControl obj = (SpineControl)o;

			bool ret = obj.overrideLoop;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index overrideLoop on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_loopValue (System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpineControl obj = (SpineControl)o;

			bool ret = obj.loopValue;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index loopValue on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_actionName (System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpineControl obj = (SpineControl)o;

			// CheckString reads the new value from index 2; index 1 is the receiver, as for every
			// setter here.
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.actionName = arg0;
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index actionName on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_canvas (System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpineControl obj = (SpineControl)o;

			// CheckObject with an explicit type checks that index 2 holds a Canvas before it
			// replaces the reference.
			UnityEngine.Canvas arg0 = (UnityEngine.Canvas)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.Canvas));
			obj.canvas = arg0;
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index canvas on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_animator (System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpineControl obj = (SpineControl)o;

			UnityEngine.Animator arg0 = (UnityEngine.Animator)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.Animator));
			obj.animator = arg0;
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index animator on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_overrideLoop (System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpineControl obj = (SpineControl)o;

			// A setter yields no Lua results, hence the 0; the value at index 2 must be a boolean.
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.overrideLoop = arg0;
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index overrideLoop on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_loopValue (System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpineControl obj = (SpineControl)o;

			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.loopValue = arg0;
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index loopValue on a nil value");
		}
	}
}
