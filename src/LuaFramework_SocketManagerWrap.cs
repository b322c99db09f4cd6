/*
 * Exposes SocketManager to Lua through ToLua. Register binds names to static callbacks that read
 * arguments from the Lua stack, call SocketManager, push any result and return how many values
 * they pushed, raising C# exceptions as Lua errors. AddEvent is bound as a static call, so its
 * first argument is the event number rather than a manager instance. SendMessage combines
 * SocketManager's own network send with the SendMessage overloads Unity's Component provides,
 * picking one by argument count and types.
 */
using System;
using LuaFramework;
using LuaInterface;
using UnityEngine;

public class LuaFramework_SocketManagerWrap
{
	public LuaFramework_SocketManagerWrap()
	{
	}

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(SocketManager), typeof(Manager), null);
		L.RegFunction("AddEvent", new LuaCSFunction(LuaFramework_SocketManagerWrap.AddEvent));
		L.RegFunction("SendConnect", new LuaCSFunction(LuaFramework_SocketManagerWrap.SendConnect));
		L.RegFunction("Close", new LuaCSFunction(LuaFramework_SocketManagerWrap.Close));
		L.RegFunction("SendMessage", new LuaCSFunction(LuaFramework_SocketManagerWrap.SendMessage));
		L.RegFunction("__eq", new LuaCSFunction(LuaFramework_SocketManagerWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddEvent(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// luaL_checknumber returns a double, and the cast to int truncates toward zero, so 3.9
			// becomes 3.
			int ev = (int)LuaDLL.luaL_checknumber(L, 1);
			ByteBuffer buffer = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 2);
			SocketManager.AddEvent(ev, buffer);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SendConnect(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			SocketManager socketManager = (SocketManager)ToLua.CheckObject<SocketManager>(L, 1);
			string ipAdd = ToLua.CheckString(L, 2);
			// The port number from Lua is truncated to int the same way, so 8080.7 becomes 8080.
			int port = (int)LuaDLL.luaL_checknumber(L, 3);
			socketManager.SendConnect(ipAdd, port);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Close(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			SocketManager socketManager = (SocketManager)ToLua.CheckObject<SocketManager>(L, 1);
			socketManager.Close();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SendMessage(IntPtr L)
	{
		int result;
		try
		{
			// The argument count chooses the overload first; for three arguments, the types at
			// indices 2 and 3 then decide among three candidates in the order below.
			int count = LuaDLL.lua_gettop(L);
			if (count == 2)
			{
				// Casting to Component selects Unity's SendMessage with only a method name rather
				// than SocketManager's own SendMessage.
				SocketManager socketManager = (SocketManager)ToLua.CheckObject<SocketManager>(L, 1);
				string methodName = ToLua.CheckString(L, 2);
				((Component)socketManager).SendMessage(methodName);
				result = 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes<string, SendMessageOptions>(L, 2))
			{
				// The string plus SendMessageOptions form is tested before the string plus object
				// form, which comes later and takes any value at index 3.
				SocketManager socketManager = (SocketManager)ToLua.CheckObject<SocketManager>(L, 1);
				string methodName = ToLua.ToString(L, 2);
				SendMessageOptions options = (SendMessageOptions)ToLua.ToObject(L, 3);
				((Component)socketManager).SendMessage(methodName, options);
				result = 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes<ushort, string>(L, 2))
			{
				SocketManager socketManager = (SocketManager)ToLua.CheckObject<SocketManager>(L, 1);
				// A number at index 2 with a protocol name at 3 goes to SocketManager's own
				// SendMessage; the double from lua_tonumber is cast to ushort.
				ushort net = (ushort)LuaDLL.lua_tonumber(L, 2);
				string protoName = ToLua.ToString(L, 3);
				socketManager.SendMessage(net, protoName);
				result = 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes<string, object>(L, 2))
			{
				SocketManager socketManager = (SocketManager)ToLua.CheckObject<SocketManager>(L, 1);
				string methodName = ToLua.ToString(L, 2);
				object value = ToLua.ToVarObject(L, 3);
				((Component)socketManager).SendMessage(methodName, value);
				result = 0;
			}
			else if (count == 4)
			{
				// Four arguments go to Unity's three-parameter SendMessage; CheckObject raises an
				// error unless index 4 holds a SendMessageOptions value.
				SocketManager socketManager = (SocketManager)ToLua.CheckObject<SocketManager>(L, 1);
				string methodName = ToLua.CheckString(L, 2);
				object value = ToLua.ToVarObject(L, 3);
				SendMessageOptions options = (SendMessageOptions)ToLua.CheckObject(L, 4, typeof(SendMessageOptions));
				((Component)socketManager).SendMessage(methodName, value, options);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.SocketManager.SendMessage");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object x = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object y = (UnityEngine.Object)ToLua.ToObject(L, 2);
			bool b = x == y;
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
}
