/*
 * Binds FirebaseHelper's static analytics calls to Lua through the tolua binding layer. Register
 * names each Lua-visible function and points it at a static callback. The callbacks check the
 * argument count, read strings or a dictionary from the Lua stack, forward them to the matching
 * static FirebaseHelper method and return how many values they pushed. Because the forwarded calls
 * are static, no object is expected in slot 1, so Lua calls them with dot syntax. Every callback
 * catches exceptions and rethrows them to Lua as errors.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine.SceneManagement;

public class FirebaseHelperWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(FirebaseHelper), typeof(object), null);
		L.RegFunction("IsFirebaseInited", new LuaCSFunction(FirebaseHelperWrap.IsFirebaseInited));
		L.RegFunction("FirebaseInitAsync", new LuaCSFunction(FirebaseHelperWrap.FirebaseInitAsync));
		L.RegFunction("Destroy", new LuaCSFunction(FirebaseHelperWrap.Destroy));
		L.RegFunction("TrackEvent", new LuaCSFunction(FirebaseHelperWrap.TrackEvent));
		L.RegFunction("SetUserProperty", new LuaCSFunction(FirebaseHelperWrap.SetUserProperty));
		L.RegFunction("TrackEvent_reward_video", new LuaCSFunction(FirebaseHelperWrap.TrackEvent_reward_video));
		L.RegFunction("TrackEvent_interstitial_video", new LuaCSFunction(FirebaseHelperWrap.TrackEvent_interstitial_video));
		L.RegFunction("TrackEvent_reward_video_loaded", new LuaCSFunction(FirebaseHelperWrap.TrackEvent_reward_video_loaded));
		L.RegFunction("TrackEvent_interstitial_video_loaded", new LuaCSFunction(FirebaseHelperWrap.TrackEvent_interstitial_video_loaded));
		L.RegFunction("Revenue", new LuaCSFunction(FirebaseHelperWrap.Revenue));
		// New wraps the parameterless constructor, although every other registered function
		// forwards to a static call and needs no instance.
		L.RegFunction("New", new LuaCSFunction(FirebaseHelperWrap._CreateFirebaseHelper));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateFirebaseHelper(IntPtr L)
	{
		int result;
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// The constructor accepts no arguments; passing any raises a Lua error.
			if (count == 0)
			{
				FirebaseHelper obj = new FirebaseHelper();
				ToLua.PushObject(L, obj);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: FirebaseHelper.New");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsFirebaseInited(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			bool b = FirebaseHelper.IsFirebaseInited();
			// The result comes back to Lua as a single boolean.
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FirebaseInitAsync(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// Nothing is pushed, so the Lua call returns no value.
			FirebaseHelper.FirebaseInitAsync();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Destroy(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			FirebaseHelper.Destroy();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int TrackEvent(IntPtr L)
	{
		int result;
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// The overload is picked by argument count. For example, TrackEvent("level_start") has
			// count 1 and forwards null as the parameters.
			if (count == 1)
			{
				string eventName = ToLua.CheckString(L, 1);
				FirebaseHelper.TrackEvent(eventName, null);
				result = 0;
			}
			else if (count == 2)
			{
				string eventName = ToLua.CheckString(L, 1);
				// With two arguments, the second must be a C# Dictionary<string, string> object
				// already exposed to Lua; CheckObject raises an error for any other type.
				Dictionary<string, string> dictionary = (Dictionary<string, string>)ToLua.CheckObject(L, 2, typeof(Dictionary<string, string>));
				FirebaseHelper.TrackEvent(eventName, dictionary);
				result = 0;
			}
			else
			{
				// Zero arguments, or three or more, raise a Lua error instead of sending an event.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: FirebaseHelper.TrackEvent");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetUserProperty(IntPtr L)
	{
		int result;
		try
		{
			// Both the property name and its value are read as strings, in that order.
			ToLua.CheckArgsCount(L, 2);
			string name = ToLua.CheckString(L, 1);
			string value = ToLua.CheckString(L, 2);
			FirebaseHelper.SetUserProperty(name, value);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int TrackEvent_reward_video(IntPtr L)
	{
		int result;
		try
		{
			// The four ad-event wrappers take no arguments and push no results.
			ToLua.CheckArgsCount(L, 0);
			FirebaseHelper.TrackEvent_reward_video();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int TrackEvent_interstitial_video(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			FirebaseHelper.TrackEvent_interstitial_video();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int TrackEvent_reward_video_loaded(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			FirebaseHelper.TrackEvent_reward_video_loaded();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int TrackEvent_interstitial_video_loaded(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			FirebaseHelper.TrackEvent_interstitial_video_loaded();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Revenue(IntPtr L)
	{
		int result;
		try
		{
			// All four values are required and read as strings in a fixed order: id,
			// category, money, currency.
			ToLua.CheckArgsCount(L, 4);
			string id = ToLua.CheckString(L, 1);
			string category = ToLua.CheckString(L, 2);
			// This wrapper does no numeric conversion; the money value is forwarded exactly as the
			// string read from slot 3.
			string money = ToLua.CheckString(L, 3);
			string currency = ToLua.CheckString(L, 4);
			FirebaseHelper.Revenue(id, category, money, currency);
			// No values are pushed back to Lua.
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}
}
