/*
 * Runs the game's launch with PlayerRun against a scripted server and checks how it ends: handed
 * off to Lua, waiting in a dialog, or quitting. Each test changes run.Server's settings or files
 * before Launch, then advances frames with RunUntil until a condition holds. It then inspects the
 * log, the server's request counts, the recorded GET lines for the archive, and the scene widgets
 * that Scenes exposes. Dialog buttons are pressed by invoking their onClick directly, and the
 * server setting is changed first wherever the retried request must succeed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LuaFramework;
using UnityEngine;
using Xunit;

/// <summary>
/// The start-up flow from the launch scene to the hand-off to Lua, through GameManager and the
/// real tasks against the server stand-in.
/// </summary>
public class StartupTests
{
    [Fact]
    public void FirstRunUnpacksUpdatesAndHandsOffWithTheBarAt90()
    {
        using (var run = new PlayerRun())
        {
            var progress = new List<float>();
            run.Launch();
            Assert.Equal(Scenes.Launch, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            // Records the slider value on every frame it exists until the hand-off, for the
            // ordering check made once the bar reaches 90%.
            Assert.True(run.RunUntil(() => { if (Scenes.Slider) progress.Add(Scenes.Slider.value); return run.HandedOff; }));

            Assert.Contains("从母包体中释放脚本资源", run.Log);
            // The temporary main_version file under the data path is gone by the hand-off; the
            // archive was fetched once, and the lobby version is now 2.
            Assert.False(File.Exists(Util.DataPath + "main_version_temp.txt"));
            Assert.Contains(run.Log, l => l.Contains("\"hasUpdate\":true"));
            Assert.Single(run.Gets("update.zip"));
            Assert.Equal(2, MyGame.VersionReader.GetLobbyVersion());
            // The first run still shows V1.0.1, while the second launch in the next test shows
            // V1.0.2, so the label reflects the update only on the following launch.
            Assert.Equal("V1.0.1", Scenes.Version.text);
            Assert.True(Object.FindObjectOfType<ResourceManager>().IsManifestLoaded());

            // The bar keeps climbing after the hand-off until it shows 90% and 0.9, and across
            // every recorded frame it never moved backwards.
            Assert.True(run.RunUntil(() => Scenes.Percent.text == "90%", 300));
            Assert.Equal(0.9f, Scenes.Slider.value, 3);
            for (int i = 1; i < progress.Count; i++) Assert.True(progress[i] >= progress[i - 1]);
            // The tips rotate through the package's loading_tips.txt from its third line on.
            Assert.True(run.RunUntil(() => Package.Tips.Split('\n').Skip(2).Contains(Scenes.Tips.text), 90));
            // The tasks must start in exactly this order, each logged once with the start prefix,
            // with none skipped or repeated.
            var tasks = new[] { "SdkInit", "ExtractResource", "CheckResVersion", "DownloadRes", "Preload", "StartLuaLogic" };
            Assert.Equal(tasks.Select(t => "启动流程,开始:" + t), run.Log.Where(l => l.StartsWith("启动流程,开始:")));
        }
    }

    [Fact]
    public void SecondRunNeitherUnpacksNorDownloads()
    {
        using (var run = new PlayerRun())
        {
            run.Launch();
            Assert.True(run.RunUntil(() => run.HandedOff));
            // The log is cleared and the file request count saved, so the checks below see only
            // the second launch.
            run.Log.Clear();
            int requests = run.Server.Requests("files/");

            run.Launch();
            Assert.True(run.RunUntil(() => run.HandedOff));
            Assert.DoesNotContain("从母包体中释放脚本资源", run.Log);
            Assert.Contains(run.Log, l => l.Contains("\"hasUpdate\":false"));
            Assert.Equal(requests, run.Server.Requests("files/"));
            Assert.Equal("V1.0.2", Scenes.Version.text);
        }
    }

    [Fact]
    public void BrokenDownloadResumesFromItsTempFile()
    {
        using (var run = new PlayerRun())
        {
            run.Server.FailNextFileRequests = 1;
            run.Launch();
            Assert.True(run.RunUntil(() => run.HandedOff));
            var gets = run.Gets("update.zip");
            Assert.Equal(2, gets.Count);
            Assert.DoesNotContain("Range", gets[0]);
            // The resumed request must carry an open-ended Range that starts past byte 0, so it
            // continues from what the failed first request left behind.
            Assert.Matches("Range bytes=[1-9][0-9]*-$", gets[1]);
            Assert.Equal(2, MyGame.VersionReader.GetLobbyVersion());
        }
    }

    [Fact]
    public void Code2ShowsTheRetryDialogWhoseOkAsksAgain()
    {
        using (var run = new PlayerRun())
        {
            run.Server.Settings.code = 2;
            run.Launch();
            Assert.True(run.RunUntil(() => PlayerRun.Showing(Scenes.TipPanel)));
            Assert.Equal("System error, please reload game.", Scenes.TipText.text);
            // Only one version check has gone out while the dialog waits; the OK press below sends
            // the second.
            Assert.Equal(1, run.Server.Requests("Version/checkAppVersion"));

            // The code goes back to 0 before OK, so the repeated check succeeds and the launch
            // completes.
            run.Server.Settings.code = 0;
            Scenes.TipOk.onClick.Invoke();
            Assert.False(Scenes.TipPanel.activeSelf);
            Assert.True(run.RunUntil(() => run.HandedOff));
            Assert.Equal(2, run.Server.Requests("Version/checkAppVersion"));
        }
    }

    [Fact]
    public void MaintenanceDialogQuits()
    {
        using (var run = new PlayerRun())
        {
            run.Server.Settings.code = 1001;
            run.Launch();
            Assert.True(run.RunUntil(() => PlayerRun.Showing(Scenes.TipPanel)));
            Assert.Equal("System maintenance, please wait.", Scenes.TipText.text);
            Scenes.TipOk.onClick.Invoke();
            // OK asks the player to quit, and 60 more frames pass without any hand-off.
            Assert.True(Player.QuitRequested);
            Player.RunFrames(60);
            Assert.False(run.HandedOff);
        }
    }

    [Fact]
    public void ForceUpdateShowsTheWindowThatOpensTheStore()
    {
        using (var run = new PlayerRun())
        {
            run.Server.Settings.forceUpdate = true;
            run.Launch();
            Assert.True(run.RunUntil(() => PlayerRun.Showing(Scenes.ForcePanel)));
            Assert.Equal("UPDATE", Scenes.ForceButton.text);
            Scenes.ForceOk.onClick.Invoke();
            Assert.Equal("market://details?id=com.example.app", Application.OpenedUrls.Single());
            // Opening the store leaves the force-update window shown, so the launch never gets
            // past it.
            Assert.True(Scenes.ForcePanel.activeSelf);
        }
    }

    [Fact]
    public void NewBigVersionWindowCloseGoesOnToTheHotUpdate()
    {
        using (var run = new PlayerRun())
        {
            run.Server.Settings.bigVersion = "1.1";
            run.Launch();
            Assert.True(run.RunUntil(() => PlayerRun.Showing(Scenes.NewVersionPanel)));
            // The new-version window appears before any request under files/, so the hot update
            // waits for it to be closed.
            Assert.Equal(0, run.Server.Requests("files/"));

            Scenes.NewVersionClose.onClick.Invoke();
            Assert.False(Scenes.NewVersionPanel.activeSelf);
            Assert.True(run.RunUntil(() => run.HandedOff));
            Assert.Equal(2, MyGame.VersionReader.GetLobbyVersion());
        }
    }

    [Fact]
    public void BrokenPackageShowsTheDownloadErrorDialog()
    {
        using (var run = new PlayerRun())
        {
            // The server's md5 is of the cut file, so only the unzip fails.
            string zip = Path.Combine(run.Root, "server", "update.zip");
            // Keeps only the first 100 bytes of the archive the server hands out.
            File.WriteAllBytes(zip, File.ReadAllBytes(zip).Take(100).ToArray());
            run.Launch();
            Assert.True(run.RunUntil(() => PlayerRun.Showing(Scenes.TipPanel), 600));
            Assert.Equal("An error happens when downloading. Please retry.", Scenes.TipText.text);
            Assert.Contains(run.Log, l => l.StartsWith("解压失败："));
            Assert.False(run.HandedOff);
        }
    }

    [Fact]
    public void WrongMd5ShowsTheDownloadErrorDialogWhoseOkDownloadsAgain()
    {
        using (var run = new PlayerRun())
        {
            run.Server.Settings.md5 = "0123456789abcdef0123456789abcdef";
            run.Launch();
            Assert.True(run.RunUntil(() => PlayerRun.Showing(Scenes.TipPanel)));
            Assert.Equal("An error happens when downloading. Please retry.", Scenes.TipText.text);
            // A failed md5 check leaves the lobby version at 1, and the flow waits at the dialog.
            Assert.Equal(1, MyGame.VersionReader.GetLobbyVersion());
            Player.RunFrames(60);
            Assert.False(run.HandedOff);

            Scenes.TipOk.onClick.Invoke();
            // The md5 is still wrong, so the second download fails the same way and the dialog
            // comes back, with update.zip fetched twice in all.
            Assert.True(run.RunUntil(() => PlayerRun.Showing(Scenes.TipPanel)));
            Assert.Equal(2, run.Gets("update.zip").Count);
            Assert.False(run.HandedOff);
        }
    }
}
