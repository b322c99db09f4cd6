/*
 * Exposes DownloadErrorInfo to Lua through ToLua. Register declares it with System.Object as its
 * base and binds a New constructor, tostring and three read-only properties to the static
 * callbacks below. On success each callback reads its arguments from the Lua stack, pushes one
 * value and returns 1, the number of values pushed. Errors go back to Lua through luaL_throw or
 * toluaL_exception rather than as C# exceptions.
 */
using System;
using LuaInterface;
using UnityEngine;


public class DownloadErrorInfoWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(DownloadErrorInfo), typeof(System.Object), null);
		L.RegFunction("New", _CreateDownloadErrorInfo);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("Type", get_Type, null);
		L.RegVar("ErrorMsg", get_ErrorMsg, null);
		L.RegVar("HttpStatusCode", get_HttpStatusCode, null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateDownloadErrorInfo(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// New chooses by argument count. With two arguments the constructor gets string.Empty
			// as its third string; with three, the third Lua string is passed through. Any other
			// count, such as 1 or 4, reaches the throw below.
			if (count == 2)
			{
				DownloadErrorType arg0 = (DownloadErrorType)ToLua.CheckObject(L, 1, typeof(DownloadErrorType));
				string arg1 = ToLua.CheckString(L, 2);
				DownloadErrorInfo obj = new DownloadErrorInfo(arg0, arg1, string.Empty);
				ToLua.PushObject(L, obj);
				return 1;
			}
			else if (count == 3)
			{
				DownloadErrorType arg0 = (DownloadErrorType)ToLua.CheckObject(L, 1, typeof(DownloadErrorType));
				string arg1 = ToLua.CheckString(L, 2);
				string arg2 = ToLua.CheckString(L, 3);
				DownloadErrorInfo obj = new DownloadErrorInfo(arg0, arg1, arg2);
				ToLua.PushObject(L, obj);
				return 1;
			}
				
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: DownloadErrorInfo.New");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Type(IntPtr L)
	{
		// Declared before try so the catch can pass on whatever was read, null included, along
		// with the nil-index message. Argument 1 of another type fails the cast, and a nil one
		// throws on reading obj.Type.
		object _DownloadErrorInfo = null;
		try
		{
			_DownloadErrorInfo = ToLua.ToObject(L, 1);
			DownloadErrorInfo obj = (DownloadErrorInfo)_DownloadErrorInfo;
			DownloadErrorType ret = obj.Type;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, _DownloadErrorInfo, "attempt to index Type on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ErrorMsg(IntPtr L)
	{
		object _DownloadErrorInfo = null;
		try
		{
			_DownloadErrorInfo = ToLua.ToObject(L, 1);
			DownloadErrorInfo obj = (DownloadErrorInfo)_DownloadErrorInfo;
			string ret = obj.ErrorMsg;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, _DownloadErrorInfo, "attempt to index ErrorMsg on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HttpStatusCode(IntPtr L)
	{
		object _DownloadErrorInfo = null;
		try
		{
			_DownloadErrorInfo = ToLua.ToObject(L, 1);
			DownloadErrorInfo obj = (DownloadErrorInfo)_DownloadErrorInfo;
			string ret = obj.HttpStatusCode;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, _DownloadErrorInfo, "attempt to index HttpStatusCode on a nil value");
		}
	}
}
