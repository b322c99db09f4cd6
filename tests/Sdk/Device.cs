using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using LuaFramework;
using LuaInterface;
using UnityEngine;

/// <summary>A fresh engine on an Android device with its own data folder; the log of every thread kept.</summary>
public sealed class Device : IDisposable
{
    readonly List<string> log = new List<string>();
    public readonly string Root = Path.Combine(Path.GetTempPath(), "sdk-test-" + Guid.NewGuid().ToString("N"));

    public Device()
    {
        Player.Reset();
        Player.RealTimePacing = 0f;
        Application.platform = RuntimePlatform.Android;
        Application.persistentDataPath = Directory.CreateDirectory(Root).FullName;
        Application.logMessageReceivedThreaded += OnLog;
    }

    void OnLog(string text, string stack, LogType type) { lock (log) log.Add(text); }

    public bool Logged(string text) { lock (log) return log.Contains(text); }

    public static bool WaitFor(Func<bool> done) { return SpinWait.SpinUntil(done, 5000); }

    /// <summary>The game started by its GameManager (outside the loading scene) up to the hand-off to this main.lua.</summary>
    public void StartGame(string mainLua)
    {
        Util.WriteFileText(Util.DataPath + "lua/main.lua", mainLua + "\nfunction Main() end");
        new GameObject("GameManager").AddComponent<GameManager>();
        Player.RunUntil(() => Logged(GameManager.HandOffLog), 300);
    }

    /// <summary>
    /// A global Lua function name(...) that counts its calls in name_n and keeps the last
    /// call's arguments in name_args.
    /// </summary>
    public static LuaFunction Recorder(LuaState lua, string name)
    {
        lua.DoString(name + "_n = 0 function " + name + "(...) " + name + "_n = " + name + "_n + 1 " + name + "_args = table.pack(...) end");
        return lua.GetFunction(name);
    }

    public static int Calls(LuaState lua, string name) { return Convert.ToInt32(lua.DoString("return " + name + "_n")[0]); }

    /// <summary>The arguments of the last call of the recorder name.</summary>
    public static object[] Args(LuaState lua, string name)
    {
        return lua.DoString("return table.unpack(" + name + "_args, 1, " + name + "_args.n)") ?? new object[0];
    }

    public void Dispose()
    {
        Application.logMessageReceivedThreaded -= OnLog;
        Player.Reset();
        Application.platform = RuntimePlatform.LinuxPlayer;
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }
}
