/*
 * Binds the DownloadManager singleton to Lua through ToLua. Register declares the class with
 * Singleton<DownloadManager> as its base, then maps each Lua-visible name to a static callback.
 * Every callback reads its arguments from the Lua stack, with the manager instance at index 1 as
 * in a colon call, and forwards them to the matching DownloadManager method. It then pushes any
 * results and returns how many values it pushed. Errors from argument checks or from the manager
 * are caught and turned into Lua errors through toluaL_exception, so no C# exception escapes into
 * the native Lua runtime.
 */
using System;
using LuaInterface;

public class DownloadManagerWrap
{
	public static void Register(LuaState L)
	{
		// The singleton type is passed as the base class, and the third argument is left null.
		L.BeginClass(typeof(DownloadManager), typeof(MyGame.GameObjects.Components.Singleton<DownloadManager>), null);
		L.RegFunction("Download", new LuaCSFunction(DownloadManagerWrap.Download));
		L.RegFunction("RepalceCallBackOfDownload", new LuaCSFunction(DownloadManagerWrap.RepalceCallBackOfDownload));
		L.RegFunction("QueryDownloadState", new LuaCSFunction(DownloadManagerWrap.QueryDownloadState));
		L.RegFunction("PauseDownload", new LuaCSFunction(DownloadManagerWrap.PauseDownload));
		L.RegFunction("ResumeDownload", new LuaCSFunction(DownloadManagerWrap.ResumeDownload));
		L.RegFunction("StopDownload", new LuaCSFunction(DownloadManagerWrap.StopDownload));
		L.RegFunction("StartImmediately", new LuaCSFunction(DownloadManagerWrap.StartImmediately));
		L.RegFunction("ShowOrHideDebuggerGUI", new LuaCSFunction(DownloadManagerWrap.ShowOrHideDebuggerGUI));
		// Hooks Lua's == on these userdata to op_Equality below instead of the default userdata
		// comparison.
		L.RegFunction("__eq", new LuaCSFunction(DownloadManagerWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// debugger gets both a getter and a setter, so Lua can read the manager's debugger and
		// also assign it.
		L.RegVar("debugger", new LuaCSFunction(DownloadManagerWrap.get_debugger), new LuaCSFunction(DownloadManagerWrap.set_debugger));
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback marks the method as a native callback so ahead-of-time compiled builds
	/// can call it from Lua. The method picks one Download call from the argument count, self
	/// included. Four arguments give priority 0 and no callbacks, and five add the priority. Six to
	/// eight add the progress, success and failure callbacks in that order, and each missing one is
	/// passed as null. For example, manager:Download(base, detail, path, 2) arrives as five values
	/// and calls Download(base, detail, path, 2, null, null, null). The returned DownloadWorker is
	/// pushed as the single result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Download(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				DownloadManager downloadManager = (DownloadManager)ToLua.CheckObject<DownloadManager>(L, 1);
				string urlBase = ToLua.CheckString(L, 2);
				string urlDetail = ToLua.CheckString(L, 3);
				string localPath = ToLua.CheckString(L, 4);
				DownloadWorker o = downloadManager.Download(urlBase, urlDetail, localPath, 0, null, null, null);
				ToLua.PushObject(L, o);
				result = 1;
			}
			else if (num == 5)
			{
				DownloadManager downloadManager2 = (DownloadManager)ToLua.CheckObject<DownloadManager>(L, 1);
				string urlBase = ToLua.CheckString(L, 2);
				string urlDetail = ToLua.CheckString(L, 3);
				string localPath = ToLua.CheckString(L, 4);
				int priority;
				// The int cast truncates the Lua number toward zero, so a priority of 2.7 becomes
				// 2.
				priority = (int)LuaDLL.luaL_checknumber(L, 5);
				DownloadWorker o2 = downloadManager2.Download(urlBase, urlDetail, localPath, priority, null, null, null);
				ToLua.PushObject(L, o2);
				result = 1;
			}
			else if (num == 6)
			{
				DownloadManager downloadManager3 = (DownloadManager)ToLua.CheckObject<DownloadManager>(L, 1);
				string urlBase = ToLua.CheckString(L, 2);
				string urlDetail = ToLua.CheckString(L, 3);
				string localPath = ToLua.CheckString(L, 4);
				int priority;
				priority = (int)LuaDLL.luaL_checknumber(L, 5);
				// CheckDelegate turns the Lua function at this index into a C# Action, which the
				// manager receives as the progress callback.
				Action<DownloadProgressChangedEventArg> action = (Action<DownloadProgressChangedEventArg>)ToLua.CheckDelegate<Action<DownloadProgressChangedEventArg>>(L, 6);
				DownloadWorker o3 = downloadManager3.Download(urlBase, urlDetail, localPath, priority, action, null, null);
				ToLua.PushObject(L, o3);
				result = 1;
			}
			else if (num == 7)
			{
				DownloadManager downloadManager4 = (DownloadManager)ToLua.CheckObject<DownloadManager>(L, 1);
				string urlBase = ToLua.CheckString(L, 2);
				string urlDetail = ToLua.CheckString(L, 3);
				string localPath = ToLua.CheckString(L, 4);
				int priority;
				priority = (int)LuaDLL.luaL_checknumber(L, 5);
				Action<DownloadProgressChangedEventArg> action2 = (Action<DownloadProgressChangedEventArg>)ToLua.CheckDelegate<Action<DownloadProgressChangedEventArg>>(L, 6);
				Action<DownloadSuccessedEventArg> action3 = (Action<DownloadSuccessedEventArg>)ToLua.CheckDelegate<Action<DownloadSuccessedEventArg>>(L, 7);
				DownloadWorker o4 = downloadManager4.Download(urlBase, urlDetail, localPath, priority, action2, action3, null);
				ToLua.PushObject(L, o4);
				result = 1;
			}
			else if (num == 8)
			{
				DownloadManager downloadManager5 = (DownloadManager)ToLua.CheckObject<DownloadManager>(L, 1);
				string urlBase = ToLua.CheckString(L, 2);
				string urlDetail = ToLua.CheckString(L, 3);
				string localPath = ToLua.CheckString(L, 4);
				int priority;
				priority = (int)LuaDLL.luaL_checknumber(L, 5);
				Action<DownloadProgressChangedEventArg> action4 = (Action<DownloadProgressChangedEventArg>)ToLua.CheckDelegate<Action<DownloadProgressChangedEventArg>>(L, 6);
				Action<DownloadSuccessedEventArg> action5 = (Action<DownloadSuccessedEventArg>)ToLua.CheckDelegate<Action<DownloadSuccessedEventArg>>(L, 7);
				Action<DownloadFailedEventArg> action6 = (Action<DownloadFailedEventArg>)ToLua.CheckDelegate<Action<DownloadFailedEventArg>>(L, 8);
				DownloadWorker o5 = downloadManager5.Download(urlBase, urlDetail, localPath, priority, action4, action5, action6);
				ToLua.PushObject(L, o5);
				result = 1;
			}
			else
			{
				// Any other count, such as a call with only self and two URLs, raises a Lua error
				// naming the method instead of filling in missing paths.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: DownloadManager.Download");
			}
		}
		catch (Exception e2)
		{
			// Converts the C# exception into a Lua error, so a failed argument check or manager
			// call surfaces in the calling Lua script.
			result = LuaDLL.toluaL_exception(L, e2, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Uses the same count-based dispatch as Download, but keyed by a single url. Two arguments
	/// pass null for all three callbacks, and three to five supply the progress, success and
	/// failure callbacks in order. The manager's boolean answer is pushed as the one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RepalceCallBackOfDownload(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 2)
			{
				DownloadManager downloadManager = (DownloadManager)ToLua.CheckObject<DownloadManager>(L, 1);
				string url;
				url = ToLua.CheckString(L, 2);
				bool flag = downloadManager.RepalceCallBackOfDownload(url, null, null, null);
				LuaDLL.lua_pushboolean(L, flag);
				result = 1;
			}
			else if (num == 3)
			{
				DownloadManager downloadManager2 = (DownloadManager)ToLua.CheckObject<DownloadManager>(L, 1);
				string url;
				url = ToLua.CheckString(L, 2);
				Action<DownloadProgressChangedEventArg> action = (Action<DownloadProgressChangedEventArg>)ToLua.CheckDelegate<Action<DownloadProgressChangedEventArg>>(L, 3);
				bool flag2 = downloadManager2.RepalceCallBackOfDownload(url, action, null, null);
				LuaDLL.lua_pushboolean(L, flag2);
				result = 1;
			}
			else if (num == 4)
			{
				DownloadManager downloadManager3 = (DownloadManager)ToLua.CheckObject<DownloadManager>(L, 1);
				string url;
				url = ToLua.CheckString(L, 2);
				Action<DownloadProgressChangedEventArg> action2 = (Action<DownloadProgressChangedEventArg>)ToLua.CheckDelegate<Action<DownloadProgressChangedEventArg>>(L, 3);
				Action<DownloadSuccessedEventArg> action3 = (Action<DownloadSuccessedEventArg>)ToLua.CheckDelegate<Action<DownloadSuccessedEventArg>>(L, 4);
				bool flag3 = downloadManager3.RepalceCallBackOfDownload(url, action2, action3, null);
				LuaDLL.lua_pushboolean(L, flag3);
				result = 1;
			}
			else if (num == 5)
			{
				DownloadManager downloadManager4 = (DownloadManager)ToLua.CheckObject<DownloadManager>(L, 1);
				string url;
				url = ToLua.CheckString(L, 2);
				Action<DownloadProgressChangedEventArg> action4 = (Action<DownloadProgressChangedEventArg>)ToLua.CheckDelegate<Action<DownloadProgressChangedEventArg>>(L, 3);
				Action<DownloadSuccessedEventArg> action5 = (Action<DownloadSuccessedEventArg>)ToLua.CheckDelegate<Action<DownloadSuccessedEventArg>>(L, 4);
				Action<DownloadFailedEventArg> action6 = (Action<DownloadFailedEventArg>)ToLua.CheckDelegate<Action<DownloadFailedEventArg>>(L, 5);
				bool flag4 = downloadManager4.RepalceCallBackOfDownload(url, action4, action5, action6);
				LuaDLL.lua_pushboolean(L, flag4);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: DownloadManager.RepalceCallBackOfDownload");
			}
		}
		catch (Exception e2)
		{
			result = LuaDLL.toluaL_exception(L, e2, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Returns two values to Lua: the boolean from the manager, then the DownloadQueryResult filled
	/// through the out parameter. A Lua caller therefore writes ok, info =
	/// manager:QueryDownloadState(url).
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int QueryDownloadState(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			DownloadManager downloadManager = (DownloadManager)ToLua.CheckObject<DownloadManager>(L, 1);
			string url;
			url = ToLua.CheckString(L, 2);
			DownloadQueryResult downloadQueryResult = null;
			bool flag = downloadManager.QueryDownloadState(url, out downloadQueryResult);
			LuaDLL.lua_pushboolean(L, flag);
			ToLua.PushObject(L, downloadQueryResult);
			result = 2;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Pause, resume and stop share one shape: exactly self and a url, forwarded to the manager.
	/// Nothing is pushed, and result 0 tells Lua the call returns no values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PauseDownload(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			DownloadManager downloadManager = (DownloadManager)ToLua.CheckObject<DownloadManager>(L, 1);
			string url;
			url = ToLua.CheckString(L, 2);
			downloadManager.PauseDownload(url);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Like PauseDownload, it needs exactly two values, self and the url of the download to resume.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ResumeDownload(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			DownloadManager downloadManager = (DownloadManager)ToLua.CheckObject<DownloadManager>(L, 1);
			string url;
			url = ToLua.CheckString(L, 2);
			downloadManager.ResumeDownload(url);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Also takes exactly self and a url; an extra or missing argument fails the count check before
	/// the manager is touched.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopDownload(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			DownloadManager downloadManager = (DownloadManager)ToLua.CheckObject<DownloadManager>(L, 1);
			string url;
			url = ToLua.CheckString(L, 2);
			downloadManager.StopDownload(url);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Takes self plus urlBase and urlDetail, the same two URL parts that Download accepts, and
	/// returns nothing to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StartImmediately(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			DownloadManager downloadManager = (DownloadManager)ToLua.CheckObject<DownloadManager>(L, 1);
			string urlBase;
			string urlDetail;
			urlBase = ToLua.CheckString(L, 2);
			urlDetail = ToLua.CheckString(L, 3);
			downloadManager.StartImmediately(urlBase, urlDetail);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Accepts only self; whether the GUI is shown or hidden is decided inside the manager.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShowOrHideDebuggerGUI(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DownloadManager downloadManager = (DownloadManager)ToLua.CheckObject<DownloadManager>(L, 1);
			downloadManager.ShowOrHideDebuggerGUI();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Compares through UnityEngine.Object's overloaded ==, which also treats a destroyed object as
	/// equal to null, rather than by raw reference. ToObject does not check the type, so a
	/// non-Object operand makes the cast throw, and the catch reports that as a Lua error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			bool b = obj == obj2;
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Getter for the debugger variable. obj is declared outside the try so the catch can hand the
	/// indexed value to toluaL_exception together with the nil-index message.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_debugger(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DownloadManager downloadManager = (DownloadManager)obj;
			DownloadDebugger downloadDebugger = downloadManager.debugger;
			// The cast to UnityEngine.Object selects the Push overload for Unity objects.
			ToLua.Push(L, (UnityEngine.Object)downloadDebugger);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index debugger on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_debugger(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DownloadManager downloadManager = (DownloadManager)obj;
			// CheckObject requires index 2 to hold a DownloadDebugger, so a value of another type
			// raises an error instead of being assigned.
			DownloadDebugger downloadDebugger = (DownloadDebugger)ToLua.CheckObject<DownloadDebugger>(L, 2);
			downloadManager.debugger = downloadDebugger;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index debugger on a nil value");
		}
		return result;
	}
}
