/*
 * Exposes DownloadFailedEventArg to Lua through ToLua with DownloadEventArg as its base, so the
 * base's properties come from DownloadEventArgWrap. On top of them it binds a six-argument New,
 * tostring and three read-only properties.
 */
using System;
using LuaInterface;
using UnityEngine;

public class DownloadFailedEventArgWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(DownloadFailedEventArg), typeof(DownloadEventArg), null);
		L.RegFunction("New", _CreateDownloadFailedEventArg);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("TotalSize", get_TotalSize, null);
		L.RegVar("DownloadSize", get_DownloadSize, null);
		L.RegVar("Error", get_Error, null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateDownloadFailedEventArg(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Only exactly six arguments build an object. Numbers 1, 4 and 5 are cast to int,
			// truncating toward zero, so 2.7 gives 2, and the sixth must be a DownloadErrorInfo
			// object. Any other count reaches the throw.
			if (count == 6)
			{
				int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
				string arg1 = ToLua.CheckString(L, 2);
				string arg2 = ToLua.CheckString(L, 3);
				int arg3 = (int)LuaDLL.luaL_checknumber(L, 4);
				int arg4 = (int)LuaDLL.luaL_checknumber(L, 5);
				DownloadErrorInfo arg5 = (DownloadErrorInfo)ToLua.CheckObject<DownloadErrorInfo>(L, 6);
				DownloadFailedEventArg obj = new DownloadFailedEventArg(arg0, arg1, arg2, arg3, arg4, arg5);
				ToLua.PushObject(L, obj);
				return 1;
			}
				
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: DownloadFailedEventArg.New");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TotalSize(IntPtr L)
	{
		// Kept outside try so the catch can hand the object it read, null included, to
		// toluaL_exception with the nil-index message.
		object _DownloadFailedEventArg = null;
		try
		{
			_DownloadFailedEventArg = ToLua.ToObject(L, 1);
			DownloadFailedEventArg obj = (DownloadFailedEventArg)_DownloadFailedEventArg;
			int ret = obj.TotalSize;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, _DownloadFailedEventArg, "attempt to index TotalSize on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DownloadSize(IntPtr L)
	{
		object _DownloadFailedEventArg = null;
		try
		{
			_DownloadFailedEventArg = ToLua.ToObject(L, 1);
			DownloadFailedEventArg obj = (DownloadFailedEventArg)_DownloadFailedEventArg;
			int ret = obj.DownloadSize;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, _DownloadFailedEventArg, "attempt to index DownloadSize on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Error(IntPtr L)
	{
		object _DownloadFailedEventArg = null;
		try
		{
			_DownloadFailedEventArg = ToLua.ToObject(L, 1);
			DownloadFailedEventArg obj = (DownloadFailedEventArg)_DownloadFailedEventArg;
			// The DownloadErrorInfo goes to Lua as an object, so Lua reads its Type, ErrorMsg and
			// HttpStatusCode through DownloadErrorInfoWrap.
			DownloadErrorInfo ret = obj.Error;
			ToLua.PushObject(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, _DownloadFailedEventArg, "attempt to index Error on a nil value");
		}
	}
}
