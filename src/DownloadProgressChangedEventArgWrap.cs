/*
 * Exposes DownloadProgressChangedEventArg to Lua under ToLua, declared with DownloadEventArg as
 * its base, through a New constructor and two getters. New requires exactly six arguments,
 * forwards them in order to the C# constructor and pushes the new object. TotalSize and
 * DownloadSize are registered with a null setter, so Lua can read them but not assign them. Each
 * getter pushes its int as a Lua integer.
 */
using System;
using LuaInterface;

public class DownloadProgressChangedEventArgWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(DownloadProgressChangedEventArg), typeof(DownloadEventArg), null);
		L.RegFunction("New", new LuaCSFunction(DownloadProgressChangedEventArgWrap._CreateDownloadProgressChangedEventArg));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.RegVar("TotalSize", new LuaCSFunction(DownloadProgressChangedEventArgWrap.get_TotalSize), null);
		L.RegVar("DownloadSize", new LuaCSFunction(DownloadProgressChangedEventArgWrap.get_DownloadSize), null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateDownloadProgressChangedEventArg(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 6)
			{
				// Each numeric argument is truncated to int by the cast, so 3.9 passed from Lua
				// arrives as 3.
				int workId2 = (int)LuaDLL.luaL_checknumber(L, 1);
				string url2 = ToLua.CheckString(L, 2);
				string saveFilePath2 = ToLua.CheckString(L, 3);
				int arg4 = (int)LuaDLL.luaL_checknumber(L, 4);
				int arg5 = (int)LuaDLL.luaL_checknumber(L, 5);
				int arg6 = (int)LuaDLL.luaL_checknumber(L, 6);
				DownloadProgressChangedEventArg obj = new DownloadProgressChangedEventArg(workId2, url2, saveFilePath2, arg4, arg5, arg6);
				ToLua.PushObject(L, obj);
				result = 1;
			}
			else
			{
				// Any count other than six raises a Lua error rather than calling the constructor
				// with defaults.
				result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: DownloadProgressChangedEventArg.New");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_TotalSize(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			// Index 1 holds the event argument object the property is read from. obj stays outside
			// the try so the catch can report it.
			obj = ToLua.ToObject(L, 1);
			DownloadProgressChangedEventArg downloadProgressChangedEventArg = (DownloadProgressChangedEventArg)obj;
			int totalSize = downloadProgressChangedEventArg.TotalSize;
			LuaDLL.lua_pushinteger(L, totalSize);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index TotalSize on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_DownloadSize(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DownloadProgressChangedEventArg downloadProgressChangedEventArg = (DownloadProgressChangedEventArg)obj;
			int downloadSize = downloadProgressChangedEventArg.DownloadSize;
			LuaDLL.lua_pushinteger(L, downloadSize);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index DownloadSize on a nil value");
		}
		return result;
	}
}
