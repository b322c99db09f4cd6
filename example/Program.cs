using System;
using System.IO;
using GameServer;
using LuaFramework;
using UnityEngine;

/// <summary>
/// Runs the game as a player would, twice: a first run on a new install, which unpacks the package
/// and applies the hot update from the server stand-in, then a second run on the same data, then a quit.
/// Prints what the player would see: progress, tips, version, dialogs and the log.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string root = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "slots-example"));
        if (Directory.Exists(root)) Directory.Delete(root, true);
        Application.persistentDataPath = Path.Combine(root, "persistent");
        Application.streamingAssetsPath = Path.Combine(root, "package");
        Application.dataPath = Path.Combine(root, "Assets");
        Application.temporaryCachePath = Path.Combine(root, "cache");
        Package.MakePackage(Application.streamingAssetsPath, 1);

        using (var server = new Server(Path.Combine(root, "server"), new VersionSettings { bigVersion = Application.version, smallVersion = 2, package = "update.zip" }))
        {
            server.Start();
            AppConst.HTTP_SERVER_IP = server.BaseUrl;
            Package.MakeUpdateZip(Path.Combine(root, "server", "update.zip"), 2, server.BaseUrl);
            Console.WriteLine("server stand-in on " + server.BaseUrl);
            Console.WriteLine("==== first run");
            Run();
            Console.WriteLine("==== second run");
            Run();
            Console.WriteLine("==== the player leaves the game");
            Application.Quit();
        }
        return 0;
    }

    /// <summary>Starts at the launch scene and runs frames until the hand-off to Lua, a quit or a dialog.</summary>
    public static void Run()
    {
        Player.Reset();
        Player.RealTimePacing = 0.3f;
        int handOff = -1;
        Application.LogCallback onLog = (text, stack, type) => { if (text == GameManager.HandOffLog) handOff = Time.frameCount; };
        Application.logMessageReceived += onLog;
        Scenes.Start();
        var shown = new Shown();
        while (!Player.QuitRequested && Time.frameCount < 3000 && (handOff < 0 || Time.frameCount < handOff + 150))
        {
            Player.Frame();
            if (shown.Print()) break;
        }
        Application.logMessageReceived -= onLog;
    }

    /// <summary>Prints what changed on the screen since the last frame; true when a dialog waits for the player.</summary>
    class Shown
    {
        string percent, tips, version;

        public bool Print()
        {
            if (!Scenes.Percent) return false;
            Show("progress", ref percent, Scenes.Percent.text);
            Show("tip", ref tips, Scenes.Tips.text);
            Show("version", ref version, Scenes.Version.text);
            if (Scenes.TipPanel.activeSelf) return Dialog(Scenes.TipText.text, Scenes.TipButton.text);
            if (Scenes.ForcePanel.activeSelf) return Dialog(Scenes.ForceText.text, Scenes.ForceButton.text);
            if (Scenes.NewVersionPanel.activeSelf) return Dialog("A new version is available", "Close / Update");
            return false;
        }

        static void Show(string what, ref string last, string now)
        {
            if (now == last || string.IsNullOrEmpty(now)) return;
            last = now;
            Console.WriteLine("[screen] " + what + ": " + now.TrimEnd('\r'));
        }

        static bool Dialog(string text, string button)
        {
            Console.WriteLine("[dialog] " + text + " [" + button + "]");
            return true;
        }
    }
}
