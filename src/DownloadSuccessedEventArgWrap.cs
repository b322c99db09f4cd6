/*
 * Exposes DownloadSuccessedEventArg to Lua as a subclass of DownloadEventArg. Only a four-argument
 * New constructor and a read-only TotalSize property are added here, and the getter reads the
 * instance from Lua stack slot 1 and pushes one integer.
 */
using System;
using LuaInterface;

public class DownloadSuccessedEventArgWrap
{
	public DownloadSuccessedEventArgWrap()
	{
	}

	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(DownloadSuccessedEventArg), typeof(DownloadEventArg), null);
		L.RegFunction("New", _CreateDownloadSuccessedEventArg);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// The null setter leaves TotalSize read-only from Lua.
		L.RegVar("TotalSize", get_TotalSize, null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateDownloadSuccessedEventArg(IntPtr L)
	{
		try
		{
			int num = LuaInterface.LuaDLL.lua_gettop(L);
			// New takes exactly four arguments, in the order workID, url, localPath, totalSize,
			// and any other count falls through to luaL_throw. Both numbers are truncated to int,
			// so a total size of 10.8 becomes 10.
			if (num == 4)
			{
				int workID = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
				string url = LuaInterface.ToLua.CheckString(L, 2);
				string localPath = LuaInterface.ToLua.CheckString(L, 3);
				int totalSize = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
				DownloadSuccessedEventArg obj = new DownloadSuccessedEventArg(workID, url, localPath, totalSize);
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: DownloadSuccessedEventArg.New");
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_TotalSize(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			DownloadSuccessedEventArg downloadSuccessedEventArg = (DownloadSuccessedEventArg)obj;
			int val = downloadSuccessedEventArg.TotalSize;
			LuaInterface.LuaDLL.lua_pushinteger(L, val);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index TotalSize on a nil value");
		}
	}
}
