/*
 * Exposes FacebookUtil to Lua scripts through tolua. Register declares a Lua class whose methods
 * and properties map to the static callbacks below. Each method callback checks the argument
 * count, reads the FacebookUtil receiver from stack slot 1 and any Lua function from slot 2, calls
 * the C# method, and returns how many values it pushed. The property callbacks read or write the
 * three callback fields on an instance and the static Instance. Every callback catches exceptions
 * and hands them to LuaDLL.toluaL_exception rather than letting them escape into native code.
 */
using System;
using LuaInterface;

public class FacebookUtilWrap
{
	public static void Register(LuaState L)
	{
		// BeginClass opens the class for the RegFunction and RegVar calls that follow, and
		// EndClass closes it, so new members must be registered between the two.
		L.BeginClass(typeof(FacebookUtil), typeof(object), null);
		L.RegFunction("Init", new LuaCSFunction(Init));
		L.RegFunction("Login", new LuaCSFunction(Login));
		L.RegFunction("RefreshAccessToken", new LuaCSFunction(RefreshAccessToken));
		L.RegFunction("RequestUserPhoto", new LuaCSFunction(RequestUserPhoto));
		L.RegFunction("LogOut", new LuaCSFunction(LogOut));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Each RegVar pairs a getter with a setter, so Lua can both read and assign the field by
		// name.
		L.RegVar("m_LuaLoginCallBackFunc", new LuaCSFunction(get_m_LuaLoginCallBackFunc), new LuaCSFunction(set_m_LuaLoginCallBackFunc));
		L.RegVar("m_RefreshTokenCallback", new LuaCSFunction(get_m_RefreshTokenCallback), new LuaCSFunction(set_m_RefreshTokenCallback));
		L.RegVar("m_UserPhotoCallback", new LuaCSFunction(get_m_UserPhotoCallback), new LuaCSFunction(set_m_UserPhotoCallback));
		L.RegVar("Instance", new LuaCSFunction(get_Instance), new LuaCSFunction(set_Instance));
		L.EndClass();
	}

	/// <summary>
	/// Native Lua calls these static methods directly, and this attribute marks them for that on
	/// ahead-of-time compiled Mono and IL2CPP builds.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(System.IntPtr L)
	{
		try
		{
			// The only argument is the receiver, so Lua must use colon syntax, as in util:Init();
			// any other argument count makes CheckArgsCount fail.
			ToLua.CheckArgsCount(L, 1);
			FacebookUtil obj = (FacebookUtil)ToLua.CheckObject(L, 1, typeof(FacebookUtil));
			obj.Init();
			// Returning 0 tells Lua that no results were pushed.
			return 0;
		}
		catch (Exception e)
		{
			// The return value follows the Lua C-function convention and is returned as is.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Login(System.IntPtr L)
	{
		try
		{
			// Two arguments are expected, the receiver and a Lua function; CheckLuaFunction
			// rejects a slot 2 value that is not a function.
			ToLua.CheckArgsCount(L, 2);
			FacebookUtil obj = (FacebookUtil)ToLua.CheckObject(L, 1, typeof(FacebookUtil));
			LuaFunction func = ToLua.CheckLuaFunction(L, 2);
			obj.Login(func);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RefreshAccessToken(System.IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			FacebookUtil obj = (FacebookUtil)ToLua.CheckObject(L, 1, typeof(FacebookUtil));
			LuaFunction func = ToLua.CheckLuaFunction(L, 2);
			obj.RefreshAccessToken(func);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RequestUserPhoto(System.IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			FacebookUtil obj = (FacebookUtil)ToLua.CheckObject(L, 1, typeof(FacebookUtil));
			LuaFunction func = ToLua.CheckLuaFunction(L, 2);
			obj.RequestUserPhoto(func);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LogOut(System.IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			FacebookUtil obj = (FacebookUtil)ToLua.CheckObject(L, 1, typeof(FacebookUtil));
			obj.LogOut();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_LuaLoginCallBackFunc(System.IntPtr L)
	{
		object obj = null;

		try
		{
			// ToObject does no type check here, so a wrong type fails at the cast below, and a nil
			// receiver fails when the field is read. Either exception reaches the catch block.
			obj = ToLua.ToObject(L, 1);
			FacebookUtil facebookUtil = (FacebookUtil)obj;
			LuaFunction ret = facebookUtil.m_LuaLoginCallBackFunc;
			ToLua.Push(L, ret);
			// The stored function, or nil, is the single result.
			return 1;
		}
		catch (Exception e)
		{
			// obj and a nil-index message are passed to toluaL_exception along with the exception.
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index m_LuaLoginCallBackFunc on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_RefreshTokenCallback(System.IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			FacebookUtil facebookUtil = (FacebookUtil)obj;
			LuaFunction ret = facebookUtil.m_RefreshTokenCallback;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index m_RefreshTokenCallback on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_UserPhotoCallback(System.IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			FacebookUtil facebookUtil = (FacebookUtil)obj;
			LuaFunction ret = facebookUtil.m_UserPhotoCallback;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index m_UserPhotoCallback on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(System.IntPtr L)
	{
		try
		{
			// Instance is static, so no stack argument is read, and the current value is pushed
			// through PushSealed.
			ToLua.PushSealed(L, FacebookUtil.Instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_LuaLoginCallBackFunc(System.IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			FacebookUtil facebookUtil = (FacebookUtil)obj;
			// In a setter, slot 1 holds the instance and slot 2 holds the new value, which must be
			// a function.
			LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			facebookUtil.m_LuaLoginCallBackFunc = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index m_LuaLoginCallBackFunc on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_RefreshTokenCallback(System.IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			FacebookUtil facebookUtil = (FacebookUtil)obj;
			LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			facebookUtil.m_RefreshTokenCallback = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index m_RefreshTokenCallback on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_UserPhotoCallback(System.IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			FacebookUtil facebookUtil = (FacebookUtil)obj;
			LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			facebookUtil.m_UserPhotoCallback = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index m_UserPhotoCallback on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Instance(System.IntPtr L)
	{
		try
		{
			// The value comes from slot 2, and slot 1 is not read because the assignment is
			// static.
			FacebookUtil arg0 = (FacebookUtil)ToLua.CheckObject(L, 2, typeof(FacebookUtil));
			FacebookUtil.Instance = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
