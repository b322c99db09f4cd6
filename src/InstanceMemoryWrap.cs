/// <summary>
/// Exposes InstanceMemory to Lua with equality, string conversion and a variables field that holds
/// a List&lt;string&gt;. A Lua read of variables pushes the list through PushSealed, and an
/// assignment replaces it with a value that passes a List&lt;string&gt; type check. Neither
/// accessor checks the argument count.
/// </summary>
public class InstanceMemoryWrap {

    public static void Register(LuaInterface.LuaState L)
    {
        L.BeginClass(typeof(InstanceMemory), typeof(UnityEngine.MonoBehaviour), null);
        L.RegFunction("__eq", (LuaInterface.LuaCSFunction)InstanceMemoryWrap.op_Equality);
        L.RegFunction("__tostring", (LuaInterface.LuaCSFunction)LuaInterface.ToLua.op_ToString);
        L.RegVar("variables", (LuaInterface.LuaCSFunction)InstanceMemoryWrap.get_variables, (LuaInterface.LuaCSFunction)InstanceMemoryWrap.set_variables);
        L.EndClass();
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
            // UnityEngine.Object's overloaded == is used, so a destroyed component compares equal
            // to null; the result is pushed as a Lua boolean.
            bool b = x == y;
            LuaInterface.LuaDLL.lua_pushboolean(L, b);
            result = 1;
        }
        catch (System.Exception e)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int get_variables(System.IntPtr L)
    {
        // obj is declared before the try so the catch can pass the receiver, null when Lua indexed
        // nil, to toluaL_exception.
        object obj = null;
        int result;
        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            InstanceMemory instanceMemory = (InstanceMemory)obj;
            System.Collections.Generic.List<string> variables = instanceMemory.variables;
            // The list is pushed with List<string> given as PushSealed's type argument, and the 1
            // returned marks it as the single result.
            LuaInterface.ToLua.PushSealed<System.Collections.Generic.List<string>>(L, variables);
            result = 1;
        }
        catch (System.Exception ex)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, ex, obj, "attempt to index variables on a nil value");
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int set_variables(System.IntPtr L)
    {
        object obj = null;
        int result;
        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            InstanceMemory instanceMemory = (InstanceMemory)obj;
            // The replacement value is checked against List<string> before it is stored in
            // variables.
            System.Collections.Generic.List<string> variables = (System.Collections.Generic.List<string>)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<string>));
            instanceMemory.variables = variables;
            result = 0;
        }
        catch (System.Exception ex)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, ex, obj, "attempt to index variables on a nil value");
        }
        return result;
    }
}
