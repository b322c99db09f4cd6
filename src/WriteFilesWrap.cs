/*
 * Binds the WriteFiles class to Lua through ToLua: Register adds a zero-argument New constructor,
 * the instance method Log, the static functions WriteStringToFile and WriteFrameToFile, a tostring
 * metamethod and the read-only static WritFile. Each binding body runs in try/catch, so a C#
 * exception is handed to toluaL_exception and surfaces as a Lua error. Each binding returns the
 * count of results it left on the Lua stack.
 */
using System;
using LuaInterface;
using UnityEngine;

public class WriteFilesWrap
{
    static public void Register(LuaState L)
    {
        L.BeginClass(typeof(WriteFiles), typeof(System.Object));
        L.RegFunction("Log", Log);
        L.RegFunction("WriteStringToFile", WriteStringToFile);
        L.RegFunction("WriteFrameToFile", WriteFrameToFile);
        L.RegFunction("New", _CreateWriteFiles);
        L.RegFunction("__tostring", ToLua.op_ToString);
        // The null setter makes WritFile read-only from Lua.
        L.RegVar("WritFile", get_WritFile, null);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int _CreateWriteFiles(IntPtr L)
    {
        try
        {
            int count = LuaDLL.lua_gettop(L);

            // Only the zero-argument form constructs; WriteFiles.New(x) raises a Lua error
            // instead.
            if (count == 0)
            {
                WriteFiles obj = new WriteFiles();
                ToLua.PushObject(L, obj);
                return 1;
            }
            else
            {
                return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: WriteFiles.New");
            }
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Log(IntPtr L)
    {
        try
        {
            // Slot 1 is the instance passed by obj:Log(type, msg), slot 2 a LogType and slot 3 the
            // message; a wrong count or type throws into the catch below.
            ToLua.CheckArgsCount(L, 3);
            WriteFiles obj = (WriteFiles)ToLua.CheckObject<WriteFiles>(L, 1);
            LogType arg0 = (LogType)ToLua.CheckObject(L, 2, typeof(LogType));
            string arg1 = ToLua.CheckString(L, 3);
            obj.Log(arg0, arg1);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int WriteStringToFile(IntPtr L)
    {
        try
        {
            // Any argument from Lua, even one, fails this check.
            ToLua.CheckArgsCount(L, 0);
            WriteFiles.WriteStringToFile();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int WriteFrameToFile(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            string txt = ToLua.CheckString(L, 1);
            string o = WriteFiles.WriteFrameToFile(txt);
            // The returned string is the single Lua result.
            LuaDLL.lua_pushstring(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_WritFile(IntPtr L)
    {
        try
        {
            ToLua.PushObject(L, WriteFiles.WritFile);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
