/*
 * Exposes the enum DownloadErrorType to Lua as read-only Other and Net plus IntToEnum. It also
 * installs Check and Push so generic ToLua code can test for and push this enum.
 */
using System;
using LuaInterface;
using UnityEngine;

public class DownloadErrorTypeWrap
{
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(DownloadErrorType));
		L.RegVar("Other", get_Other, null);
		L.RegVar("Net", get_Net, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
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
		// The number from Lua is cast to int, so 1.9 gives 1 (Net). The cast does not limit the
		// range, so 5 gives an unnamed value 5.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		DownloadErrorType o = (DownloadErrorType)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}
