/// <summary>
/// Exposes the static members of LuaFramework.Util to Lua scripts through the LuaInterface binding
/// layer. Register runs against a LuaState and ties each Lua-visible name to one of the private
/// static callbacks below. It also registers a constructor, a __tostring metamethod and three
/// read-only properties. Each callback checks the Lua arguments on the stack, converts them to C#
/// values, calls the matching Util member, pushes any result back, and returns how many values it
/// pushed. A C# exception thrown along the way is caught and turned into a Lua error by
/// toluaL_exception, so it does not unwind through the native Lua code that called in.
/// </summary>
public class LuaFramework_UtilWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Opens the class table for Util with System.Object as its base. The RegFunction and
		// RegVar calls that follow fill this table until EndClass closes it, so new bindings
		// belong between this call and EndClass.
		L.BeginClass(typeof(LuaFramework.Util), typeof(System.Object), null);
		// Each string is the name Lua scripts call, bound to the C# callback given beside it.
		// Renaming a string changes what scripts must call, not which C# method runs.
		L.RegFunction("GetClipLength", GetClipLength);
		L.RegFunction("Int", Int);
		L.RegFunction("Float", Float);
		L.RegFunction("Long", Long);
		L.RegFunction("Random", Random);
		L.RegFunction("Uid", Uid);
		L.RegFunction("GetTime", GetTime);
		L.RegFunction("Child", Child);
		L.RegFunction("Peer", Peer);
		L.RegFunction("md5", md5);
		L.RegFunction("md5file", md5file);
		L.RegFunction("ClearChild", ClearChild);
		L.RegFunction("ClearMemory", ClearMemory);
		L.RegFunction("ReadonlyAssetsPath", ReadonlyAssetsPath);
		L.RegFunction("GetFilePrefix", GetFilePrefix);
		L.RegFunction("GetFileText", GetFileText);
		L.RegFunction("Shock", Shock);
		L.RegFunction("Log", Log);
		L.RegFunction("LogWarning", LogWarning);
		L.RegFunction("CrashTest", CrashTest);
		L.RegFunction("LogError", LogError);
		L.RegFunction("QuitApplication", QuitApplication);
		L.RegFunction("CheckRuntimeFile", CheckRuntimeFile);
		L.RegFunction("ButtonBindClick", ButtonBindClick);
		L.RegFunction("ButtonUnbindClick", ButtonUnbindClick);
		L.RegFunction("GetButtonBindingID", GetButtonBindingID);
		L.RegFunction("RemoveButtonListener", RemoveButtonListener);
		L.RegFunction("AddSliderChangeCallBack", AddSliderChangeCallBack);
		L.RegFunction("AddScrollRectChangeCallBack", AddScrollRectChangeCallBack);
		L.RegFunction("RemoveScrollRectChangeCallBack", RemoveScrollRectChangeCallBack);
		L.RegFunction("CallMethod", CallMethod);
		L.RegFunction("NowMillisecond", NowMillisecond);
		L.RegFunction("UnixTimeToDate", UnixTimeToDate);
		L.RegFunction("SetSortingOrderRelative", SetSortingOrderRelative);
		L.RegFunction("FormatDateToMail", FormatDateToMail);
		L.RegFunction("CheckEnvironment", CheckEnvironment);
		L.RegFunction("Texture2Sprite", Texture2Sprite);
		L.RegFunction("IsFileExist", IsFileExist);
		L.RegFunction("IsPathRooted", IsPathRooted);
		L.RegFunction("IsPathRootedOnAndroidAssert", IsPathRootedOnAndroidAssert);
		L.RegFunction("WriteFileText", WriteFileText);
		L.RegFunction("ReadCryptedFileText", ReadCryptedFileText);
		L.RegFunction("ReadFromAndroidAssert", ReadFromAndroidAssert);
		L.RegFunction("GetRootDirectory", GetRootDirectory);
		L.RegFunction("GetStringLength", GetStringLength);
		L.RegFunction("ReadLocalSettingTXT", ReadLocalSettingTXT);
		L.RegFunction("ModifyLocalSettingTXT", ModifyLocalSettingTXT);
		L.RegFunction("ReadLocalOpenId", ReadLocalOpenId);
		L.RegFunction("ModifyLocalOpenId", ModifyLocalOpenId);
		L.RegFunction("SetGameNet", SetGameNet);
		L.RegFunction("GetGameNet", GetGameNet);
		L.RegFunction("ReplaceFile", ReplaceFile);
		L.RegFunction("StringStartsWith", StringStartsWith);
		L.RegFunction("StringEndsWith", StringEndsWith);
		L.RegFunction("StringContains", StringContains);
		L.RegFunction("GetDevMode", GetDevMode);
		L.RegFunction("MakeSureDirExist", MakeSureDirExist);
		L.RegFunction("GetAllFiles", GetAllFiles);
		// Lua creates instances with Util.New(), which is routed to _CreateLuaFramework_Util
		// rather than to a C# constructor name.
		L.RegFunction("New", _CreateLuaFramework_Util);
		// The __tostring metamethod lets Lua's tostring() on a Util instance use the shared ToLua
		// string conversion.
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// Passing null as the setter registers a getter only, so DataPath, NetAvailable and IsWifi
		// are readable from Lua but get no setter here.
		L.RegVar("DataPath", get_DataPath, null);
		L.RegVar("NetAvailable", get_NetAvailable, null);
		L.RegVar("IsWifi", get_IsWifi, null);
		// Closes the class table opened by BeginClass; it must come after the last registration
		// above.
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback marks this static method as one that native Lua code calls back into,
	/// which ahead-of-time compiled builds need in order to hand it over as a LuaCSFunction.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateLuaFramework_Util(System.IntPtr L)
	{
		try
		{
			// lua_gettop gives the number of arguments Lua passed. New accepts only zero, so a
			// call such as Util.New(x) takes the error branch.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				LuaFramework.Util obj = new LuaFramework.Util();
				// The new instance is pushed onto the Lua stack, and the returned 1 tells Lua that
				// one result is waiting there.
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				// luaL_throw raises a Lua error carrying this message instead of returning a
				// result count.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: LuaFramework.Util.New");
			}
		}
		catch (System.Exception e)
		{
			// Any C# exception from the constructor or the push becomes a Lua error here instead
			// of escaping the callback.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetClipLength(System.IntPtr L)
	{
		try
		{
			// CheckArgsCount rejects any call that does not pass exactly two arguments, before any
			// slot is read. A call with one or three arguments therefore fails here rather than
			// inside Util.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// CheckObject verifies that slot 1 holds an Animator and raises a Lua error otherwise.
			// The cast only retypes the returned reference.
			UnityEngine.Animator arg0 = (UnityEngine.Animator)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.Animator));
			System.String arg1 = LuaInterface.ToLua.CheckString(L, 2);
			System.Single o = LuaFramework.Util.GetClipLength(arg0, arg1);
			// The float result is widened to a double for Lua's number type, so a value such as
			// 1.5f arrives exactly as 1.5.
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Int(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// ToVarObject reads slot 1 as whatever C# object it maps to, without a type check. Any
			// Lua value reaches Util.Int, and Util decides how to convert it.
			System.Object arg0 = LuaInterface.ToLua.ToVarObject(L, 1);
			System.Int32 o = LuaFramework.Util.Int(arg0);
			// lua_pushinteger hands the Int32 result to Lua as an integer value.
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Float(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// Same untyped read as Int. Only the conversion inside Util.Float and the float return
			// type differ.
			System.Object arg0 = LuaInterface.ToLua.ToVarObject(L, 1);
			System.Single o = LuaFramework.Util.Float(arg0);
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Long(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// The argument is again taken untyped. Util.Long produces the 64-bit result pushed
			// below.
			System.Object arg0 = LuaInterface.ToLua.ToVarObject(L, 1);
			System.Int64 o = LuaFramework.Util.Long(arg0);
			// tolua_pushint64 pushes the value in ToLua's 64-bit form rather than as a plain Lua
			// number, because a double cannot hold every Int64 exactly: 9007199254740993 would
			// come back as 9007199254740992.
			LuaInterface.LuaDLL.tolua_pushint64(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Random(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// luaL_checknumber yields a double, which is narrowed to float here. For example, 0.1
			// becomes the nearest float, about 0.100000001, before Util.Random sees it. Both
			// bounds are narrowed the same way.
			System.Single arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			System.Single arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			System.Single o = LuaFramework.Util.Random(arg0, arg1);
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Uid(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// Exactly one argument is accepted. CheckString raises a Lua error when slot 1 cannot
			// be read as a string.
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			System.String o = LuaFramework.Util.Uid(arg0);
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetTime(System.IntPtr L)
	{
		try
		{
			// GetTime takes no arguments, so calling it with any argument raises an error instead
			// of ignoring the argument.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			System.Int64 o = LuaFramework.Util.GetTime();
			// Uses the same 64-bit push as Long, so large values keep every digit.
			LuaInterface.LuaDLL.tolua_pushint64(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Child(System.IntPtr L)
	{
		try
		{
			// Util.Child has two overloads, so the argument count and types are checked by hand
			// here to choose one, instead of by a single CheckArgsCount.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// The Transform overload is tried first: two arguments with a Transform in slot 1 and
			// a string in slot 2 select it.
			if (count == 2 && LuaInterface.TypeChecker.CheckTypes<UnityEngine.Transform, System.String>(L, 1))
			{
				// ToObject and ToString skip the checks that CheckObject and CheckString make,
				// because CheckTypes has just confirmed both slot types.
				UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.ToObject(L, 1);
				System.String arg1 = LuaInterface.ToLua.ToString(L, 2);
				UnityEngine.GameObject o = LuaFramework.Util.Child(arg0, arg1);
				// PushSealed pushes the resulting GameObject back as a single Lua value.
				LuaInterface.ToLua.PushSealed(L, o);
				return 1;
			}
			else if (count == 2 && LuaInterface.TypeChecker.CheckTypes<UnityEngine.GameObject, System.String>(L, 1))
			{
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.ToObject(L, 1);
				System.String arg1 = LuaInterface.ToLua.ToString(L, 2);
				UnityEngine.GameObject o = LuaFramework.Util.Child(arg0, arg1);
				LuaInterface.ToLua.PushSealed(L, o);
				return 1;
			}
			else
			{
				// Any other shape, such as three arguments or a number in slot 1, ends here with a
				// Lua error that names the method.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.Util.Child");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Peer(System.IntPtr L)
	{
		try
		{
			// Dispatches like Child: two arguments are required, the Transform overload is tested
			// first, and the GameObject overload second.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 2 && LuaInterface.TypeChecker.CheckTypes<UnityEngine.Transform, System.String>(L, 1))
			{
				UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.ToObject(L, 1);
				System.String arg1 = LuaInterface.ToLua.ToString(L, 2);
				UnityEngine.GameObject o = LuaFramework.Util.Peer(arg0, arg1);
				LuaInterface.ToLua.PushSealed(L, o);
				return 1;
			}
			else if (count == 2 && LuaInterface.TypeChecker.CheckTypes<UnityEngine.GameObject, System.String>(L, 1))
			{
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.ToObject(L, 1);
				System.String arg1 = LuaInterface.ToLua.ToString(L, 2);
				UnityEngine.GameObject o = LuaFramework.Util.Peer(arg0, arg1);
				LuaInterface.ToLua.PushSealed(L, o);
				return 1;
			}
			else
			{
				// Reached when neither overload matches the arguments on the stack.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.Util.Peer");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int md5(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// One string argument is passed straight to Util.md5, and its string result is pushed
			// back.
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			System.String o = LuaFramework.Util.md5(arg0);
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int md5file(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// Same shape as md5: one string in and one string out, with the work done by
			// Util.md5file.
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			System.String o = LuaFramework.Util.md5file(arg0);
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int ClearChild(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// The generic CheckObject<Transform> performs the same slot-type check as the
			// Type-based form used elsewhere.
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckObject<UnityEngine.Transform>(L, 1);
			LuaFramework.Util.ClearChild(arg0);
			// Returning 0 means nothing was pushed, so the Lua call yields no values.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int ClearMemory(System.IntPtr L)
	{
		try
		{
			// No arguments are accepted. The call only triggers Util.ClearMemory and returns
			// nothing to Lua.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			LuaFramework.Util.ClearMemory();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int ReadonlyAssetsPath(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// The string returned by Util.ReadonlyAssetsPath is pushed unchanged.
			System.String o = LuaFramework.Util.ReadonlyAssetsPath();
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetFilePrefix(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// GetFilePrefix takes no arguments and passes Util's string result straight through to
			// Lua.
			System.String o = LuaFramework.Util.GetFilePrefix();
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetFileText(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// The one string argument goes to Util.GetFileText, and the text it returns is pushed
			// as a Lua string.
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			System.String o = LuaFramework.Util.GetFileText(arg0);
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Shock(System.IntPtr L)
	{
		try
		{
			// No arguments are accepted and no values are returned.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			LuaFramework.Util.Shock();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Log(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// Each log wrapper takes exactly one string. Passing two values to Log raises an
			// argument-count error rather than logging the first.
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			LuaFramework.Util.Log(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int LogWarning(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// Same single-string contract as Log, forwarded to Util.LogWarning.
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			LuaFramework.Util.LogWarning(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int CrashTest(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// Takes no arguments. Whatever Util.CrashTest throws is converted to a Lua error by
			// the catch below.
			LuaFramework.Util.CrashTest();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int LogError(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// Same single-string contract as Log, forwarded to Util.LogError.
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			LuaFramework.Util.LogError(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int QuitApplication(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// Nothing is pushed after Util.QuitApplication returns.
			LuaFramework.Util.QuitApplication();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int CheckRuntimeFile(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// The Int32 status from Util.CheckRuntimeFile is pushed as a Lua integer.
			System.Int32 o = LuaFramework.Util.CheckRuntimeFile();
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int ButtonBindClick(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// This uses the Type-based CheckObject form. Like the generic form, it raises a Lua
			// error when slot 1 is not a GameObject.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			// The Int32 that Util.ButtonBindClick returns is pushed for the Lua caller.
			System.Int32 o = LuaFramework.Util.ButtonBindClick(arg0);
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int ButtonUnbindClick(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			// Same single-GameObject contract as ButtonBindClick, and it also returns an Int32 to
			// Lua.
			System.Int32 o = LuaFramework.Util.ButtonUnbindClick(arg0);
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetButtonBindingID(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// This wrapper requires a Button component, unlike the neighbouring button wrappers,
			// which take a GameObject.
			UnityEngine.UI.Button arg0 = (UnityEngine.UI.Button)LuaInterface.ToLua.CheckObject<UnityEngine.UI.Button>(L, 1);
			System.Int32 o = LuaFramework.Util.GetButtonBindingID(arg0);
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int RemoveButtonListener(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// Takes one GameObject and returns nothing to Lua.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			LuaFramework.Util.RemoveButtonListener(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int AddSliderChangeCallBack(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.UI.Slider arg0 = (UnityEngine.UI.Slider)LuaInterface.ToLua.CheckObject<UnityEngine.UI.Slider>(L, 1);
			// CheckLuaFunction wraps the Lua function in slot 2 as a LuaFunction object that C#
			// can hold and call later. The wrapper is handed to Util as is.
			LuaInterface.LuaFunction arg1 = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			LuaFramework.Util.AddSliderChangeCallBack(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int AddScrollRectChangeCallBack(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.UI.ScrollRect arg0 = (UnityEngine.UI.ScrollRect)LuaInterface.ToLua.CheckObject<UnityEngine.UI.ScrollRect>(L, 1);
			// Same contract as the slider version: a ScrollRect in slot 1 and a Lua function in
			// slot 2.
			LuaInterface.LuaFunction arg1 = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			LuaFramework.Util.AddScrollRectChangeCallBack(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int RemoveScrollRectChangeCallBack(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.UI.ScrollRect arg0 = (UnityEngine.UI.ScrollRect)LuaInterface.ToLua.CheckObject<UnityEngine.UI.ScrollRect>(L, 1);
			// A new LuaFunction wrapper is built here as well. Whether it matches the one given to
			// AddScrollRectChangeCallBack depends on how Util compares the two.
			LuaInterface.LuaFunction arg1 = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			LuaFramework.Util.RemoveScrollRectChangeCallBack(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int CallMethod(System.IntPtr L)
	{
		try
		{
			// There is no CheckArgsCount because CallMethod is variadic. The raw count sizes the
			// trailing-argument array instead.
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			// The first two arguments must be strings. Fewer than two arguments fails at these
			// checks.
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			System.String arg1 = LuaInterface.ToLua.CheckString(L, 2);
			// Every value after the second argument is packed into arg2. For example, two names
			// plus three extra values give count 5, and an array of 5 - 2 = 3 items is read from
			// slot 3 onward.
			System.Object[] arg2 = LuaInterface.ToLua.ToParamsObject(L, 3, count - 2);
			System.Object[] o = LuaFramework.Util.CallMethod(arg0, arg1, arg2);
			// The whole object[] result is pushed as one value, so Lua receives a single array
			// rather than multiple return values.
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int NowMillisecond(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// The double from Util.NowMillisecond is pushed as a Lua number without narrowing.
			System.Double o = LuaFramework.Util.NowMillisecond();
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int UnixTimeToDate(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// The Lua number is cast to int, which truncates toward zero, so 12.9 becomes 12
			// before it reaches Util.UnixTimeToDate. The format string comes from slot 2.
			System.Int32 arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			System.String arg1 = LuaInterface.ToLua.CheckString(L, 2);
			System.String o = LuaFramework.Util.UnixTimeToDate(arg0, arg1);
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetSortingOrderRelative(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			// The same truncating cast applies to the second argument here: -2.7 becomes -2, not
			// -3.
			System.Int32 arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			LuaFramework.Util.SetSortingOrderRelative(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int FormatDateToMail(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// One string in and one string out, forwarded to Util.FormatDateToMail.
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			System.String o = LuaFramework.Util.FormatDateToMail(arg0);
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int CheckEnvironment(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			System.Boolean o = LuaFramework.Util.CheckEnvironment();
			// The Boolean result is pushed as a Lua boolean, so Lua sees true or false rather than
			// 1 or 0.
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Texture2Sprite(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// A Texture2D is required in slot 1. Any other object raises a Lua error before Util
			// runs.
			UnityEngine.Texture2D arg0 = (UnityEngine.Texture2D)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.Texture2D));
			UnityEngine.Sprite o = LuaFramework.Util.Texture2Sprite(arg0);
			// The Sprite produced by Util is pushed back as a single value.
			LuaInterface.ToLua.PushSealed(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int IsFileExist(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			// One string argument, with a Lua boolean as the result.
			System.Boolean o = LuaFramework.Util.IsFileExist(arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int IsPathRooted(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			// Same contract as IsFileExist: one string in and a boolean out.
			System.Boolean o = LuaFramework.Util.IsPathRooted(arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int IsPathRootedOnAndroidAssert(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			// Same contract again, forwarded to Util.IsPathRootedOnAndroidAssert.
			System.Boolean o = LuaFramework.Util.IsPathRootedOnAndroidAssert(arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int WriteFileText(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Order matters here: slot 1 becomes the first Util argument and slot 2 the second,
			// and both must be strings.
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			System.String arg1 = LuaInterface.ToLua.CheckString(L, 2);
			LuaFramework.Util.WriteFileText(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int ReadCryptedFileText(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			// One string in, with the string from Util.ReadCryptedFileText pushed back.
			System.String o = LuaFramework.Util.ReadCryptedFileText(arg0);
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int ReadFromAndroidAssert(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			System.Byte[] o = LuaFramework.Util.ReadFromAndroidAssert(arg0);
			// The byte[] result is pushed as a single value through the general ToLua.Push
			// overload, not as a Lua string.
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetRootDirectory(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			// One string in and one string out, forwarded to Util.GetRootDirectory.
			System.String o = LuaFramework.Util.GetRootDirectory(arg0);
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetStringLength(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			// The Int32 from Util.GetStringLength is pushed. It is whatever Util computes, not
			// Lua's own # length of the string.
			System.Int32 o = LuaFramework.Util.GetStringLength(arg0);
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int ReadLocalSettingTXT(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// ReadLocalSettingTXT takes no arguments and returns Util's string.
			System.String o = LuaFramework.Util.ReadLocalSettingTXT();
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int ModifyLocalSettingTXT(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			// Takes one string and returns nothing to Lua.
			LuaFramework.Util.ModifyLocalSettingTXT(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int ReadLocalOpenId(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// ReadLocalOpenId takes no arguments and returns Util's string.
			System.String o = LuaFramework.Util.ReadLocalOpenId();
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int ModifyLocalOpenId(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			// Takes one string and returns nothing to Lua.
			LuaFramework.Util.ModifyLocalOpenId(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetGameNet(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			// SetGameNet takes one string and pushes nothing back.
			LuaFramework.Util.SetGameNet(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetGameNet(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// GetGameNet takes no arguments and returns Util's current string.
			System.String o = LuaFramework.Util.GetGameNet();
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int ReplaceFile(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			System.String arg1 = LuaInterface.ToLua.CheckString(L, 2);
			// Two strings are passed in stack order to Util.ReplaceFile, and nothing is returned.
			LuaFramework.Util.ReplaceFile(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int StringStartsWith(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			System.String arg1 = LuaInterface.ToLua.CheckString(L, 2);
			// The string in slot 1 is the one tested and slot 2 holds the one looked for. Swapping
			// them changes the boolean result.
			System.Boolean o = LuaFramework.Util.StringStartsWith(arg0, arg1);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int StringEndsWith(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			System.String arg1 = LuaInterface.ToLua.CheckString(L, 2);
			// Same two-string, boolean-result contract and argument order as StringStartsWith.
			System.Boolean o = LuaFramework.Util.StringEndsWith(arg0, arg1);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int StringContains(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			System.String arg1 = LuaInterface.ToLua.CheckString(L, 2);
			// Same two-string, boolean-result contract and argument order as StringStartsWith.
			System.Boolean o = LuaFramework.Util.StringContains(arg0, arg1);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetDevMode(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// No arguments are accepted, and the Boolean from Util.GetDevMode is pushed.
			System.Boolean o = LuaFramework.Util.GetDevMode();
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int MakeSureDirExist(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			// Takes one string and pushes nothing back.
			LuaFramework.Util.MakeSureDirExist(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetAllFiles(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			// One string in, with the string[] from Util pushed back as a single array value.
			System.String[] o = LuaFramework.Util.GetAllFiles(arg0);
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_DataPath(System.IntPtr L)
	{
		try
		{
			// Property getters make no argument check, and Util.DataPath is read again on every
			// access from Lua rather than cached here.
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.Util.DataPath);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_NetAvailable(System.IntPtr L)
	{
		try
		{
			// Reads Util.NetAvailable afresh on each Lua access and pushes it as a boolean.
			LuaInterface.LuaDLL.lua_pushboolean(L, LuaFramework.Util.NetAvailable);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_IsWifi(System.IntPtr L)
	{
		try
		{
			// Reads Util.IsWifi afresh on each Lua access and pushes it as a boolean.
			LuaInterface.LuaDLL.lua_pushboolean(L, LuaFramework.Util.IsWifi);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
