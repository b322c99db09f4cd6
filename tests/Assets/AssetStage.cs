using System;
using System.Collections.Generic;
using System.IO;
using LuaFramework;
using LuaInterface;
using UnityEngine;

/// <summary>
/// A fresh engine with placeholder bundles (one asset name per line) in the package and the data
/// folder, their manifest, and the game's manager object with a ResourceManager initialized as
/// GameManager.InitResManager does it. The whole log is kept.
/// </summary>
public sealed class AssetStage : IDisposable
{
    public readonly string Root = Path.Combine(Path.GetTempPath(), "slots-assets-" + Guid.NewGuid().ToString("N"));
    public readonly List<string> Log = new List<string>();
    public readonly GameObject Manager;
    public readonly ResourceManager Res;

    public AssetStage()
    {
        Player.Reset();
        Player.RealTimePacing = 0f;
        Application.persistentDataPath = Path.Combine(Root, "persistent");
        Application.streamingAssetsPath = Path.Combine(Root, "package");
        Application.logMessageReceived += OnLog;
        Util.WriteFileText(Util.ReadonlyAssetsPath() + AppConst.AssetDir, "ui:common\nshop:ui,common\nbroken:nosuch\n");
        Util.WriteFileText(Util.ReadonlyAssetsPath() + "ui", "OldPanel");
        Util.WriteFileText(Util.DataPath + "ui", "Panel\nButton\nIcon");
        Util.WriteFileText(Util.ReadonlyAssetsPath() + "common", "Frame");
        Util.WriteFileText(Util.ReadonlyAssetsPath() + "shop", "ShopPanel");
        Util.WriteFileText(Util.ReadonlyAssetsPath() + "broken", "Thing");
        Util.WriteFileText(Util.ReadonlyAssetsPath() + "audio", "bgm\nclick\nwin\nMainMixer\nSlotMixer");
        Manager = new GameObject("GameManager");
        Res = Manager.AddComponent<ResourceManager>();
        Res.Initialize(AppConst.AssetDir, null);
    }

    void OnLog(string text, string stack, LogType type) { lock (Log) Log.Add(text); }

    public bool Logged(string part) { lock (Log) return Log.Exists(l => l.Contains(part)); }

    /// <summary>A Lua state whose delegates are made as the game's are.</summary>
    public static LuaState Lua()
    {
        DelegateFactory.Init();
        return new LuaState();
    }

    /// <summary>A Lua function that keeps its arguments in the global table name (name.n calls).</summary>
    public static LuaFunction Recorder(LuaState lua, string name)
    {
        lua.DoString(name + " = { n = 0 } function " + name + "_f(...) " + name + ".n = " + name + ".n + 1 " + name + "[" + name + ".n] = ... end");
        return lua.GetFunction(name + "_f");
    }

    /// <summary>How many times the recorder name was called.</summary>
    public static double Calls(LuaState lua, string name) { return (double)lua.DoString("return " + name + ".n")[0]; }

    /// <summary>Starts Lua on the manager object with this main.lua, as GameManager.OnResInitFinish does.</summary>
    public LuaManager StartLua(string main)
    {
        Util.WriteFileText(Util.DataPath + "lua/main.lua", main);
        var lua = Manager.AddComponent<LuaManager>();
        lua.InitStart();
        return lua;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Player.Reset();
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }
}
