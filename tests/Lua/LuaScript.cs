using System;
using System.IO;
using GameServer;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using Xunit;

/// <summary>
/// A fresh engine and a Lua state made as LuaManager makes it (DelegateFactory.Init, LuaBinder.Bind),
/// with a temporary data folder; snippets run as functions of their arguments (...).
/// </summary>
public sealed class LuaScript : IDisposable
{
    public readonly string Root = Path.Combine(Path.GetTempPath(), "slots-lua-" + Guid.NewGuid().ToString("N")) + "/";
    public readonly LuaState L;
    Server server;

    public LuaScript()
    {
        Player.Reset();
        Player.RealTimePacing = 0.03f;
        Application.persistentDataPath = Root + "persistent";
        Application.streamingAssetsPath = Root + "package";
        L = BoundLua();
    }

    /// <summary>A Lua state with the game's classes bound, as LuaManager makes it.</summary>
    public static LuaState BoundLua()
    {
        var lua = new LuaState();
        DelegateFactory.Init();
        LuaBinder.Bind(lua);
        return lua;
    }

    public object[] Run(string body, params object[] args)
    {
        var f = (LuaFunction)L.DoString("return function(...)\n" + body + "\nend")[0];
        return f.Call(args);
    }

    public object Get(string body, params object[] args) { return Run(body, args)[0]; }

    /// <summary>The message of the Lua error that the snippet raises.</summary>
    public string Error(string body, params object[] args) { return Assert.Throws<LuaException>(() => Run(body, args)).Message; }

    /// <summary>The message of the Lua error that the chunk raises in that state.</summary>
    public static string Error(LuaState lua, string chunk) { return Assert.Throws<LuaException>(() => lua.DoString(chunk)).Message; }

    /// <summary>Starts a LuaManager on main as the game's main script (Util.CallMethod reaches it).</summary>
    public LuaManager StartManager(string main)
    {
        Util.WriteFileText(Util.DataPath + "lua/main.lua", main + "\nfunction Main() end");
        var manager = new GameObject("lua").AddComponent<LuaManager>();
        manager.InitStart();
        return manager;
    }

    /// <summary>Starts the server stand-in on the folder Root + "server"; it stops when the script is disposed.</summary>
    public Server StartServer()
    {
        Directory.CreateDirectory(Root + "server");
        server = new Server(Root + "server", null);
        server.Start();
        return server;
    }

    public void Dispose()
    {
        if (server != null)
            server.Dispose();
        Player.Reset();
        L.Dispose();
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }
}
