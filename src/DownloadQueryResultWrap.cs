/*
 * Exposes DownloadQueryResult to Lua scripts through the tolua binding layer: Register declares
 * the class, a zero-argument New constructor, a tostring hook and seven read-write properties.
 * Each property is served by a static getter and setter that read the target object from Lua stack
 * slot 1. Getters push one value and return 1, and setters read the new value from slot 2, assign
 * it and return 0; these return values are the number of results left on the Lua stack. Every
 * callback turns a C# exception into a Lua error so that it does not escape into native code.
 */
using System;
using LuaInterface;

public class DownloadQueryResultWrap
{
	public DownloadQueryResultWrap()
	{
	}

	public static void Register(LuaInterface.LuaState L)
	{
		// The class is declared with object as its base type, and the registrations between
		// BeginClass and EndClass define its members.
		L.BeginClass(typeof(DownloadQueryResult), typeof(object), null);
		L.RegFunction("New", _CreateDownloadQueryResult);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// Each RegVar pairs a property name with a getter and a setter, and all seven here pass
		// both, so every field can be written from Lua.
		L.RegVar("Url", get_Url, set_Url);
		L.RegVar("LocalPath", get_LocalPath, set_LocalPath);
		L.RegVar("WorkID", get_WorkID, set_WorkID);
		L.RegVar("Progress", get_Progress, set_Progress);
		L.RegVar("Priority", get_Priority, set_Priority);
		L.RegVar("State", get_State, set_State);
		L.RegVar("Error", get_Error, set_Error);
		L.EndClass();
	}

	/// <summary>
	/// This attribute marks the method as a native callback, which ahead-of-time compiled Unity
	/// builds need before the Lua runtime can call a static method.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateDownloadQueryResult(IntPtr L)
	{
		try
		{
			// lua_gettop gives the argument count, and only a call with no arguments builds an
			// object; New(1) skips the if and ends in the luaL_throw below.
			int num = LuaInterface.LuaDLL.lua_gettop(L);
			if (num == 0)
			{
				DownloadQueryResult obj = new DownloadQueryResult();
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
		}
		catch (Exception e)
		{
			// Exceptions thrown by the constructor become a Lua error here instead of crossing the
			// native boundary.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: DownloadQueryResult.New");
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Url(IntPtr L)
	{
		// obj is declared outside the try so that the catch can pass whatever came from slot 1
		// (still null if ToObject threw) to toluaL_exception along with the nil-index message.
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			// A null casts without error and then throws NullReferenceException on the property
			// read, and a value of another type throws InvalidCastException here; both land in the
			// catch.
			DownloadQueryResult downloadQueryResult = (DownloadQueryResult)obj;
			string val = downloadQueryResult.Url;
			LuaInterface.LuaDLL.lua_pushstring(L, val);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index Url on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_LocalPath(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			DownloadQueryResult downloadQueryResult = (DownloadQueryResult)obj;
			string val = downloadQueryResult.LocalPath;
			LuaInterface.LuaDLL.lua_pushstring(L, val);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index LocalPath on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_WorkID(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			DownloadQueryResult downloadQueryResult = (DownloadQueryResult)obj;
			int val = downloadQueryResult.WorkID;
			// WorkID, Progress and Priority are ints pushed with lua_pushinteger, so Lua receives
			// whole numbers.
			LuaInterface.LuaDLL.lua_pushinteger(L, val);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index WorkID on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Progress(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			DownloadQueryResult downloadQueryResult = (DownloadQueryResult)obj;
			int val = downloadQueryResult.Progress;
			LuaInterface.LuaDLL.lua_pushinteger(L, val);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index Progress on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Priority(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			DownloadQueryResult downloadQueryResult = (DownloadQueryResult)obj;
			int val = downloadQueryResult.Priority;
			LuaInterface.LuaDLL.lua_pushinteger(L, val);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index Priority on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_State(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			DownloadQueryResult downloadQueryResult = (DownloadQueryResult)obj;
			WorkerState val = downloadQueryResult.State;
			// State is a WorkerState, so it goes through a ToLua.Push overload instead of a
			// primitive push.
			LuaInterface.ToLua.Push(L, val);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index State on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Error(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			DownloadQueryResult downloadQueryResult = (DownloadQueryResult)obj;
			string val = downloadQueryResult.Error;
			LuaInterface.LuaDLL.lua_pushstring(L, val);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index Error on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_Url(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			DownloadQueryResult downloadQueryResult = (DownloadQueryResult)obj;
			// CheckString converts slot 2 before the assignment, so the property changes only
			// after that conversion succeeds.
			string text = LuaInterface.ToLua.CheckString(L, 2);
			downloadQueryResult.Url = text;
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index Url on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_LocalPath(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			DownloadQueryResult downloadQueryResult = (DownloadQueryResult)obj;
			string text = LuaInterface.ToLua.CheckString(L, 2);
			downloadQueryResult.LocalPath = text;
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index LocalPath on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_WorkID(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			DownloadQueryResult downloadQueryResult = (DownloadQueryResult)obj;
			// luaL_checknumber returns a double and the cast truncates toward zero, so setting
			// WorkID to 3.9 stores 3 and setting it to -2.5 stores -2.
			int num = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			downloadQueryResult.WorkID = num;
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index WorkID on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_Progress(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			DownloadQueryResult downloadQueryResult = (DownloadQueryResult)obj;
			int num = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			downloadQueryResult.Progress = num;
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index Progress on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_Priority(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			DownloadQueryResult downloadQueryResult = (DownloadQueryResult)obj;
			int num = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			downloadQueryResult.Priority = num;
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index Priority on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_State(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			DownloadQueryResult downloadQueryResult = (DownloadQueryResult)obj;
			// CheckObject checks slot 2 against WorkerState and returns an object, which is then
			// cast back to WorkerState.
			WorkerState obj2 = (WorkerState)LuaInterface.ToLua.CheckObject(L, 2, typeof(WorkerState));
			downloadQueryResult.State = obj2;
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index State on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_Error(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			DownloadQueryResult downloadQueryResult = (DownloadQueryResult)obj;
			string text = LuaInterface.ToLua.CheckString(L, 2);
			downloadQueryResult.Error = text;
			return 0;
		}
		catch (Exception e)
		{
			// Setter failures report the same message as the matching getter.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index Error on a nil value");
		}
	}
}
