/*
 * Exposes DownloadEventArg to Lua through ToLua. Register declares it with System.Object as its
 * base and binds tostring and five properties, of which only CanCrossScenes has a setter. No New
 * is registered, so Lua gets these objects from C# and does not make them.
 * DownloadFailedEventArgWrap names this class as its base, so its instances show these properties
 * in Lua as well. Each getter pushes one value and returns 1.
 */
using System;
using LuaInterface;
using UnityEngine;

public class DownloadEventArgWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(DownloadEventArg), typeof(System.Object), null);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("CanCrossScenes", get_CanCrossScenes, set_CanCrossScenes);
		L.RegVar("Url", get_Url, null);
		L.RegVar("LocalPath", get_LocalPath, null);
		L.RegVar("Progress", get_Progress, null);
		L.RegVar("WorkerID", get_WorkerID, null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CanCrossScenes(IntPtr L)
	{
		// Held outside try so the catch can give toluaL_exception the object it read, null
		// included, with the nil-index message.
		object _DownloadEventArg = null;
		try
		{
			_DownloadEventArg = ToLua.ToObject(L, 1);
			DownloadEventArg obj = (DownloadEventArg)_DownloadEventArg;
			bool ret = obj.CanCrossScenes;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, _DownloadEventArg, "attempt to index CanCrossScenes on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Url(IntPtr L)
	{
		object _DownloadEventArg = null;
		try
		{
			_DownloadEventArg = ToLua.ToObject(L, 1);
			DownloadEventArg obj = (DownloadEventArg)_DownloadEventArg;
			string ret = obj.Url;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, _DownloadEventArg, "attempt to index Url on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LocalPath(IntPtr L)
	{
		object _DownloadEventArg = null;
		try
		{
			_DownloadEventArg = ToLua.ToObject(L, 1);
			DownloadEventArg obj = (DownloadEventArg)_DownloadEventArg;
			string ret = obj.LocalPath;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, _DownloadEventArg, "attempt to index LocalPath on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Progress(IntPtr L)
	{
		object _DownloadEventArg = null;
		try
		{
			_DownloadEventArg = ToLua.ToObject(L, 1);
			DownloadEventArg obj = (DownloadEventArg)_DownloadEventArg;
			// Progress and WorkerID are ints and go to Lua as integers.
			int ret = obj.Progress;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, _DownloadEventArg, "attempt to index Progress on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_WorkerID(IntPtr L)
	{
		object _DownloadEventArg = null;
		try
		{
			_DownloadEventArg = ToLua.ToObject(L, 1);
			DownloadEventArg obj = (DownloadEventArg)_DownloadEventArg;
			int ret = obj.WorkerID;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, _DownloadEventArg, "attempt to index WorkerID on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_CanCrossScenes(IntPtr L)
	{
		object _DownloadEventArg = null;
		try
		{
			_DownloadEventArg = ToLua.ToObject(L, 1);
			DownloadEventArg obj = (DownloadEventArg)_DownloadEventArg;
			// Argument 2 must be a Lua boolean, and luaL_checkboolean raises an error for anything
			// else. Nothing is pushed, so the setter returns 0.
			bool val0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.CanCrossScenes = val0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, _DownloadEventArg, "attempt to index CanCrossScenes on a nil value");
		}
	}
}
