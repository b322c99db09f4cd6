/*
 * Tests AssetsManager against DlRun's server. Fetched files land in its storage under the MD5 of
 * the name plus the extension, and a later Get for a stored file answers synchronously without a
 * new request. Its per-URL listener, stop, start-immediately, pause and resume calls pass through
 * to DownloadManager's jobs. Completion is awaited by stepping frames, and the server's request
 * counts show whether anything was fetched again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// AssetsManager: cached fetches into its file storage, and its calls through to DownloadManager.
/// </summary>
public class AssetsManagerTests
{
    [Fact]
    public void ASecondGetAnswersAtOnceFromStorage()
    {
        using (var run = new DlRun())
        {
            var assets = run.Managers.AddComponent<AssetsManager>();
            var data = run.Serve("a.png", 5000);
            run.Serve("b.zip", 5000);
            var got = new List<DownloadSuccessedEventArg>();
            var failed = new List<DownloadFailedEventArg>();
            foreach (var name in new[] { "a.png", "b.zip", "missing.png" })
                assets.Get(run.Files, name, 0, got.Add, failed.Add);
            // Two successes and one failure, with the failure carrying the missing file's URL.
            Assert.True(Player.RunUntil(() => got.Count == 2 && failed.Count == 1));
            Assert.Equal("missing.png", Path.GetFileName(failed[0].Url));

            string path = assets.GetFilePathFromStorage("a.png");
            // For example, a.png is stored as md5("a.png") + ".png" in the storage directory, byte
            // for byte what was served.
            Assert.Equal(Path.Combine(assets.assetsStorage.Directory, LuaFramework.Util.md5("a.png") + ".png"), path);
            Assert.Equal(data, File.ReadAllBytes(path));
            Assert.True(assets.Exist(run.Files, "b.zip"));
            Assert.False(assets.Exist(run.Files, "missing.png"));
            // A name never stored gives an empty path, not null.
            Assert.Equal(string.Empty, assets.GetFilePathFromStorage("missing.png"));

            int requests = run.Server.Requests("files/");
            var again = new List<DownloadSuccessedEventArg>();
            assets.Get(run.Files, "a.png", 0, again.Add);
            assets.Get(run.Files, "b.zip", 0, again.Add, true);
            // Stored files answer inside Get itself, with WorkerID -1 and the stored path,
            // including the call with the extra true argument; five frames later the server has
            // seen no new request.
            Assert.Equal(new[] { -1, -1 }, again.Select(a => a.WorkerID));
            Assert.Equal(path, again[0].LocalPath);
            Player.RunFrames(5);
            Assert.Equal(requests, run.Server.Requests("files/"));
        }
    }

    [Fact]
    public void ItsListenerPauseResumeStopAndStartImmediatelyReachTheDownloads()
    {
        using (var run = new DlRun())
        {
            var assets = run.Managers.AddComponent<AssetsManager>();
            var done = new List<string>();
            foreach (var name in new[] { "a.zip", "b.zip", "c.zip", "d.zip", "e.zip" })
                run.Serve(name, 50000);
            foreach (var name in new[] { "a.zip", "b.zip", "c.zip", "d.zip" })
                assets.Get(run.Files, name, 0, a => done.Add(Path.GetFileName(a.Url)));
            // The URL here is base plus name; after the swap, a.zip's success goes to the
            // replacement listener instead of the one given to Get.
            assets.ModifyListener(run.Files + "a.zip", a => done.Add("replaced"), null, a => { });
            Player.RunFrames(1);
            Assert.True(run.WaitRequests(4));
            assets.Stop(run.Files + "c.zip");
            assets.StartImmediately(run.Files, "d.zip");
            // d.zip, started immediately, completes first. c.zip was stopped and never completes,
            // while a.zip is requested twice.
            Assert.True(Player.RunUntil(() => done.Count == 3));
            Player.RunFrames(20);
            Assert.Equal("d.zip", done[0]);
            Assert.Equal(new[] { "b.zip", "d.zip", "replaced" }, done.OrderBy(s => s));
            Assert.Equal(2, run.Gets("a.zip").Count);
            Assert.Single(run.Gets("c.zip"));

            assets.Get(run.Files, "e.zip", 0, a => done.Add(Path.GetFileName(a.Url)));
            Player.RunFrames(1);
            // Paused after its first frame, e.zip stays incomplete for 20 frames and completes
            // only after Resume.
            assets.Pause(run.Files + "e.zip");
            Player.RunFrames(20);
            Assert.Equal(3, done.Count);
            assets.Resume(run.Files + "e.zip");
            Assert.True(Player.RunUntil(() => done.Count == 4));
        }
    }
}
