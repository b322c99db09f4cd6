/*
 * Binds LuaHttpRequest into a ToLua LuaState. Register puts a constructor, AddHeader, AddField and
 * Do on the class table. Each callback checks its arguments on the Lua stack, forwards them to the
 * C# object and returns how many values it pushed. Every callback catches exceptions and raises
 * them as Lua errors through toluaL_exception.
 */
using System;
using LuaInterface;

/// <summary>
/// Exposes LuaHttpRequest to Lua: LuaHttpRequest.New(url [, method [, func]]), then
/// req:AddHeader(k, v), req:AddField(k, v) and req:Do(); func is called with (code, body).
/// </summary>
public class LuaHttpRequestWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(LuaHttpRequest), typeof(System.Object), null);
		L.RegFunction("New", _CreateLuaHttpRequest);
		L.RegFunction("AddHeader", AddHeader);
		L.RegFunction("AddField", AddField);
		L.RegFunction("Do", Do);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateLuaHttpRequest(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// Accepts one to three arguments. New(url, "post") gives method "post" and no
			// callback, while New(url) falls back to "get"; zero or four or more arguments raise a
			// Lua error.
			if (count < 1 || count > 3)
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: LuaHttpRequest.New");
			}
			string arg0 = ToLua.CheckString(L, 1);
			string arg1 = count >= 2 ? ToLua.CheckString(L, 2) : "get";
			LuaFunction arg2 = count == 3 ? ToLua.CheckLuaFunction(L, 3) : null;
			ToLua.PushObject(L, new LuaHttpRequest(arg0, arg1, arg2));
			// Returns 1 because the wrapped request is the only value pushed onto the stack.
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddHeader(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			LuaHttpRequest obj = (LuaHttpRequest)ToLua.CheckObject<LuaHttpRequest>(L, 1);
			obj.AddHeader(ToLua.CheckString(L, 2), ToLua.CheckString(L, 3));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddField(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			LuaHttpRequest obj = (LuaHttpRequest)ToLua.CheckObject<LuaHttpRequest>(L, 1);
			obj.AddField(ToLua.CheckString(L, 2), ToLua.CheckString(L, 3));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Do(IntPtr L)
	{
		try
		{
			// Lua's req:Do() passes only req itself, so exactly one stack value is expected.
			ToLua.CheckArgsCount(L, 1);
			LuaHttpRequest obj = (LuaHttpRequest)ToLua.CheckObject<LuaHttpRequest>(L, 1);
			obj.Do();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
