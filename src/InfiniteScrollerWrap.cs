/// <summary>
/// Exposes InfiniteScroller to Lua so scripts can register and clear callbacks, fetch its
/// ScrollRect and invoke its drag handlers directly. Register must run on a LuaState before Lua can
/// call these names. Each callback checks the exact argument count, resolves the receiver from slot
/// 1 and forwards to the same-named method. Only GetScrollRect and __eq push a result, and the rest
/// return 0.
/// </summary>
public class InfiniteScrollerWrap {

    public static void Register(LuaInterface.LuaState L)
    {
        // MonoBehaviour is named as the Lua base type, and no fields are registered, so everything
        // this class exposes is a method call.
        L.BeginClass(typeof(InfiniteScroller), typeof(UnityEngine.MonoBehaviour), null);
        L.RegFunction("RegCallback", (LuaInterface.LuaCSFunction)InfiniteScrollerWrap.RegCallback);
        L.RegFunction("UnRegCallback", (LuaInterface.LuaCSFunction)InfiniteScrollerWrap.UnRegCallback);
        L.RegFunction("GetScrollRect", (LuaInterface.LuaCSFunction)InfiniteScrollerWrap.GetScrollRect);
        L.RegFunction("OnEndDrag", (LuaInterface.LuaCSFunction)InfiniteScrollerWrap.OnEndDrag);
        L.RegFunction("OnBeginDrag", (LuaInterface.LuaCSFunction)InfiniteScrollerWrap.OnBeginDrag);
        L.RegFunction("__eq", (LuaInterface.LuaCSFunction)InfiniteScrollerWrap.op_Equality);
        L.RegFunction("__tostring", (LuaInterface.LuaCSFunction)LuaInterface.ToLua.op_ToString);
        L.EndClass();
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int RegCallback(System.IntPtr L)
    {
        int result;
        try
        {
            // Four slots are required: the receiver and three Lua functions, which are passed to
            // RegCallback in the order they follow the receiver.
            LuaInterface.ToLua.CheckArgsCount(L, 4);
            InfiniteScroller infiniteScroller = (InfiniteScroller)LuaInterface.ToLua.CheckObject<InfiniteScroller>(L, 1);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 2);
            LuaInterface.LuaFunction func2 = LuaInterface.ToLua.CheckLuaFunction(L, 3);
            LuaInterface.LuaFunction func3 = LuaInterface.ToLua.CheckLuaFunction(L, 4);
            infiniteScroller.RegCallback(func, func2, func3);
            result = 0;
        }
        catch (System.Exception e)
        {
            // Every callback here reports failures the same way: the exception goes to
            // toluaL_exception with no object attached, and its return value is the callback's
            // result.
            result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int UnRegCallback(System.IntPtr L)
    {
        int result;
        try
        {
            // Only the receiver is taken, and UnRegCallback is called with no arguments.
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            InfiniteScroller infiniteScroller = (InfiniteScroller)LuaInterface.ToLua.CheckObject<InfiniteScroller>(L, 1);
            infiniteScroller.UnRegCallback();
            result = 0;
        }
        catch (System.Exception e)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int GetScrollRect(System.IntPtr L)
    {
        int result;
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            InfiniteScroller infiniteScroller = (InfiniteScroller)LuaInterface.ToLua.CheckObject<InfiniteScroller>(L, 1);
            UnityEngine.UI.ScrollRect scrollRect = infiniteScroller.GetScrollRect();
            // The ScrollRect is pushed as the single result, which the 1 below reports to Lua.
            LuaInterface.ToLua.Push(L, scrollRect);
            result = 1;
        }
        catch (System.Exception e)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int OnEndDrag(System.IntPtr L)
    {
        int result;
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            InfiniteScroller infiniteScroller = (InfiniteScroller)LuaInterface.ToLua.CheckObject<InfiniteScroller>(L, 1);
            // The PointerEventData has to arrive from Lua as a wrapped object, and CheckObject
            // verifies its type before the scroller's end-drag handler runs.
            UnityEngine.EventSystems.PointerEventData eventData = (UnityEngine.EventSystems.PointerEventData)LuaInterface.ToLua.CheckObject<UnityEngine.EventSystems.PointerEventData>(L, 2);
            infiniteScroller.OnEndDrag(eventData);
            result = 0;
        }
        catch (System.Exception e)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int OnBeginDrag(System.IntPtr L)
    {
        int result;
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            InfiniteScroller infiniteScroller = (InfiniteScroller)LuaInterface.ToLua.CheckObject<InfiniteScroller>(L, 1);
            // The begin-drag handler follows the same pattern: Lua callers supply the event data
            // as the second argument, after the receiver.
            UnityEngine.EventSystems.PointerEventData eventData = (UnityEngine.EventSystems.PointerEventData)LuaInterface.ToLua.CheckObject<UnityEngine.EventSystems.PointerEventData>(L, 2);
            infiniteScroller.OnBeginDrag(eventData);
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
            // ToObject skips type checking, so a non-UnityEngine.Object operand throws in the cast
            // and ends up in the catch.
            UnityEngine.Object x = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
            UnityEngine.Object y = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
            // UnityEngine.Object's == is used, so a destroyed scroller compares equal to null.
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
}
