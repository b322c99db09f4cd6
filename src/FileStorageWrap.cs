/*
 * Exposes the FileStorage class to Lua scripts through the tolua binding layer. Register declares
 * the Lua-visible class and maps each Lua name to a static callback. Each callback reads its
 * arguments from the Lua stack, calls the matching FileStorage member, pushes any results and
 * returns how many values it pushed. Instance callbacks expect the FileStorage object itself in
 * stack slot 1, so Lua calls them with colon syntax. A C# exception thrown in a callback is caught
 * and turned into a Lua error rather than escaping into native code.
 */
using System;
using LuaInterface;
using UnityEngine;

namespace FileStorage {
public class FileStorageWrap
{
	public static void Register(LuaState L)
	{
		// Every RegFunction and RegVar call must sit between BeginClass and EndClass, which open
		// and close the Lua table for FileStorage.
		L.BeginClass(typeof(FileStorage), typeof(object), null);
		L.RegFunction("Create", new LuaCSFunction(FileStorageWrap.Create));
		L.RegFunction("InitFileInfo", new LuaCSFunction(FileStorageWrap.InitFileInfo));
		L.RegFunction("ConvertToStorageLocal", new LuaCSFunction(FileStorageWrap.ConvertToStorageLocal));
		L.RegFunction("Contains", new LuaCSFunction(FileStorageWrap.Contains));
		L.RegFunction("Add", new LuaCSFunction(FileStorageWrap.Add));
		L.RegFunction("TryGet", new LuaCSFunction(FileStorageWrap.TryGet));
		L.RegFunction("DeleteAll", new LuaCSFunction(FileStorageWrap.DeleteAll));
		// Lua's FileStorage.New maps to the constructor wrapper rather than to a C# method of that
		// name.
		L.RegFunction("New", new LuaCSFunction(FileStorageWrap._CreateFileStorage));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Passing null as the setter makes these four properties read-only from Lua, since no
		// handler exists for assigning them.
		L.RegVar("Name", new LuaCSFunction(FileStorageWrap.get_Name), null);
		L.RegVar("Directory", new LuaCSFunction(FileStorageWrap.get_Directory), null);
		L.RegVar("Space", new LuaCSFunction(FileStorageWrap.get_Space), null);
		L.RegVar("CurrentSpace", new LuaCSFunction(FileStorageWrap.get_CurrentSpace), null);
		L.EndClass();
	}

	/// <summary>
	/// The attribute lets native Lua code call this static method back under ahead-of-time
	/// compilation.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateFileStorage(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			// Only exactly two arguments are accepted, a string followed by a 64-bit integer; any
			// other count raises a Lua error without constructing anything.
			if (num == 2)
			{
				string arg = ToLua.CheckString(L, 1);
				long arg2 = LuaDLL.tolua_checkint64(L, 2);
				FileStorage obj = new FileStorage(arg, arg2);
				ToLua.PushObject(L, obj);
				// One value, the new object, was pushed, so Lua receives it as the result of New.
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: FileStorage.New");
			}
		}
		catch (Exception e)
		{
			// toluaL_exception raises the caught exception as a Lua error, and its return value is
			// what the callback hands back.
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Create(IntPtr L)
	{
		int result;
		try
		{
			// The count includes the object in slot 1, so Lua supplies one real argument, the
			// directory name.
			ToLua.CheckArgsCount(L, 2);
			FileStorage fileStorage = (FileStorage)ToLua.CheckObject<FileStorage>(L, 1);
			string directoryName = ToLua.CheckString(L, 2);
			fileStorage.Create(directoryName);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitFileInfo(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			FileStorage fileStorage = (FileStorage)ToLua.CheckObject<FileStorage>(L, 1);
			fileStorage.InitFileInfo();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ConvertToStorageLocal(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			FileStorage fileStorage = (FileStorage)ToLua.CheckObject<FileStorage>(L, 1);
			string path = ToLua.CheckString(L, 2);
			string s = fileStorage.ConvertToStorageLocal(path);
			LuaDLL.lua_pushstring(L, s);
			// The converted path goes back to Lua as a single string.
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Contains(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			FileStorage fileStorage = (FileStorage)ToLua.CheckObject<FileStorage>(L, 1);
			string loadPath = ToLua.CheckString(L, 2);
			bool b = fileStorage.Contains(loadPath);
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
	private static int Add(IntPtr L)
	{
		int result;
		try
		{
			// After the object, Add needs two strings in order: the load path, then the save path.
			ToLua.CheckArgsCount(L, 3);
			FileStorage fileStorage = (FileStorage)ToLua.CheckObject<FileStorage>(L, 1);
			string loadPath = ToLua.CheckString(L, 2);
			string savePath = ToLua.CheckString(L, 3);
			fileStorage.Add(loadPath, savePath);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int TryGet(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			FileStorage fileStorage = (FileStorage)ToLua.CheckObject<FileStorage>(L, 1);
			string loadPath = ToLua.CheckString(L, 2);
			StorageFileInfo obj = null;
			bool b = fileStorage.TryGet(loadPath, out obj);
			// Lua gets two return values in this order: the boolean from TryGet, then the
			// StorageFileInfo it produced.
			LuaDLL.lua_pushboolean(L, b);
			ToLua.PushObject(L, obj);
			result = 2;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DeleteAll(IntPtr L)
	{
		int result;
		try
		{
			// DeleteAll takes nothing beyond the object itself.
			ToLua.CheckArgsCount(L, 1);
			FileStorage fileStorage = (FileStorage)ToLua.CheckObject<FileStorage>(L, 1);
			fileStorage.DeleteAll();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Name(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			// Getters use ToObject rather than CheckObject, so a nil receiver reaches the cast as
			// null and the property access throws; the catch then reports it with a message naming
			// the property.
			obj = ToLua.ToObject(L, 1);
			FileStorage fileStorage = (FileStorage)obj;
			string s = fileStorage.Name;
			LuaDLL.lua_pushstring(L, s);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index Name on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Directory(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FileStorage fileStorage = (FileStorage)obj;
			string s = fileStorage.Directory;
			LuaDLL.lua_pushstring(L, s);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index Directory on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Space(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FileStorage fileStorage = (FileStorage)obj;
			long n = fileStorage.Space;
			// Pushed with tolua_pushint64 so the value keeps its full 64-bit width in Lua.
			LuaDLL.tolua_pushint64(L, n);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index Space on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_CurrentSpace(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FileStorage fileStorage = (FileStorage)obj;
			long n = fileStorage.CurrentSpace;
			// Same 64-bit push as Space.
			LuaDLL.tolua_pushint64(L, n);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index CurrentSpace on a nil value");
		}
		return result;
	}
}
}
