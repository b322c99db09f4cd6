/*
 * Checks DownloadManager's jobs against DlRun's server, one scenario per test. The scenarios are
 * priority queueing with five concurrent slots, merging requests for one URL, zip progress,
 * retries with and without byte ranges, resuming from .temp files, pause, stop, start-immediately,
 * and the two GUI panels. Tests queue work with Download and step frames with Player until
 * callbacks fire. They then read the server's request log through Gets to see what was fetched and
 * with which Range. Where a step depends on transfers rather than callbacks, it waits on the
 * server in real time with WaitRequests or SpinWait.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// DownloadManager's jobs against the server stand-in: the queue, duplicates, progress, retries,
/// pause/resume, stop, start-immediately and the debugger panel.
/// </summary>
public class DownloadManagerTests
{
    [Fact]
    public void QueuesByPriorityAndRunsNoMoreThanItsCapacity()
    {
        using (var run = new DlRun())
        {
            // Traced: f3 (9), f0 (5) and f6 (3) take three slots. Of the three at priority 1, the
            // newest two, f5 and f2, take the other two, and f1 and f4 (0) wait.
            int[] priorities = { 5, 1, 1, 9, 0, 1, 3 };
            var done = new List<string>();
            for (int i = 0; i < priorities.Length; i++)
            {
                run.Serve("f" + i + ".png", 1000);
                run.Manager.Download(run.Files, "f" + i + ".png", run.Local("f" + i + ".png"), priorities[i], null, a => done.Add(a.Url), null);
            }
            Player.RunFrames(1);
            Assert.True(run.WaitRequests(5));
            // The pause gives any sixth request time to reach the server, so seeing exactly these
            // five shows the cap holds.
            Thread.Sleep(300);
            // Five slots; the highest priorities go first and, among equals, the newest.
            var started = run.Gets("").Select(l => l.Substring("GET /files/".Length)).OrderBy(s => s);
            Assert.Equal(new[] { "f0.png", "f2.png", "f3.png", "f5.png", "f6.png" }, started);

            Assert.True(Player.RunUntil(() => done.Count == 7));
            Assert.Equal(7, run.Server.Requests("files/"));
            // f4, the last in the queue, still arrives intact.
            Assert.Equal(File.ReadAllBytes(Path.Combine(run.Root, "server", "f4.png")), File.ReadAllBytes(run.Local("f4.png")));
        }
    }

    [Fact]
    public void ASecondRequestForAQueuedUrlCompletesWithTheFirst()
    {
        using (var run = new DlRun())
        {
            var done = new List<DownloadSuccessedEventArg>();
            foreach (var name in new[] { "a.png", "b.zip" })
            {
                run.Serve(name, 20000);
                run.Manager.Download(run.Files, name, run.Local(name), 0, null, done.Add, null);
                // A second Download of the same URL with another local path joins the first job.
                // Each file is fetched once, every completion reports the first job's path and no
                // copy- file is written, yet each request gets its own worker ID.
                run.Manager.Download(run.Files, name, run.Local("copy-" + name), 0, null, done.Add, null);
            }
            Assert.True(Player.RunUntil(() => done.Count == 4));
            Assert.Single(run.Gets("a.png"));
            Assert.Single(run.Gets("b.zip"));
            Assert.All(done, a => Assert.Equal(run.Local(Path.GetFileName(a.Url)), a.LocalPath));
            Assert.Equal(4, done.Select(a => a.WorkerID).Distinct().Count());
            Assert.False(File.Exists(run.Local("copy-a.png")));
        }
    }

    [Fact]
    public void ZipDownloadsReportProgressUpTo100()
    {
        using (var run = new DlRun())
        {
            var progress = new Dictionary<string, List<DownloadProgressChangedEventArg>>();
            int done = 0;
            foreach (var name in new[] { "a.zip", "b.zip" })
            {
                run.Serve(name, 300000);
                progress[name] = new List<DownloadProgressChangedEventArg>();
                run.Manager.Download(run.Files, name, run.Local(name), 0, progress[name].Add, a => done++, null);
            }
            Assert.True(Player.RunUntil(() => done == 2));
            foreach (var events in progress.Values)
            {
                Assert.NotEmpty(events);
                // Progress strictly rises and ends at 100, with downloaded and total size both
                // equal to the 300000 bytes served.
                for (int i = 1; i < events.Count; i++) Assert.True(events[i].Progress > events[i - 1].Progress);
                Assert.Equal(100, events.Last().Progress);
                Assert.Equal(300000, events.Last().DownloadSize);
                Assert.Equal(300000, events.Last().TotalSize);
            }
            // No .temp file is left once the zip completes.
            Assert.False(File.Exists(run.Local("a.zip") + ".temp"));
        }
    }

    [Fact]
    public void ARetriedZipResumesFromItsTempFileWhileOtherFilesStartOver()
    {
        using (var run = new DlRun())
        {
            var zip = run.Serve("a.zip", 600000);
            var png = run.Serve("b.png", 600000);
            // The first two file requests fail, one for each download, so each is retried once.
            run.Server.FailNextFileRequests = 2;
            int done = 0;
            run.Manager.Download(run.Files, "a.zip", run.Local("a.zip"), 0, null, a => done++, null);
            run.Manager.Download(run.Files, "b.png", run.Local("b.png"), 0, null, a => done++, null);
            Assert.True(Player.RunUntil(() => done == 2));

            var zipGets = run.Gets("a.zip");
            Assert.Equal(new[] { "GET /files/a.zip" }, zipGets.Take(1));
            // The zip's retry asks for a Range from a nonzero offset, the bytes it already had,
            // while the png's retry asks for the whole file again.
            Assert.Matches("^GET /files/a.zip Range bytes=[1-9][0-9]*-$", zipGets[1]);
            // The file comes out whole only if the range started at the .temp file's length.
            Assert.Equal(zip, File.ReadAllBytes(run.Local("a.zip")));
            Assert.Equal(new[] { "GET /files/b.png", "GET /files/b.png" }, run.Gets("b.png"));
            Assert.Equal(png, File.ReadAllBytes(run.Local("b.png")));
        }
    }

    [Fact]
    public void AResumeAnsweredWithTheWholeFileStartsTheTempFileOver()
    {
        using (var run = new DlRun())
        {
            var data = run.Serve("a.zip", 100000);
            Directory.CreateDirectory(run.Local(""));
            File.WriteAllBytes(run.Local("a.zip") + ".temp", data.Take(1000).ToArray());
            // The server answers the Range request with all 100000 bytes. The result matches
            // exactly, so the .temp's 1000 bytes were dropped rather than kept in front, which
            // would give 101000.
            run.Server.IgnoreRange = true;
            int done = 0;
            run.Manager.Download(run.Files, "a.zip", run.Local("a.zip"), 0, null, a => done++, null);
            Assert.True(Player.RunUntil(() => done == 1));
            Assert.Equal(data, File.ReadAllBytes(run.Local("a.zip")));
        }
    }

    [Fact]
    public void DownloadsWithoutCallbacksLeaveTheQueueWhenTheyEnd()
    {
        using (var run = new DlRun())
        {
            run.Serve("a.png", 1000);
            DownloadQueryResult state;
            foreach (var name in new[] { "a.png", "missing.png" })
                run.Manager.Download(run.Files, name, run.Local(name));
            // missing.png is tried four times, the first try plus three retries; afterwards both
            // jobs have left the queue, whether they succeeded or failed.
            Assert.True(Player.RunUntil(() => run.Gets("missing.png").Count == 4 && !run.Manager.QueryDownloadState(run.Files + "missing.png", out state)));
            Assert.False(run.Manager.QueryDownloadState(run.Files + "a.png", out state));
            Assert.True(File.Exists(run.Local("a.png")));
        }
    }

    [Fact]
    public void AMissingUrlIsRetriedThreeTimesThenFailsWithItsError()
    {
        using (var run = new DlRun())
        {
            var failed = new List<DownloadFailedEventArg>();
            var ids = new Dictionary<string, int>();
            foreach (var name in new[] { "missing.png", "missing.zip" })
                ids[name] = run.Manager.Download(run.Files, name, run.Local(name), 0, null, a => Assert.Fail("no file"), failed.Add).ID;
            Assert.True(Player.RunUntil(() => failed.Count == 2));
            // The extra frames show each failure callback fires only once.
            Player.RunFrames(10);
            Assert.Equal(2, failed.Count);
            Assert.Equal(4, run.Gets("missing.png").Count);
            Assert.Equal(4, run.Gets("missing.zip").Count);
            Assert.All(failed, a => Assert.Equal("Status Code: 404-Not Found Message: not found", a.Error.ErrorMsg));
            // The failure's WorkerID equals the ID that Download returned.
            Assert.All(failed, a => Assert.Equal(ids[Path.GetFileName(a.Url)], a.WorkerID));
        }
    }

    [Fact]
    public void APausedDownloadResumesFromItsTempFile()
    {
        using (var run = new DlRun())
        {
            var data = run.Serve("a.zip", 100000);
            run.Serve("b.zip", 100000);
            Directory.CreateDirectory(run.Local(""));
            // A 1000-byte .temp is seeded so that resuming has to continue from it.
            File.WriteAllBytes(run.Local("a.zip") + ".temp", data.Take(1000).ToArray());
            var done = new List<DownloadSuccessedEventArg>();
            int id = run.Manager.Download(run.Files, "a.zip", run.Local("a.zip"), 7, null, done.Add, null).ID;
            run.Manager.Download(run.Files, "b.zip", run.Local("b.zip"), 0, null, done.Add, null);
            Player.RunFrames(1);

            run.Manager.PauseDownload(run.Files + "a.zip");
            // b is resumed in the same tick it was paused in: its resume waits for the next tick.
            run.Manager.PauseDownload(run.Files + "b.zip");
            run.Manager.ResumeDownload(run.Files + "b.zip");
            Assert.True(Player.RunUntil(() => done.Count == 1));
            Player.RunFrames(20);
            Assert.Equal("b.zip", Path.GetFileName(done.Single().Url));
            DownloadQueryResult state;
            // The paused job stays queryable as Paused with its priority 7, and its .temp is still
            // 1000 bytes long.
            Assert.True(run.Manager.QueryDownloadState(run.Files + "a.zip", out state));
            Assert.Equal(WorkerState.Paused, state.State);
            Assert.Equal(7, state.Priority);
            Assert.Equal(1000, new FileInfo(run.Local("a.zip") + ".temp").Length);

            // Resuming continues with Range bytes=1000-, completes under the same worker ID and
            // then leaves the queue.
            run.Manager.ResumeDownload(run.Files + "a.zip");
            Assert.True(Player.RunUntil(() => done.Count == 2));
            Assert.Equal(data, File.ReadAllBytes(run.Local("a.zip")));
            Assert.Equal(id, done.Single(a => a.Url.EndsWith("a.zip")).WorkerID);
            Assert.Equal("GET /files/a.zip Range bytes=1000-", run.Gets("a.zip").Last());
            Assert.False(run.Manager.QueryDownloadState(run.Files + "a.zip", out state));
        }
    }

    [Fact]
    public void StopDropsADownloadAndItsDuplicatesWithoutCallbacks()
    {
        using (var run = new DlRun())
        {
            int calls = 0;
            foreach (var name in new[] { "a.zip", "a.zip", "b.png" })
            {
                run.Serve(name, 100000);
                // Progress, success and failure all count into calls, so zero after 60 frames
                // means stopping fired none of them.
                run.Manager.Download(run.Files, name, run.Local(name), 0, a => calls++, a => calls++, a => calls++);
            }
            Player.RunFrames(1);
            // One stop for a.zip also drops the duplicate queued for the same URL.
            run.Manager.StopDownload(run.Files + "a.zip");
            run.Manager.StopDownload(run.Files + "b.png");
            Player.RunFrames(60);
            Assert.Equal(0, calls);
            DownloadQueryResult state;
            Assert.False(run.Manager.QueryDownloadState(run.Files + "a.zip", out state));
            // Neither stopped download leaves its file behind.
            Assert.False(File.Exists(run.Local("a.zip")));
            Assert.False(File.Exists(run.Local("b.png")));
        }
    }

    [Fact]
    public void StartImmediatelyStartsItsZipAtOnceAndResumesThePausedOnesAfterwards()
    {
        using (var run = new DlRun())
        {
            var order = new List<string>();
            run.Serve("p.png", 20000);
            // p.png at priority 1, eleven zips at 0 and t.zip at -1: with five slots, p.png and
            // the newest zips d7..d10 start, and t.zip waits last.
            run.Manager.Download(run.Files, "p.png", run.Local("p.png"), 1, null, a => order.Add("p.png"), null);
            for (int i = 0; i < 11; i++)
            {
                run.Serve("d" + i + ".zip", 20000);
                run.Manager.Download(run.Files, "d" + i + ".zip", run.Local("d" + i + ".zip"), 0, null, a => order.Add(Path.GetFileName(a.Url)), null);
            }
            var target = run.Serve("t.zip", 20000);
            run.Manager.Download(run.Files, "t.zip", run.Local("t.zip"), -1, null, a => order.Add("t.zip"), null);
            Player.RunFrames(1);
            Assert.True(run.WaitRequests(5));

            // d7..d10 run and are paused, the png can't pause and goes on; t goes ahead of the seven still waiting.
            run.Manager.StartImmediately(run.Files, "t.zip");
            Player.RunFrames(1);
            // t.zip is requested once and completes before d7.zip, one of the paused zips.
            Assert.True(SpinWait.SpinUntil(() => run.Gets("t.zip").Count == 1, 5000));
            Assert.True(Player.RunUntil(() => order.Count == 13));
            Assert.True(order.IndexOf("t.zip") < order.IndexOf("d7.zip"));
            Assert.Equal(target, File.ReadAllBytes(run.Local("t.zip")));
            Assert.Single(run.Gets("p.png"));
            // d0..d6 were still waiting and are fetched once; d7..d10 were paused mid-run and
            // fetched again, so d3 has 1 request and d8 has 2.
            for (int i = 0; i < 11; i++) Assert.Equal(i < 7 ? 1 : 2, run.Gets("d" + i + ".zip").Count);
        }
    }

    [Fact]
    public void TheDebuggerListsEachDownloadWithItsOutcomeAndHides()
    {
        using (var run = new DlRun())
        {
            // The debugger is attached to the manager, which is what lets its panel list the jobs.
            run.Manager.debugger = run.Managers.AddComponent<DownloadDebugger>();
            run.Serve("a.png", 1000);
            // No callbacks, as the four-argument Lua call gives.
            foreach (var name in new[] { "a.png", "missing.png" })
                run.Manager.Download(run.Files, name, run.Local(name), 3);
            Player.RunFrames(1);
            // While the jobs run, the panel shows the URL's tail and the priority 3.
            Assert.Contains("/a.png", GUI.Shown);
            Assert.Contains("3", GUI.Shown);
            // Once both jobs end, each row shows its outcome, Success or the server's error text,
            // followed by the x button.
            var ended = new[] { "", "/a.png", "Success", "/missing.png", "Status Code: 404-Not Found Message: not found", "x" };
            Assert.True(Player.RunUntil(() => GUI.Shown.SequenceEqual(ended)));

            // ShowOrHideDebuggerGUI toggles the panel. After it is shown again, clicking x hides
            // it and clears showGUI.
            run.Manager.ShowOrHideDebuggerGUI();
            Player.RunFrames(1);
            Assert.Empty(GUI.Shown);
            run.Manager.ShowOrHideDebuggerGUI();
            GUI.Click("x");
            Player.RunFrames(2);
            Assert.Empty(GUI.Shown);
            Assert.False(run.Manager.debugger.showGUI);
        }
    }

    [Fact]
    public void DownloadTestRowsShowTheirUrlsAndTheirButtonsStopPauseAndResume()
    {
        using (var run = new DlRun())
        {
            var panel = run.Managers.AddComponent<DownloadTest>();
            panel.urls = new[] { run.Files + "a.zip", run.Files + "b.zip" };
            int done = 0;
            foreach (var name in new[] { "a.zip", "b.zip" })
            {
                run.Serve(name, 100000);
                run.Manager.Download(run.Files, name, run.Local(name), 0, a => { }, a => done++, null);
            }
            Player.RunFrames(1);
            // Each row draws the name, a percentage, the state and three buttons.
            Assert.Equal(new[] { "a.zip", "0%", "Waiting", "Stop", "Pause", "Resume", "b.zip", "0%", "Waiting", "Stop", "Pause", "Resume" }, GUI.Shown);

            // One OnGUI pass per press, before any data arrives: Stop hits row a, then Pause row b.
            foreach (var button in new[] { "Stop", "Pause" })
            {
                GUI.Click(button);
                // Shown is cleared so that it holds only the fresh OnGUI pass.
                GUI.Shown.Clear();
                Player.Broadcast("OnGUI");
            }
            Player.RunFrames(30);
            // Row a was stopped and shows downloaded! with no buttons, though its file is never
            // written; row b is paused and keeps its buttons.
            Assert.Equal(new[] { "a.zip", "downloaded!", "b.zip", "0%", "Paused", "Stop", "Pause", "Resume" }, GUI.Shown);
            // Only row b still draws a Resume button, so this click resumes b.
            GUI.Click("Resume");
            Assert.True(Player.RunUntil(() => done == 1));
            Player.RunFrames(1);
            Assert.Equal(new[] { "a.zip", "downloaded!", "b.zip", "downloaded!" }, GUI.Shown);
            // Only the resumed download produced a file.
            Assert.False(File.Exists(run.Local("a.zip")));
            Assert.True(File.Exists(run.Local("b.zip")));
        }
    }
}
