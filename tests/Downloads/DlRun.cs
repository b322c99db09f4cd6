using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GameServer;
using UnityEngine;

/// <summary>
/// A fresh engine with the server stand-in serving generated files from a temp folder, and a
/// DownloadManager on a GameObject as GameManager adds it.
/// </summary>
public sealed class DlRun : IDisposable
{
    public readonly string Root = Path.Combine(Path.GetTempPath(), "dl-test-" + Guid.NewGuid().ToString("N"));
    public readonly Server Server;
    public readonly GameObject Managers;
    public readonly DownloadManager Manager;
    public readonly List<string> Log = new List<string>();

    public DlRun()
    {
        Player.Reset();
        Player.RealTimePacing = 0.03f;
        Application.persistentDataPath = Path.Combine(Root, "persistent");
        Directory.CreateDirectory(Path.Combine(Root, "server"));
        Server = new Server(Path.Combine(Root, "server"), null);
        Server.Start();
        Managers = new GameObject("Managers");
        Manager = Managers.AddComponent<DownloadManager>();
        Application.logMessageReceived += OnLog;
    }

    void OnLog(string text, string stack, LogType type) { lock (Log) Log.Add(text); }

    public string Files { get { return Server.BaseUrl + "files/"; } }

    /// <summary>Serves a file of that many bytes, the same bytes for the same name.</summary>
    public byte[] Serve(string name, int size)
    {
        var data = new byte[size];
        new System.Random(name.GetHashCode()).NextBytes(data);
        File.WriteAllBytes(Path.Combine(Root, "server", name), data);
        return data;
    }

    public string Local(string name) { return Path.Combine(Root, "local", name); }

    /// <summary>The file requests the server got, in order, as "GET /files/name[ Range bytes=..]".</summary>
    public List<string> Gets(string name) { return Gets(Server, name); }

    /// <summary>The file requests that server got, in order, as "GET /files/name[ Range bytes=..]".</summary>
    public static List<string> Gets(Server server, string name)
    {
        lock (server.Log) return server.Log.Where(l => l.StartsWith("GET /files/" + name)).ToList();
    }

    /// <summary>Waits in real time, without frames, for the server to have seen n file requests.</summary>
    public bool WaitRequests(int n) { return SpinWait.SpinUntil(() => Server.Requests("files/") >= n, 5000); }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Player.Reset();
        Server.Dispose();
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }
}
