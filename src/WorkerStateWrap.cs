/*
 * Exposes the WorkerState enum to Lua: Register builds an enum table of six read-only members,
 * each backed by a getter that pushes its value, plus an IntToEnum converter. It also assigns Push
 * and CheckType to the static TypeTraits and StackTraits hooks that ToLua uses to check or push a
 * WorkerState. Register has to run on a LuaState before scripts read the table.
 */
using System;
using LuaInterface;

public class WorkerStateWrap
{
    static public void Register(LuaState L)
    {
        L.BeginEnum(typeof(WorkerState));
        L.RegVar("Waiting", get_Waiting, null);
        L.RegVar("Paused", get_Paused, null);
        L.RegVar("Abort", get_Abort, null);
        L.RegVar("Downloading", get_Downloading, null);
        L.RegVar("Complete", get_Complete, null);
        L.RegVar("Failed", get_Failed, null);
        L.RegFunction("IntToEnum", IntToEnum);
        L.EndEnum();
        // The hooks are static, so every LuaState shares them, and a repeat Register only
        // reassigns the same methods.
        TypeTraits<WorkerState>.Check = CheckType;
        StackTraits<WorkerState>.Push = Push;
    }

    static void Push(IntPtr L, WorkerState arg)
    {
        ToLua.Push(L, arg);
    }

    static bool CheckType(IntPtr L, int pos)
    {
        return TypeChecker.CheckEnumType(typeof(WorkerState), L, pos);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_Waiting(IntPtr L)
    {
        ToLua.Push(L, WorkerState.Waiting);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_Paused(IntPtr L)
    {
        ToLua.Push(L, WorkerState.Paused);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_Abort(IntPtr L)
    {
        ToLua.Push(L, WorkerState.Abort);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_Downloading(IntPtr L)
    {
        ToLua.Push(L, WorkerState.Downloading);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_Complete(IntPtr L)
    {
        ToLua.Push(L, WorkerState.Complete);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_Failed(IntPtr L)
    {
        ToLua.Push(L, WorkerState.Failed);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int IntToEnum(IntPtr L)
    {
        // lua_tonumber yields a double and the cast truncates, so 2.7 gives 2; no range check
        // follows, so 99 gives an unnamed WorkerState.
        int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
        WorkerState o = (WorkerState)arg0;
        ToLua.Push(L, o);
        return 1;
    }
}
