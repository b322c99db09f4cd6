/// <summary>
/// Makes ImageSpritesContainer usable from Lua. Register publishes ShowSprite, equality and string
/// conversion, plus defSprite and autoNativeSize as readable and writable fields, with
/// SpriteContainer given as the Lua base type. The method callbacks check the argument count and
/// the receiver type. The field accessors fetch the receiver without a type check and rely on the
/// cast, passing the receiver to toluaL_exception when anything throws.
/// </summary>
public class ImageSpritesContainerWrap {

    public static void Register(LuaInterface.LuaState L)
    {
        L.BeginClass(typeof(ImageSpritesContainer), typeof(SpriteContainer), null);
        L.RegFunction("ShowSprite", (LuaInterface.LuaCSFunction)ImageSpritesContainerWrap.ShowSprite);
        // __eq makes Lua's == on two wrapped containers use UnityEngine.Object equality instead of
        // raw userdata identity.
        L.RegFunction("__eq", (LuaInterface.LuaCSFunction)ImageSpritesContainerWrap.op_Equality);
        L.RegFunction("__tostring", (LuaInterface.LuaCSFunction)LuaInterface.ToLua.op_ToString);
        // Each RegVar pairs a getter with a setter, so Lua reads and assignments such as
        // c.defSprite = s route through the callbacks below.
        L.RegVar("defSprite", (LuaInterface.LuaCSFunction)ImageSpritesContainerWrap.get_defSprite, (LuaInterface.LuaCSFunction)ImageSpritesContainerWrap.set_defSprite);
        L.RegVar("autoNativeSize", (LuaInterface.LuaCSFunction)ImageSpritesContainerWrap.get_autoNativeSize, (LuaInterface.LuaCSFunction)ImageSpritesContainerWrap.set_autoNativeSize);
        L.EndClass();
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int ShowSprite(System.IntPtr L)
    {
        int result;
        try
        {
            // Exactly two arguments are required: the receiver and the sprite id, which is read
            // with CheckString and passed unchanged to ShowSprite.
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            ImageSpritesContainer imageSpritesContainer = (ImageSpritesContainer)LuaInterface.ToLua.CheckObject<ImageSpritesContainer>(L, 1);
            string id = LuaInterface.ToLua.CheckString(L, 2);
            imageSpritesContainer.ShowSprite(id);
            result = 0;
        }
        catch (System.Exception e)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int op_Equality(System.IntPtr L)
    {
        int result;
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            // ToObject does no type check, so a value that is not a UnityEngine.Object makes the
            // cast throw, and the catch passes that exception to toluaL_exception.
            UnityEngine.Object x = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
            UnityEngine.Object y = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
            // The comparison uses UnityEngine.Object's overloaded ==, under which a destroyed
            // object also compares equal to null.
            bool flag = x == y;
            LuaInterface.LuaDLL.lua_pushboolean(L, flag);
            result = 1;
        }
        catch (System.Exception e)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int get_defSprite(System.IntPtr L)
    {
        // obj is declared outside the try so the catch can pass it, possibly null, to
        // toluaL_exception along with the nil-index message.
        object obj = null;
        int result;
        try
        {
            // Getters take the receiver with ToObject rather than CheckObject, so a nil receiver
            // leaves obj null and the member access on the next lines throws into the catch.
            obj = LuaInterface.ToLua.ToObject(L, 1);
            ImageSpritesContainer imageSpritesContainer = (ImageSpritesContainer)obj;
            UnityEngine.Sprite defSprite = imageSpritesContainer.defSprite;
            LuaInterface.ToLua.PushSealed<UnityEngine.Sprite>(L, defSprite);
            result = 1;
        }
        catch (System.Exception ex)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, ex, obj, "attempt to index defSprite on a nil value");
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int get_autoNativeSize(System.IntPtr L)
    {
        object obj = null;
        int result;
        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            ImageSpritesContainer imageSpritesContainer = (ImageSpritesContainer)obj;
            bool autoNativeSize = imageSpritesContainer.autoNativeSize;
            LuaInterface.LuaDLL.lua_pushboolean(L, autoNativeSize);
            result = 1;
        }
        catch (System.Exception ex)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, ex, obj, "attempt to index autoNativeSize on a nil value");
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int set_defSprite(System.IntPtr L)
    {
        object obj = null;
        int result;
        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            ImageSpritesContainer imageSpritesContainer = (ImageSpritesContainer)obj;
            // The new sprite is type-checked against UnityEngine.Sprite before it is assigned.
            UnityEngine.Sprite defSprite = (UnityEngine.Sprite)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.Sprite));
            imageSpritesContainer.defSprite = defSprite;
            result = 0;
        }
        catch (System.Exception ex)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, ex, obj, "attempt to index defSprite on a nil value");
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int set_autoNativeSize(System.IntPtr L)
    {
        object obj = null;
        int result;
        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            ImageSpritesContainer imageSpritesContainer = (ImageSpritesContainer)obj;
            // luaL_checkboolean requires slot 2 to hold a boolean value.
            bool autoNativeSize = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
            imageSpritesContainer.autoNativeSize = autoNativeSize;
            result = 0;
        }
        catch (System.Exception ex)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, ex, obj, "attempt to index autoNativeSize on a nil value");
        }
        return result;
    }
}
