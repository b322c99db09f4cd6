/*
 * Exposes the Unity component TextAutoScaler to Lua through ToLua as a class derived from
 * MonoBehaviour, with an equality metamethod, a tostring metamethod, and read-write access to its
 * textComp, length, scaleSmall, scaleLarge and text members. Register builds the Lua class table
 * once, and Lua then calls the static callbacks below. Each callback reads its arguments from the
 * Lua stack at index 1 (the component) and index 2 (a new value), and returns how many results it
 * pushed. Exceptions are caught and handed to toluaL_exception rather than left to escape across
 * the native Lua boundary.
 */
using System;
using LuaInterface;

public class TextAutoScalerWrap
{	
	/// <summary>
	/// Must run while building the LuaState, and every RegFunction and RegVar call must sit between
	/// BeginClass and EndClass. Each RegVar pairs a getter with a setter, so Lua reads and
	/// assignments on an instance go to the callbacks below.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(TextAutoScaler), typeof(UnityEngine.MonoBehaviour),null);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("textComp", get_textComp, set_textComp);
		L.RegVar("length", get_length, set_length);
		L.RegVar("scaleSmall", get_scaleSmall, set_scaleSmall);
		L.RegVar("scaleLarge", get_scaleLarge, set_scaleLarge);
		L.RegVar("text", get_text, set_text);
		L.EndClass();
	}

	/// <summary>
	/// Backs Lua's == for two wrapped objects. The comparison uses UnityEngine.Object's ==
	/// operator, so a destroyed component compares equal to nil rather than by plain reference. One
	/// boolean is pushed, hence the return of 1.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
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

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_textComp(IntPtr L)
	{
		// Declared outside the try block so the catch block can still pass the possibly-null
		// target to toluaL_exception.
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			TextAutoScaler obj = (TextAutoScaler)o;
			UnityEngine.UI.Text ret = obj.textComp;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			// If the target is nil, obj.textComp throws inside the try block, and the
			// field-specific message lets the Lua error name the member being read.
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index textComp on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_length(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			TextAutoScaler obj = (TextAutoScaler)o;
			int ret = obj.length;
			// length is an int, so it goes to Lua as an integer rather than a float number.
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index length on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_scaleSmall(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			TextAutoScaler obj = (TextAutoScaler)o;
			float ret = obj.scaleSmall;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index scaleSmall on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_scaleLarge(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			TextAutoScaler obj = (TextAutoScaler)o;
			float ret = obj.scaleLarge;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index scaleLarge on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_text(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			TextAutoScaler obj = (TextAutoScaler)o;
			string ret = obj.text;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index text on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_textComp(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			TextAutoScaler obj = (TextAutoScaler)o;
			// CheckObject<T> rejects a value that is not a UnityEngine.UI.Text before the
			// assignment, so a wrong type becomes a Lua error instead of a stored bad reference.
			UnityEngine.UI.Text arg0 = (UnityEngine.UI.Text)ToLua.CheckObject<UnityEngine.UI.Text>(L, 2);
			obj.textComp = arg0;
			// Setters push nothing, so they return 0 results.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index textComp on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_length(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			TextAutoScaler obj = (TextAutoScaler)o;
			// The Lua number is cast to int, which drops any fraction toward zero: 3.7 becomes 3
			// and -2.5 becomes -2.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.length = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index length on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_scaleSmall(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			TextAutoScaler obj = (TextAutoScaler)o;
			// Lua numbers are doubles, so the cast to float can lose precision in the stored
			// scale.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.scaleSmall = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index scaleSmall on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_scaleLarge(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			TextAutoScaler obj = (TextAutoScaler)o;
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.scaleLarge = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index scaleLarge on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_text(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			TextAutoScaler obj = (TextAutoScaler)o;
			// CheckString raises a Lua error when argument 2 cannot be read as a string.
			string arg0 = ToLua.CheckString(L, 2);
			obj.text = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index text on a nil value");
		}
	}
}
