/*
 * Exposes the Vibrator component to Lua through the ToLua binding layer. Register declares the
 * type, with MonoBehaviour as its base, and maps Lua names onto the static callbacks below. Each
 * callback reads its arguments from the Lua stack at L, acts on the Vibrator in slot 1, pushes any
 * result and returns how many values it pushed. Methods check their argument count and receiver
 * type, while field accessors take slot 1 unchecked and let a bad cast or a nil receiver surface
 * as an exception. Every callback catches exceptions and returns the value of
 * LuaDLL.toluaL_exception instead of letting them escape into Lua.
 */
using LuaInterface;
using System;
using System.Collections.Generic;
using UnityEngine;

public class VibratorWrap
{
	/// <summary>
	/// BeginClass opens the class scope that the following RegFunction and RegVar calls fill, and
	/// EndClass closes it, so every registration must stay between those two calls.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(Vibrator), typeof(MonoBehaviour), null);
		L.RegFunction("ResetData", new LuaCSFunction(VibratorWrap.ResetData));
		L.RegFunction("StartVibration", new LuaCSFunction(VibratorWrap.StartVibration));
		// Registering __eq routes Lua's == between two Vibrator values through op_Equality instead
		// of a plain userdata comparison.
		L.RegFunction("__eq", new LuaCSFunction(VibratorWrap.op_Equality));
		// __tostring lets tostring(v) in Lua produce the object's string form through ToLua's
		// shared helper.
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Each RegVar pairs a getter with a setter, so in Lua v.frequency reads through
		// get_frequency and v.frequency = 2 writes through set_frequency.
		L.RegVar("parameters", new LuaCSFunction(VibratorWrap.get_parameters), new LuaCSFunction(VibratorWrap.set_parameters));
		L.RegVar("is_vibrating", new LuaCSFunction(VibratorWrap.get_is_vibrating), new LuaCSFunction(VibratorWrap.set_is_vibrating));
		L.RegVar("frequency", new LuaCSFunction(VibratorWrap.get_frequency), new LuaCSFunction(VibratorWrap.set_frequency));
		L.RegVar("amplitude", new LuaCSFunction(VibratorWrap.get_amplitude), new LuaCSFunction(VibratorWrap.set_amplitude));
		L.RegVar("fade_in_time", new LuaCSFunction(VibratorWrap.get_fade_in_time), new LuaCSFunction(VibratorWrap.set_fade_in_time));
		L.RegVar("fade_out_time", new LuaCSFunction(VibratorWrap.get_fade_out_time), new LuaCSFunction(VibratorWrap.set_fade_out_time));
		L.RegVar("vibration_time", new LuaCSFunction(VibratorWrap.get_vibration_time), new LuaCSFunction(VibratorWrap.set_vibration_time));
		L.EndClass();
	}

	/// <summary>
	/// The MonoPInvokeCallback attribute marks this static method as a native callback, which
	/// ahead-of-time compiled platforms need for functions handed to Lua. Lua calls it as
	/// v:ResetData(), so self is the only argument and nothing is pushed back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ResetData(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// CheckObject rejects a slot 1 value that is not a Vibrator before any method runs,
			// unlike the field accessors further down.
			Vibrator vibrator = (Vibrator)ToLua.CheckObject<Vibrator>(L, 1);
			vibrator.ResetData();
			result = 0;
		}
		catch (Exception e)
		{
			// toluaL_exception turns the C# exception into a Lua error, and its return value
			// becomes this callback's result.
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StartVibration(IntPtr L)
	{
		int result;
		try
		{
			// Two arguments are expected: self, supplied by colon syntax, and the level.
			ToLua.CheckArgsCount(L, 2);
			Vibrator vibrator = (Vibrator)ToLua.CheckObject<Vibrator>(L, 1);
			// The cast truncates toward zero, so level 2.9 becomes 2.
			int level = (int)LuaDLL.luaL_checknumber(L, 2);
			// Nothing is pushed after the call, so Lua receives no return value from
			// v:StartVibration(level).
			vibrator.StartVibration(level);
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
			// ToObject does no type check, so a non-Unity object in either slot makes the cast
			// throw and the error goes through the catch.
			UnityEngine.Object x = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object y = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Comparing as UnityEngine.Object selects Unity's overloaded ==, under which a
			// destroyed component compares equal to null rather than by reference alone.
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
	private static int get_parameters(IntPtr L)
	{
		// obj is declared outside the try so the catch can hand it to toluaL_exception together
		// with a message naming the field.
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			// Accessors skip CheckObject. If slot 1 is nil, the cast yields null and the field
			// read throws NullReferenceException. If slot 1 holds another type, the cast throws
			// InvalidCastException. Both end in the catch.
			Vibrator vibrator = (Vibrator)obj;
			List<VibrationParameter> o = vibrator.parameters;
			// PushSealed pushes the list as a Lua value of exactly List<VibrationParameter>, so
			// one value is returned.
			ToLua.PushSealed<List<VibrationParameter>>(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index parameters on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_is_vibrating(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			Vibrator vibrator = (Vibrator)obj;
			bool b = vibrator.is_vibrating;
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index is_vibrating on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_frequency(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			Vibrator vibrator = (Vibrator)obj;
			float d = vibrator.frequency;
			// The float is widened to double for Lua, so a stored 0.1f reads back in Lua as about
			// 0.100000001.
			LuaDLL.lua_pushnumber(L, (double)d);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index frequency on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_amplitude(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			Vibrator vibrator = (Vibrator)obj;
			Vector2 v = vibrator.amplitude;
			// The Vector2 goes through ToLua's Vector2 overload of Push rather than the generic
			// object path.
			ToLua.Push(L, v);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index amplitude on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_fade_in_time(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			Vibrator vibrator = (Vibrator)obj;
			float d = vibrator.fade_in_time;
			LuaDLL.lua_pushnumber(L, (double)d);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index fade_in_time on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_fade_out_time(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			Vibrator vibrator = (Vibrator)obj;
			float d = vibrator.fade_out_time;
			LuaDLL.lua_pushnumber(L, (double)d);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index fade_out_time on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_vibration_time(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			Vibrator vibrator = (Vibrator)obj;
			float d = vibrator.vibration_time;
			LuaDLL.lua_pushnumber(L, (double)d);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index vibration_time on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_parameters(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			Vibrator vibrator = (Vibrator)obj;
			// CheckObject with an explicit type rejects a slot 2 value that is not a
			// List<VibrationParameter> before the field is replaced.
			List<VibrationParameter> parameters = (List<VibrationParameter>)ToLua.CheckObject(L, 2, typeof(List<VibrationParameter>));
			vibrator.parameters = parameters;
			// Setters push nothing, so they return 0 results.
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index parameters on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_is_vibrating(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			Vibrator vibrator = (Vibrator)obj;
			// luaL_checkboolean requires slot 2 to be a Lua boolean, so a number such as 1 is not
			// accepted as true.
			bool is_vibrating = LuaDLL.luaL_checkboolean(L, 2);
			vibrator.is_vibrating = is_vibrating;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index is_vibrating on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_frequency(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			Vibrator vibrator = (Vibrator)obj;
			// Lua's double is narrowed to float, so 0.1 is stored as 0.1f and precision beyond
			// float is lost.
			float frequency = (float)LuaDLL.luaL_checknumber(L, 2);
			vibrator.frequency = frequency;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index frequency on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_amplitude(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			Vibrator vibrator = (Vibrator)obj;
			// ToVector2 reads the Lua value in slot 2 as a Vector2 for assignment.
			Vector2 amplitude = ToLua.ToVector2(L, 2);
			vibrator.amplitude = amplitude;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index amplitude on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_fade_in_time(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			Vibrator vibrator = (Vibrator)obj;
			float fade_in_time = (float)LuaDLL.luaL_checknumber(L, 2);
			vibrator.fade_in_time = fade_in_time;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index fade_in_time on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_fade_out_time(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			Vibrator vibrator = (Vibrator)obj;
			float fade_out_time = (float)LuaDLL.luaL_checknumber(L, 2);
			// The fade and vibration times follow the same double-to-float narrowing as frequency.
			vibrator.fade_out_time = fade_out_time;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index fade_out_time on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_vibration_time(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			Vibrator vibrator = (Vibrator)obj;
			float vibration_time = (float)LuaDLL.luaL_checknumber(L, 2);
			vibrator.vibration_time = vibration_time;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index vibration_time on a nil value");
		}
		return result;
	}
}
