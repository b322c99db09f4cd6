/*
 * Exposes Facebook.Unity.AccessToken to Lua as a class with no constructor. Scripts reach an
 * instance through the static CurrentAccessToken property and then read its token string, expiry,
 * permissions, user id and last refresh time. Every property is registered with a null setter, so
 * all of them are read-only from Lua. Each instance getter reads the token from Lua stack slot 1,
 * pushes one value and returns 1. Exceptions, including a nil or wrong-typed receiver, are
 * reported to Lua through toluaL_exception.
 */
using System;
using LuaInterface;
using Facebook.Unity;

public class Facebook_Unity_AccessTokenWrap
{
	public Facebook_Unity_AccessTokenWrap()
	{
	}

	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(AccessToken), typeof(object), null);
		// Registering ToString lets scripts call it as a method, alongside the __tostring
		// metamethod that Lua's tostring uses.
		L.RegFunction("ToString", ToString);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("CurrentAccessToken", get_CurrentAccessToken, null);
		L.RegVar("TokenString", get_TokenString, null);
		L.RegVar("ExpirationTime", get_ExpirationTime, null);
		L.RegVar("Permissions", get_Permissions, null);
		L.RegVar("UserId", get_UserId, null);
		L.RegVar("LastRefresh", get_LastRefresh, null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int ToString(IntPtr L)
	{
		try
		{
			// Exactly one argument, the token itself, is required, and CheckObject checks its type
			// before the call; the property getters instead cast directly.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			AccessToken instance = (AccessToken)LuaInterface.ToLua.CheckObject<AccessToken>(L, 1);
			string text = instance.ToString();
			LuaInterface.LuaDLL.lua_pushstring(L, text);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_CurrentAccessToken(IntPtr L)
	{
		try
		{
			// CurrentAccessToken is static, so no stack argument is read; whatever the static
			// property holds is pushed without any check.
			LuaInterface.ToLua.PushObject(L, Facebook.Unity.AccessToken.CurrentAccessToken);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_TokenString(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			Facebook.Unity.AccessToken accessToken = (Facebook.Unity.AccessToken)obj;
			string tokenString = accessToken.TokenString;
			LuaInterface.LuaDLL.lua_pushstring(L, tokenString);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index TokenString on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_ExpirationTime(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			Facebook.Unity.AccessToken accessToken = (Facebook.Unity.AccessToken)obj;
			DateTime expirationTime = accessToken.ExpirationTime;
			// DateTime is a struct, so it goes through PushValue rather than PushObject.
			LuaInterface.ToLua.PushValue(L, expirationTime);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index ExpirationTime on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Permissions(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			Facebook.Unity.AccessToken accessToken = (Facebook.Unity.AccessToken)obj;
			System.Collections.Generic.IEnumerable<string> permissions = accessToken.Permissions;
			// The enumerable is handed to PushObject whole; no element is read or copied here.
			LuaInterface.ToLua.PushObject(L, permissions);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index Permissions on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_UserId(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			Facebook.Unity.AccessToken accessToken = (Facebook.Unity.AccessToken)obj;
			string userId = accessToken.UserId;
			LuaInterface.LuaDLL.lua_pushstring(L, userId);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index UserId on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_LastRefresh(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			Facebook.Unity.AccessToken accessToken = (Facebook.Unity.AccessToken)obj;
			Nullable<DateTime> lastRefresh = accessToken.LastRefresh;
			// LastRefresh is a nullable DateTime, so it goes through PusNullable instead of the
			// PushValue used for ExpirationTime.
			LuaInterface.ToLua.PusNullable(L, lastRefresh);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index LastRefresh on a nil value");
		}
	}
}
