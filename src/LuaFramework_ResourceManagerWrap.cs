/*
 * Exposes the ResourceManager to Lua scripts through ToLua. Register declares the class with
 * Manager as its base and binds each Lua name to a static callback in this class. For instance
 * calls, each callback reads the ResourceManager from Lua stack index 1 and its arguments from
 * index 2 upward, calls the matching C# member, pushes any result and returns how many values it
 * pushed. Every C# exception is caught and turned into a Lua error by toluaL_exception.
 * LoadAudioClip and UnloadAssetBundle choose an overload from the argument count and types; the
 * other methods demand an exact count.
 */
using System;
using System.Collections.Generic;
using LuaFramework;
using LuaInterface;
using UnityEngine;

public class LuaFramework_ResourceManagerWrap
{
	public LuaFramework_ResourceManagerWrap()
	{
	}

	/// <summary>
	/// BeginClass and EndClass bracket every RegFunction and RegVar call, so any new binding has to
	/// be registered between them.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Passing Manager as the base type registers this class as deriving from Manager's
		// binding, so the Lua side can reach members declared on the base.
		L.BeginClass(typeof(ResourceManager), typeof(Manager), null);
		L.RegFunction("Initialize", new LuaCSFunction(LuaFramework_ResourceManagerWrap.Initialize));
		L.RegFunction("LoadPrefab", new LuaCSFunction(LuaFramework_ResourceManagerWrap.LoadPrefab));
		L.RegFunction("LoadSprite", new LuaCSFunction(LuaFramework_ResourceManagerWrap.LoadSprite));
		L.RegFunction("GetLoadedAssetBundle", new LuaCSFunction(LuaFramework_ResourceManagerWrap.GetLoadedAssetBundle));
		L.RegFunction("LoadPrefabOnLoadedAssertBundle", new LuaCSFunction(LuaFramework_ResourceManagerWrap.LoadPrefabOnLoadedAssertBundle));
		L.RegFunction("LoadAudioClip", new LuaCSFunction(LuaFramework_ResourceManagerWrap.LoadAudioClip));
		L.RegFunction("LoadAudioMixer", new LuaCSFunction(LuaFramework_ResourceManagerWrap.LoadAudioMixer));
		L.RegFunction("UnloadAssetBundle", new LuaCSFunction(LuaFramework_ResourceManagerWrap.UnloadAssetBundle));
		L.RegFunction("GetLoadAssetBundleForUnload", new LuaCSFunction(LuaFramework_ResourceManagerWrap.GetLoadAssetBundleForUnload));
		L.RegFunction("PrintLoadedAssertBundleNames", new LuaCSFunction(LuaFramework_ResourceManagerWrap.PrintLoadedAssertBundleNames));
		L.RegFunction("IsManifestLoaded", new LuaCSFunction(LuaFramework_ResourceManagerWrap.IsManifestLoaded));
		// __eq routes Lua's == for two managers through op_Equality below, and __tostring uses
		// ToLua's shared string conversion.
		L.RegFunction("__eq", new LuaCSFunction(LuaFramework_ResourceManagerWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Each RegVar pairs a getter and a setter callback, so reading the name from Lua runs
		// get_X and assigning it runs set_X.
		L.RegVar("IsInitialized", new LuaCSFunction(LuaFramework_ResourceManagerWrap.get_IsInitialized), new LuaCSFunction(LuaFramework_ResourceManagerWrap.set_IsInitialized));
		L.RegVar("m_Dependencies", new LuaCSFunction(LuaFramework_ResourceManagerWrap.get_m_Dependencies), new LuaCSFunction(LuaFramework_ResourceManagerWrap.set_m_Dependencies));
		L.RegVar("m_LoadedAssetBundles", new LuaCSFunction(LuaFramework_ResourceManagerWrap.get_m_LoadedAssetBundles), new LuaCSFunction(LuaFramework_ResourceManagerWrap.set_m_LoadedAssetBundles));
		L.RegVar("m_assets", new LuaCSFunction(LuaFramework_ResourceManagerWrap.get_m_assets), new LuaCSFunction(LuaFramework_ResourceManagerWrap.set_m_assets));
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the static method as a native callback, which ahead-of-time compiled
	/// platforms need before the method can be handed to Lua as a function pointer.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Initialize(IntPtr L)
	{
		int result;
		try
		{
			// CheckArgsCount raises a Lua error unless exactly three values are on the stack: the
			// manager at 1, the manifest name at 2 and the completion callback at 3.
			ToLua.CheckArgsCount(L, 3);
			ResourceManager resourceManager = (ResourceManager)ToLua.CheckObject<ResourceManager>(L, 1);
			string manifestName = ToLua.CheckString(L, 2);
			// CheckDelegate turns the value at index 3 into a C# Action, so Lua code can supply
			// the completion callback.
			Action onComplete = (Action)ToLua.CheckDelegate<Action>(L, 3);
			resourceManager.Initialize(manifestName, onComplete);
			// The return value is the number of results pushed back to Lua; zero means the Lua
			// call returns nothing.
			result = 0;
		}
		catch (Exception e)
		{
			// Catching here keeps a managed exception from unwinding through the native Lua call;
			// toluaL_exception raises it as a Lua error and its return value becomes the result.
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadPrefab(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			ResourceManager resourceManager = (ResourceManager)ToLua.CheckObject<ResourceManager>(L, 1);
			string assetBundleName = ToLua.CheckString(L, 2);
			// CheckStringArray raises an error unless index 3 converts to a string array; the
			// array and the Lua callback at index 4 are passed to LoadPrefab unchanged.
			string[] array = ToLua.CheckStringArray(L, 3);
			LuaFunction func = ToLua.CheckLuaFunction(L, 4);
			resourceManager.LoadPrefab(assetBundleName, array, func);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadSprite(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			ResourceManager resourceManager = (ResourceManager)ToLua.CheckObject<ResourceManager>(L, 1);
			string assetBundleName = ToLua.CheckString(L, 2);
			string[] array = ToLua.CheckStringArray(L, 3);
			LuaFunction func = ToLua.CheckLuaFunction(L, 4);
			resourceManager.LoadSprite(assetBundleName, array, func);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetLoadedAssetBundle(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ResourceManager resourceManager = (ResourceManager)ToLua.CheckObject<ResourceManager>(L, 1);
			string abName = ToLua.CheckString(L, 2);
			AssetBundleInfo assetBundleInfo = resourceManager.GetLoadedAssetBundle(abName);
			// The AssetBundleInfo is pushed as one value, so the function returns 1.
			ToLua.PushObject(L, assetBundleInfo);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadPrefabOnLoadedAssertBundle(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ResourceManager resourceManager = (ResourceManager)ToLua.CheckObject<ResourceManager>(L, 1);
			string assetbundleFilePath = ToLua.CheckString(L, 2);
			string assetName = ToLua.CheckString(L, 3);
			GameObject o = resourceManager.LoadPrefabOnLoadedAssertBundle(assetbundleFilePath, assetName);
			// The GameObject from the loaded bundle is pushed with PushSealed as the single
			// result.
			ToLua.PushSealed(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadAudioClip(IntPtr L)
	{
		int result;
		try
		{
			// lua_gettop gives the argument count; together with the types at indices 3 and 4 it
			// picks one of four LoadAudioClip overloads.
			int count = LuaDLL.lua_gettop(L);
			// Branches are tried in order and the first match wins: a string array before a single
			// string, and a LuaFunction before an Action<Object[]> delegate. Example: (manager,
			// "sfx", {"a","b"}, function) matches here and calls the string[]/LuaFunction
			// overload.
			if (count == 4 && TypeChecker.CheckTypes<string[], LuaFunction>(L, 3))
			{
				ResourceManager resourceManager = (ResourceManager)ToLua.CheckObject<ResourceManager>(L, 1);
				string abName = ToLua.CheckString(L, 2);
				// TypeChecker has already checked indices 3 and 4, so the unchecked To* readers
				// are used there; the manager and bundle name still go through Check* calls.
				string[] paths = ToLua.ToStringArray(L, 3);
				LuaFunction func = ToLua.ToLuaFunction(L, 4);
				resourceManager.LoadAudioClip(abName, paths, func);
				result = 0;
			}
			else if (count == 4 && TypeChecker.CheckTypes<string[], Action<UnityEngine.Object[]>>(L, 3))
			{
				ResourceManager resourceManager = (ResourceManager)ToLua.CheckObject<ResourceManager>(L, 1);
				string abName = ToLua.CheckString(L, 2);
				string[] paths = ToLua.ToStringArray(L, 3);
				// ToObject reads index 4 as an existing C# object and the cast turns it into the
				// Action<Object[]> callback.
				Action<UnityEngine.Object[]> action = (Action<UnityEngine.Object[]>)ToLua.ToObject(L, 4);
				resourceManager.LoadAudioClip(abName, paths, action);
				result = 0;
			}
			else if (count == 4 && TypeChecker.CheckTypes<string, LuaFunction>(L, 3))
			{
				ResourceManager resourceManager = (ResourceManager)ToLua.CheckObject<ResourceManager>(L, 1);
				string abName = ToLua.CheckString(L, 2);
				string path = ToLua.ToString(L, 3);
				LuaFunction func = ToLua.ToLuaFunction(L, 4);
				resourceManager.LoadAudioClip(abName, path, func);
				result = 0;
			}
			else if (count == 4 && TypeChecker.CheckTypes<string, Action<UnityEngine.Object[]>>(L, 3))
			{
				ResourceManager resourceManager = (ResourceManager)ToLua.CheckObject<ResourceManager>(L, 1);
				string abName = ToLua.CheckString(L, 2);
				string path = ToLua.ToString(L, 3);
				Action<UnityEngine.Object[]> action = (Action<UnityEngine.Object[]>)ToLua.ToObject(L, 4);
				resourceManager.LoadAudioClip(abName, path, action);
				result = 0;
			}
			else
			{
				// No branch matched, so a Lua error naming the method is raised and no overload is
				// called.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.ResourceManager.LoadAudioClip");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadAudioMixer(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			ResourceManager resourceManager = (ResourceManager)ToLua.CheckObject<ResourceManager>(L, 1);
			string assetBundleName = ToLua.CheckString(L, 2);
			string[] assetPath = ToLua.CheckStringArray(L, 3);
			// LoadAudioMixer accepts only the Action<Object[]> form of callback, converted through
			// CheckDelegate, and no LuaFunction form.
			Action<UnityEngine.Object[]> func = (Action<UnityEngine.Object[]>)ToLua.CheckDelegate<Action<UnityEngine.Object[]>>(L, 4);
			resourceManager.LoadAudioMixer(assetBundleName, assetPath, func);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UnloadAssetBundle(IntPtr L)
	{
		int result;
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// With two arguments the method is called with false as its second argument; a third
			// argument is passed through in its place.
			if (count == 2)
			{
				ResourceManager resourceManager = (ResourceManager)ToLua.CheckObject<ResourceManager>(L, 1);
				string bundleName = ToLua.CheckString(L, 2);
				resourceManager.UnloadAssetBundle(bundleName, false);
				result = 0;
			}
			else if (count == 3)
			{
				ResourceManager resourceManager = (ResourceManager)ToLua.CheckObject<ResourceManager>(L, 1);
				string bundleName = ToLua.CheckString(L, 2);
				// luaL_checkboolean raises a Lua error if argument 3 is not a boolean.
				bool destory = LuaDLL.luaL_checkboolean(L, 3);
				resourceManager.UnloadAssetBundle(bundleName, destory);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.ResourceManager.UnloadAssetBundle");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetLoadAssetBundleForUnload(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ResourceManager resourceManager = (ResourceManager)ToLua.CheckObject<ResourceManager>(L, 1);
			string bundleName = ToLua.CheckString(L, 2);
			AssetBundleInfo assetBundleInfo = resourceManager.GetLoadAssetBundleForUnload(bundleName);
			// The AssetBundleInfo from GetLoadAssetBundleForUnload is pushed as the single result.
			ToLua.PushObject(L, assetBundleInfo);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PrintLoadedAssertBundleNames(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ResourceManager resourceManager = (ResourceManager)ToLua.CheckObject<ResourceManager>(L, 1);
			resourceManager.PrintLoadedAssertBundleNames();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsManifestLoaded(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ResourceManager resourceManager = (ResourceManager)ToLua.CheckObject<ResourceManager>(L, 1);
			bool b = resourceManager.IsManifestLoaded();
			// The flag is pushed as a Lua boolean, giving one result.
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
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
			// ToObject does no type check, so an argument that is not a UnityEngine.Object makes
			// the cast throw, and the catch reports it as a Lua error.
			UnityEngine.Object x = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object y = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// This uses UnityEngine.Object's equality operator, under which a destroyed object
			// compares equal to null, not only reference identity.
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

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_IsInitialized(IntPtr L)
	{
		// obj is declared outside the try so the catch can pass whatever was read at index 1 to
		// toluaL_exception along with the nil-index message.
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			ResourceManager resourceManager = (ResourceManager)obj;
			bool b = resourceManager.IsInitialized;
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index IsInitialized on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_m_Dependencies(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			ResourceManager resourceManager = (ResourceManager)obj;
			// The manager's dictionary is handed to Lua with PushSealed as the single result.
			Dictionary<string, string[]> o = resourceManager.m_Dependencies;
			ToLua.PushSealed(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index m_Dependencies on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_m_LoadedAssetBundles(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			ResourceManager resourceManager = (ResourceManager)obj;
			Dictionary<string, AssetBundleInfo> o = resourceManager.m_LoadedAssetBundles;
			ToLua.PushSealed(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index m_LoadedAssetBundles on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_m_assets(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			ResourceManager resourceManager = (ResourceManager)obj;
			Dictionary<string, UnityEngine.Object> o = resourceManager.m_assets;
			ToLua.PushSealed(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index m_assets on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_IsInitialized(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			ResourceManager resourceManager = (ResourceManager)obj;
			// Argument 1 is the manager and argument 2 the value being assigned; luaL_checkboolean
			// rejects anything but a boolean with a Lua error.
			bool isInitialized = LuaDLL.luaL_checkboolean(L, 2);
			resourceManager.IsInitialized = isInitialized;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index IsInitialized on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_m_Dependencies(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			ResourceManager resourceManager = (ResourceManager)obj;
			// CheckObject with an explicit type raises an error unless argument 2 holds a
			// Dictionary of exactly this generic type; the assignment then replaces the manager's
			// whole dictionary reference.
			Dictionary<string, string[]> m_Dependencies = (Dictionary<string, string[]>)ToLua.CheckObject(L, 2, typeof(Dictionary<string, string[]>));
			resourceManager.m_Dependencies = m_Dependencies;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index m_Dependencies on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_m_LoadedAssetBundles(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			ResourceManager resourceManager = (ResourceManager)obj;
			// Same as the other dictionary setters: the whole map of loaded bundle info is
			// replaced by the checked argument.
			Dictionary<string, AssetBundleInfo> m_LoadedAssetBundles = (Dictionary<string, AssetBundleInfo>)ToLua.CheckObject(L, 2, typeof(Dictionary<string, AssetBundleInfo>));
			resourceManager.m_LoadedAssetBundles = m_LoadedAssetBundles;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index m_LoadedAssetBundles on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_m_assets(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			ResourceManager resourceManager = (ResourceManager)obj;
			// The asset map is replaced as a whole by the Dictionary checked at argument 2.
			Dictionary<string, UnityEngine.Object> m_assets = (Dictionary<string, UnityEngine.Object>)ToLua.CheckObject(L, 2, typeof(Dictionary<string, UnityEngine.Object>));
			resourceManager.m_assets = m_assets;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index m_assets on a nil value");
		}
		return result;
	}
}
