/// <summary>
/// Lets Lua scripts set a callback on an InputFieldController, compare two of them, and read or
/// assign its text. SetCallback and __eq check their argument count. The text accessors read the
/// receiver with ToObject and rely on the cast and member access to fail into the catch when the
/// receiver is nil.
/// </summary>
public class InputFieldControllerWrap {

    public static void Register(LuaInterface.LuaState L)
    {
        L.BeginClass(typeof(InputFieldController), typeof(UnityEngine.MonoBehaviour), null);
        L.RegFunction("SetCallback", (LuaInterface.LuaCSFunction)InputFieldControllerWrap.SetCallback);
        L.RegFunction("__eq", (LuaInterface.LuaCSFunction)InputFieldControllerWrap.op_Equality);
        L.RegFunction("__tostring", (LuaInterface.LuaCSFunction)LuaInterface.ToLua.op_ToString);
        // text gets both a getter and a setter, so Lua reads and assignments of field.text reach
        // the controller's text member.
        L.RegVar("text", (LuaInterface.LuaCSFunction)InputFieldControllerWrap.get_text, (LuaInterface.LuaCSFunction)InputFieldControllerWrap.set_text);
        L.EndClass();
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int SetCallback(System.IntPtr L)
    {
        int result;
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            InputFieldController inputFieldController = (InputFieldController)LuaInterface.ToLua.CheckObject<InputFieldController>(L, 1);
            // The Lua function is forwarded unchanged to SetCallback as a LuaFunction reference.
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 2);
            inputFieldController.SetCallback(func);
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
            UnityEngine.Object x = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
            UnityEngine.Object y = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
            // UnityEngine.Object's == is used, so a destroyed controller compares equal to null.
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
    private static int get_text(System.IntPtr L)
    {
        // obj sits outside the try so the catch can hand it, null on a nil receiver, to
        // toluaL_exception with the nil-index message.
        object obj = null;
        int result;
        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            InputFieldController inputFieldController = (InputFieldController)obj;
            string text = inputFieldController.text;
            // lua_pushstring places the text on the stack, and the 1 returned tells Lua it is the
            // single result.
            LuaInterface.LuaDLL.lua_pushstring(L, text);
            result = 1;
        }
        catch (System.Exception ex)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, ex, obj, "attempt to index text on a nil value");
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int set_text(System.IntPtr L)
    {
        object obj = null;
        int result;
        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            InputFieldController inputFieldController = (InputFieldController)obj;
            // The new value is read from slot 2 with CheckString and then assigned to the
            // controller.
            string text = LuaInterface.ToLua.CheckString(L, 2);
            inputFieldController.text = text;
            result = 0;
        }
        catch (System.Exception ex)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, ex, obj, "attempt to index text on a nil value");
        }
        return result;
    }
}
