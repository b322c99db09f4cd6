/// <summary>
/// Makes SpriteContainer components usable from Lua via tolua. It offers sprite lookup by string or
/// by number, plus read-write access to the sprites array. Register must be called on the LuaState
/// first. Each callback converts the Lua arguments, calls the component and pushes the result,
/// turning exceptions into Lua errors.
/// </summary>
public class SpriteContainerWrap {
	public SpriteContainerWrap ()
	{

	}

	public static void Register (LuaInterface.LuaState L) {
		L.BeginClass(typeof(SpriteContainer), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("Get", (LuaInterface.LuaCSFunction) Get);
		L.RegFunction("GetAsIndex", (LuaInterface.LuaCSFunction) GetAsIndex);
		L.RegFunction("__eq", (LuaInterface.LuaCSFunction) op_Equality);
		L.RegFunction("__tostring", (LuaInterface.LuaCSFunction) LuaInterface.ToLua.op_ToString);
		L.RegVar("sprites", (LuaInterface.LuaCSFunction) get_sprites, (LuaInterface.LuaCSFunction) set_sprites);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Get (System.IntPtr L) {
		try {
			// Two slots are required: the container at index 1 and the lookup string at index 2,
			// as in sc:Get("icon").
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			SpriteContainer obj = (SpriteContainer)LuaInterface.ToLua.CheckObject<SpriteContainer>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			UnityEngine.Sprite o = obj.Get(arg0);
			// The Sprite returned by Get is pushed with PushSealed, since Sprite is a sealed type,
			// and 1 reports a single result.
			LuaInterface.ToLua.PushSealed(L, o);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetAsIndex (System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			SpriteContainer obj = (SpriteContainer)LuaInterface.ToLua.CheckObject<SpriteContainer>(L, 1);
			// The number is truncated to int before the lookup, so 2.7 and 2.0 both request index
			// 2.
			System.Int32 arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			UnityEngine.Sprite o = obj.GetAsIndex(arg0);
			LuaInterface.ToLua.PushSealed(L, o);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality (System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_sprites (System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpriteContainer obj = (SpriteContainer)o;

			UnityEngine.Sprite[] ret = obj.sprites;
			// The array goes to Lua through the general Push overload as a single return value.
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index sprites on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_sprites (System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpriteContainer obj = (SpriteContainer)o;

			// Index 2 must convert to a Sprite array, which is then assigned to the field in place
			// of the old one.
			UnityEngine.Sprite[] arg0 = LuaInterface.ToLua.CheckObjectArray<UnityEngine.Sprite>(L, 2);
			obj.sprites = arg0;
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index sprites on a nil value");
		}
	}
}
