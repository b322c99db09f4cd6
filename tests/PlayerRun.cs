using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using LuaFramework;
using UnityEngine;

/// <summary>
/// A new install of the game on a fresh engine, with the example's package data and the server
/// stand-in serving the hot update; the log is kept.
/// </summary>
public sealed class PlayerRun : IDisposable
{
    public readonly string Root = Path.Combine(Path.GetTempPath(), "slots-test-" + Guid.NewGuid().ToString("N"));
    public readonly Server Server;
    public readonly List<string> Log = new List<string>();

    public PlayerRun(int serverVersion = 2)
    {
        Player.Reset();
        Player.RealTimePacing = 0.03f;
        Application.persistentDataPath = Path.Combine(Root, "persistent");
        Application.streamingAssetsPath = Path.Combine(Root, "package");
        Application.version = "1.0";
        Application.OpenedUrls.Clear();
        Package.MakePackage(Application.streamingAssetsPath, 1);
        Server = new Server(Path.Combine(Root, "server"), new VersionSettings { bigVersion = "1.0", smallVersion = serverVersion, package = "update.zip" });
        Server.Start();
        Package.MakeUpdateZip(Path.Combine(Root, "server", "update.zip"), serverVersion, Server.BaseUrl);
        AppConst.HTTP_SERVER_IP = Server.BaseUrl;
        Application.logMessageReceived += OnLog;
    }

    void OnLog(string text, string stack, LogType type) { Log.Add(text); }

    /// <summary>Starts the player at the launch scene, as a new start of the app.</summary>
    public void Launch()
    {
        Player.Reset();
        Scenes.Start();
    }

    public bool RunUntil(Func<bool> done, int maxFrames = 3000) { return Player.RunUntil(done, maxFrames); }

    /// <summary>Whether a window of the current loading scene is open.</summary>
    public static bool Showing(GameObject panel) { return panel && panel.activeSelf; }

    public bool HandedOff { get { return Log.Contains(GameManager.HandOffLog); } }

    /// <summary>The file requests the server got, in order, as "GET /files/name[ Range bytes=..]".</summary>
    public List<string> Gets(string name) { return DlRun.Gets(Server, name); }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Player.Reset();
        Server.Dispose();
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }
}
