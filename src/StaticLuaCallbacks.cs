using System;
using LuaInterface;
using UnityEngine;


public class DownloadErrorInfoWrap
{
	/// <summary>
	/// Call once per LuaState while building bindings; the names registered here are the exact keys
	/// scripts index.
	/// </summary>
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

	/// <summary>
	/// Callbacks are invoked from native Lua code and must be static with this attribute so they
	/// can be marshalled under AOT.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateDownloadErrorInfo(IntPtr L)
	{
		try
		{
			// Lua passes no self for New, so the stack holds only the constructor arguments.
			int count = LuaDLL.lua_gettop(L);

			// Argument count picks the overload: two arguments leave HttpStatusCode as an empty
			// string, three set it; any other count raises a Lua error instead of returning.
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
		// Kept outside the try so the catch can tell a nil receiver from a failure inside the
		// getter and report the matching message.
		object _DownloadErrorInfo = null;
		try
		{
			// The cast below throws if slot 1 holds another type; the catch turns that into a Lua
			// error rather than letting it reach native code.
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

public class DownloadErrorTypeWrap
{
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(DownloadErrorType));
		L.RegVar("Other", get_Other, null);
		L.RegVar("Net", get_Net, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
		// Hooking the trait tables lets generic tolua checks and pushes of DownloadErrorType route
		// through this wrapper's enum handling.
		TypeTraits<DownloadErrorType>.Check = CheckType;
		StackTraits<DownloadErrorType>.Push = Push;
	}

	static void Push(IntPtr L, DownloadErrorType arg)
	{
		ToLua.Push(L, arg);
	}

	static bool CheckType(IntPtr L, int pos)
	{
		return TypeChecker.CheckEnumType(typeof(DownloadErrorType), L, pos);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Other(IntPtr L)
	{
		ToLua.Push(L, DownloadErrorType.Other);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Net(IntPtr L)
	{
		ToLua.Push(L, DownloadErrorType.Net);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// No range check is made: any integer, even one matching neither Other nor Net, is cast
		// and pushed as a DownloadErrorType.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		DownloadErrorType o = (DownloadErrorType)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}

public class DownloadEventArgWrap
{
	public static void Register(LuaState L)
	{
		// No New is registered, so scripts can only receive DownloadEventArg instances from C#,
		// never build them.
		L.BeginClass(typeof(DownloadEventArg), typeof(System.Object), null);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// CanCrossScenes is the only writable member; every other field here is read-only from
		// Lua.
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
			// A non-boolean value raises a Lua error before the field is touched, so a failed set
			// leaves the old value in place.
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

public class DownloadFailedEventArgWrap
{
	public static void Register(LuaState L)
	{
		// Registering DownloadEventArg as the base lets Lua read Url, LocalPath, Progress,
		// WorkerID and CanCrossScenes on failure records too, so DownloadEventArgWrap must be
		// registered for those to resolve.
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

			if (count == 6)
			{
				// Lua numbers are truncated toward zero by the int cast, so 3.9 becomes 3; values
				// beyond the int range do not round-trip.
				int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
				string arg1 = ToLua.CheckString(L, 2);
				string arg2 = ToLua.CheckString(L, 3);
				int arg3 = (int)LuaDLL.luaL_checknumber(L, 4);
				int arg4 = (int)LuaDLL.luaL_checknumber(L, 5);
				// The sixth argument must be a DownloadErrorInfo; CheckObject raises a Lua error
				// for any other type, so a bare table or string is rejected here.
				DownloadErrorInfo arg5 = (DownloadErrorInfo)ToLua.CheckObject<DownloadErrorInfo>(L, 6);
				// Argument order is fixed positionally and must match the DownloadFailedEventArg
				// constructor; swapping the two integer sizes would not be caught by any check.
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
			DownloadErrorInfo ret = obj.Error;
			// PushObject is used because Error is a reference; a null Error reaches Lua as nil.
			ToLua.PushObject(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, _DownloadFailedEventArg, "attempt to index Error on a nil value");
		}
	}
}
