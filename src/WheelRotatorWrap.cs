/*
 * Exposes the WheelRotator component to Lua through ToLua. Register maps Lua names to static
 * callbacks, and each callback reads the Lua stack at L, acts on the WheelRotator in slot 1 and
 * returns the number of values it pushed. Spin and Finish are methods with checked argument
 * counts. The rest are field accessors, including two delegate fields through which Lua functions
 * can be stored on the component. IsRotating gets a getter only. Every callback catches exceptions
 * and returns the result of LuaDLL.toluaL_exception in their place.
 */
using LuaInterface;
using System;
using UnityEngine;

public class WheelRotatorWrap
{
	/// <summary>
	/// Each name registered here becomes a member of WheelRotator's Lua class. Passing
	/// MonoBehaviour as the base lets Lua reach members registered for that type.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(WheelRotator), typeof(MonoBehaviour), null);
		L.RegFunction("Spin", new LuaCSFunction(WheelRotatorWrap.Spin));
		L.RegFunction("Finish", new LuaCSFunction(WheelRotatorWrap.Finish));
		L.RegFunction("__eq", new LuaCSFunction(WheelRotatorWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// completeStopHandler and cursorTickHandler hold delegates, so assigning a Lua function to
		// them from Lua passes through CheckDelegate in the setters below.
		L.RegVar("completeStopHandler", new LuaCSFunction(WheelRotatorWrap.get_completeStopHandler), new LuaCSFunction(WheelRotatorWrap.set_completeStopHandler));
		L.RegVar("cursorTickHandler", new LuaCSFunction(WheelRotatorWrap.get_cursorTickHandler), new LuaCSFunction(WheelRotatorWrap.set_cursorTickHandler));
		L.RegVar("speedMultiplier", new LuaCSFunction(WheelRotatorWrap.get_speedMultiplier), new LuaCSFunction(WheelRotatorWrap.set_speedMultiplier));
		L.RegVar("slowDownCurve", new LuaCSFunction(WheelRotatorWrap.get_slowDownCurve), new LuaCSFunction(WheelRotatorWrap.set_slowDownCurve));
		L.RegVar("time", new LuaCSFunction(WheelRotatorWrap.get_time), new LuaCSFunction(WheelRotatorWrap.set_time));
		L.RegVar("wheelTotalPart", new LuaCSFunction(WheelRotatorWrap.get_wheelTotalPart), new LuaCSFunction(WheelRotatorWrap.set_wheelTotalPart));
		L.RegVar("wheelStartPart", new LuaCSFunction(WheelRotatorWrap.get_wheelStartPart), new LuaCSFunction(WheelRotatorWrap.set_wheelStartPart));
		L.RegVar("wheelStopPart", new LuaCSFunction(WheelRotatorWrap.get_wheelStopPart), new LuaCSFunction(WheelRotatorWrap.set_wheelStopPart));
		// Passing null as the setter leaves IsRotating readable but not assignable from Lua.
		L.RegVar("IsRotating", new LuaCSFunction(WheelRotatorWrap.get_IsRotating), null);
		L.EndClass();
	}

	/// <summary>
	/// Called from Lua as wheel:Spin(total, current, stop), with its arguments checked in count and
	/// type before the component is touched.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Spin(IntPtr L)
	{
		int result;
		try
		{
			// Four arguments are expected: self, total part count, current position and stop part.
			// Colon syntax supplies self, so wheel:Spin(t, c, s).
			ToLua.CheckArgsCount(L, 4);
			WheelRotator wheelRotator = (WheelRotator)ToLua.CheckObject<WheelRotator>(L, 1);
			// Each number is truncated toward zero, so a stop part of 2.9 becomes 2. This wrapper
			// passes the values on without checking them.
			int totalCount = (int)LuaDLL.luaL_checknumber(L, 2);
			int currentPos = (int)LuaDLL.luaL_checknumber(L, 3);
			int stopPart = (int)LuaDLL.luaL_checknumber(L, 4);
			// Nothing is pushed back, so Lua gets no return value from wheel:Spin.
			wheelRotator.Spin(totalCount, currentPos, stopPart);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	/// <summary>
	/// Called as wheel:Finish() with self as the only argument. It pushes nothing and so returns 0.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Finish(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			WheelRotator wheelRotator = (WheelRotator)ToLua.CheckObject<WheelRotator>(L, 1);
			wheelRotator.Finish();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// ToObject does no type check, so a non-Unity object in either slot throws at the cast
			// and goes through the catch.
			UnityEngine.Object x = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object y = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Unity's overloaded == applies here, so a destroyed WheelRotator compares equal to
			// nil coming from Lua.
			bool b = x == y;
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_completeStopHandler(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			WheelRotator wheelRotator = (WheelRotator)obj;
			// The delegate read here is whatever was last assigned, from C# or from Lua through
			// the setter.
			Action v = wheelRotator.completeStopHandler;
			// The delegate is pushed as a single Lua value, hence 1 result.
			ToLua.Push(L, v);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index completeStopHandler on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_cursorTickHandler(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			WheelRotator wheelRotator = (WheelRotator)obj;
			// The Action<float, bool> signature means a Lua function stored here is called with a
			// number and a boolean.
			Action<float, bool> v = wheelRotator.cursorTickHandler;
			ToLua.Push(L, v);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index cursorTickHandler on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_speedMultiplier(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			WheelRotator wheelRotator = (WheelRotator)obj;
			float d = wheelRotator.speedMultiplier;
			LuaDLL.lua_pushnumber(L, (double)d);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index speedMultiplier on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_slowDownCurve(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			WheelRotator wheelRotator = (WheelRotator)obj;
			AnimationCurve o = wheelRotator.slowDownCurve;
			// AnimationCurve is pushed as a Lua value of that exact type.
			ToLua.PushSealed<AnimationCurve>(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index slowDownCurve on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_time(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			WheelRotator wheelRotator = (WheelRotator)obj;
			float d = wheelRotator.time;
			LuaDLL.lua_pushnumber(L, (double)d);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index time on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_wheelTotalPart(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			WheelRotator wheelRotator = (WheelRotator)obj;
			int d = wheelRotator.wheelTotalPart;
			// Integer fields go out through lua_pushinteger, so Lua sees whole numbers with no
			// float step.
			LuaDLL.lua_pushinteger(L, d);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index wheelTotalPart on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_wheelStartPart(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			WheelRotator wheelRotator = (WheelRotator)obj;
			int d = wheelRotator.wheelStartPart;
			LuaDLL.lua_pushinteger(L, d);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index wheelStartPart on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_wheelStopPart(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			WheelRotator wheelRotator = (WheelRotator)obj;
			int d = wheelRotator.wheelStopPart;
			LuaDLL.lua_pushinteger(L, d);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index wheelStopPart on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_IsRotating(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			WheelRotator wheelRotator = (WheelRotator)obj;
			// IsRotating is read fresh on every access, and the wrapper keeps no copy of it.
			bool b = wheelRotator.IsRotating;
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index IsRotating on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_completeStopHandler(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			WheelRotator wheelRotator = (WheelRotator)obj;
			// CheckDelegate<Action> converts the Lua value in slot 2 into an Action. Plain
			// assignment then replaces any earlier handler rather than adding to it.
			Action completeStopHandler = (Action)ToLua.CheckDelegate<Action>(L, 2);
			wheelRotator.completeStopHandler = completeStopHandler;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index completeStopHandler on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_cursorTickHandler(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			WheelRotator wheelRotator = (WheelRotator)obj;
			// The same conversion applies for the two-argument handler, and again the previous
			// delegate is overwritten.
			Action<float, bool> cursorTickHandler = (Action<float, bool>)ToLua.CheckDelegate<Action<float, bool>>(L, 2);
			wheelRotator.cursorTickHandler = cursorTickHandler;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index cursorTickHandler on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_speedMultiplier(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			WheelRotator wheelRotator = (WheelRotator)obj;
			// Lua's double is narrowed to float, so 1.5 is stored exactly as 1.5f while 0.1
			// becomes the nearest float.
			float speedMultiplier = (float)LuaDLL.luaL_checknumber(L, 2);
			wheelRotator.speedMultiplier = speedMultiplier;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index speedMultiplier on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_slowDownCurve(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			WheelRotator wheelRotator = (WheelRotator)obj;
			// CheckObject with the AnimationCurve type rejects slot 2 values of any other type
			// before the field is replaced.
			AnimationCurve slowDownCurve = (AnimationCurve)ToLua.CheckObject(L, 2, typeof(AnimationCurve));
			wheelRotator.slowDownCurve = slowDownCurve;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index slowDownCurve on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_time(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			WheelRotator wheelRotator = (WheelRotator)obj;
			// time follows the same double-to-float narrowing as speedMultiplier.
			float time = (float)LuaDLL.luaL_checknumber(L, 2);
			wheelRotator.time = time;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index time on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_wheelTotalPart(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			WheelRotator wheelRotator = (WheelRotator)obj;
			// The cast truncates toward zero, so 7.9 stores 7 and -0.5 stores 0. A double outside
			// int's range gives an unspecified result under C#'s unchecked conversion.
			int wheelTotalPart = (int)LuaDLL.luaL_checknumber(L, 2);
			wheelRotator.wheelTotalPart = wheelTotalPart;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index wheelTotalPart on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_wheelStartPart(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			WheelRotator wheelRotator = (WheelRotator)obj;
			int wheelStartPart = (int)LuaDLL.luaL_checknumber(L, 2);
			// Writing a part field assigns it directly and does not call Spin.
			wheelRotator.wheelStartPart = wheelStartPart;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index wheelStartPart on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_wheelStopPart(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			WheelRotator wheelRotator = (WheelRotator)obj;
			int wheelStopPart = (int)LuaDLL.luaL_checknumber(L, 2);
			wheelRotator.wheelStopPart = wheelStopPart;
			// This setter pushes nothing and returns 0, like every setter in this class.
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index wheelStopPart on a nil value");
		}
		return result;
	}
}
