/*
 * Runs Lua snippets against the bound download, unzip and storage classes. LuaScript passes C#
 * values to each snippet as "...", returns the snippet's results as an object array in which Lua
 * numbers arrive as doubles, and lua.Error returns the message of a failing call, which the tests
 * use to check the bindings' argument checks. The download tests add DownloadManager or
 * UnzipManager to a GameObject, serve files from a local server and run frames until the Lua
 * callbacks have filled in globals.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using Xunit;

/// <summary>The download, unzip and file storage classes as scripts reach them.</summary>
public class DownloadWrapTests
{
    [Fact]
    public void ScriptDownloadsThroughDownloadManagerInstanceWithLuaCallbacks()
    {
        using (var lua = new LuaScript())
        {
            var server = lua.StartServer();
            File.WriteAllText(lua.Root + "server/data.zip", "served");
            var go = new GameObject("managers");
            go.AddComponent<DownloadManager>();
            // Download takes a base URL and a relative path; the query right after it, before any
            // frame, finds the job under the two joined and reports it Waiting.
            var r = lua.Run(@"local url, path = ...
                local dm = DownloadManager.Instance
                dm:Download(url, 'files/data.zip', path, 0, function(e) progress = e.Progress end,
                    function(e) done = e.Url .. ' ' .. LuaFramework.Util.GetFileText(e.LocalPath) end,
                    function(e) done = 'failed ' .. e.Error.ErrorMsg end)
                local found, query = dm:QueryDownloadState(url .. 'files/data.zip', nil)
                return found, query.State == WorkerState.Waiting, dm == DownloadManager.Instance, dm.debugger",
                server.BaseUrl, lua.Root + "got/data.zip");
            // debugger reads back as nil until one is assigned.
            Assert.Equal(new object[] { true, true, true, null }, r);
            Assert.True(Player.RunUntil(() => lua.Get("return done") != null));
            Assert.Equal(server.BaseUrl + "files/data.zip served", lua.Get("return done"));
            // The last progress value reported is 100, so progress is given in percent.
            Assert.Equal(100.0, lua.Get("return progress"));

            var debugger = go.AddComponent<DownloadDebugger>();
            // Assigning through Lua stores the same component, passed here as the snippet's
            // argument.
            Assert.Same(debugger, lua.Get("DownloadManager.Instance.debugger = ...\nreturn DownloadManager.Instance.debugger", debugger));
            // The property setter rejects a value of the wrong type.
            Assert.Contains("DownloadDebugger expected, got number", lua.Error("DownloadManager.Instance.debugger = 1"));
            Assert.Contains("invalid arguments to method: DownloadManager.Download", lua.Error("DownloadManager.Instance:Download('a')"));
        }
    }

    [Fact]
    public void EventArgsAndErrorInfoAreMadeAndReadInLua()
    {
        using (var lua = new LuaScript())
        {
            // The constructors take worker id, URL and local path, then sizes; only the progress
            // and failed args take a progress or download size, and the failed arg also takes an
            // error info.
            var r = lua.Run(@"local p = DownloadProgressChangedEventArg.New(1, 'u1', 'l1', 50, 10, 20)
                local s = DownloadSuccessedEventArg.New(2, 'u2', 'l2', 30)
                local f = DownloadFailedEventArg.New(3, 'u3', 'l3', 5, 9, DownloadErrorInfo.New(DownloadErrorType.Net, 'down', '404'))
                p.CanCrossScenes = true
                return p.Progress, p.DownloadSize, p.TotalSize, p.CanCrossScenes, s.Url, s.Progress, s.TotalSize,
                    f.WorkerID, f.DownloadSize, f.Error.Type == DownloadErrorType.IntToEnum(1), f.Error.ErrorMsg, f.Error.HttpStatusCode");
            // The success arg reports Progress as 100 even though no progress was passed to it.
            Assert.Equal(new object[] { 50.0, 10.0, 20.0, true, "u2", 100.0, 30.0, 3.0, 5.0, true, "down", "404" }, r);
            // TotalSize has no setter on the success arg, so writing it fails.
            Assert.Contains("field or property 'TotalSize' does not exist", lua.Error("DownloadSuccessedEventArg.New(2, 'u', 'l', 3).TotalSize = 1"));
            Assert.Contains("boolean expected, got number", lua.Error("DownloadSuccessedEventArg.New(2, 'u', 'l', 3).CanCrossScenes = 1"));
            Assert.Contains("invalid arguments to ctor method: DownloadProgressChangedEventArg.New", lua.Error("DownloadProgressChangedEventArg.New(1)"));
            Assert.Contains("DownloadErrorInfo expected, got table", lua.Error("DownloadFailedEventArg.New(3, 'u', 'l', 5, 9, {})"));
            // Enum parameters reject a plain number; scripts must convert it with IntToEnum.
            Assert.Contains("DownloadErrorType expected", lua.Error("DownloadErrorInfo.New(1, 'x')"));
        }
    }

    [Fact]
    public void QueryResultFieldsAndWorkerStateEnum()
    {
        using (var lua = new LuaScript())
        {
            var r = lua.Run(@"local q = DownloadQueryResult.New()
                q.Url, q.Progress, q.State, q.Error = 5, 99.5, WorkerState.Complete, 'e'
                q.Error = nil
                return q.Url, q.Progress, q.State == WorkerState.IntToEnum(4), q.State == WorkerState.Failed, q.Error, tostring(q.State)");
            // Url, set to the number 5, reads back as the string "5", and Progress, set to 99.5,
            // reads back as 99, so the field keeps only the whole part.
            Assert.Equal(new object[] { "5", 99.0, true, false, null, "Complete" }, r);
            // Enum fields reject a raw number even when it names a valid state.
            Assert.Contains("WorkerState expected, got number", lua.Error("DownloadQueryResult.New().State = 4"));
            Assert.Contains("invalid arguments to ctor method: DownloadQueryResult.New", lua.Error("DownloadQueryResult.New(1)"));
        }
    }

    [Fact]
    public void FileStorageIsAGlobalClass()
    {
        using (var lua = new LuaScript())
        {
            Directory.CreateDirectory(lua.Root);
            File.WriteAllText(lua.Root + "a.png", "png");
            var r = lua.Run(@"local dir, file = ...
                local s = FileStorage.New('cache', 1024)
                s:Create(dir .. 'cache')
                s:Add('a', file)
                local found, info = s:TryGet('a', nil)
                return s.Name, s.Space, s.Directory, s:Contains('a'), found, info ~= nil, s:ConvertToStorageLocal('b.png'), s.CurrentSpace",
                lua.Root, lua.Root + "a.png");
            // Directory keeps the path exactly as given; ConvertToStorageLocal joins it to "b.png"
            // with "/", and Add does not raise CurrentSpace.
            Assert.Equal(new object[] { "cache", 1024.0, lua.Root + "cache", true, true, true, lua.Root + "cache/b.png", 0.0 }, r);
            Assert.Contains("field or property 'Name' does not exist", lua.Error("FileStorage.New('c', 1).Name = 'x'"));
            Assert.Contains("invalid arguments to ctor method: FileStorage.New", lua.Error("FileStorage.New('c')"));
            // The space argument is bound as int64, so a string is refused.
            Assert.Contains("int64 expected, got string", lua.Error("FileStorage.New('c', 'x')"));
        }
    }

    [Fact]
    public void ScriptPausesResumesStopsAndReplacesCallbacks()
    {
        using (var lua = new LuaScript())
        {
            var server = lua.StartServer();
            foreach (var name in new[] { "a.zip", "b.zip", "c.zip" })
                File.WriteAllBytes(lua.Root + "server/" + name, new byte[100000]);
            var go = new GameObject("managers");
            go.AddComponent<DownloadManager>();
            string files = server.BaseUrl + "files/";
            // The callbacks for b are replaced before any frame runs; the call returns true
            // because the download is found.
            Assert.Equal(true, lua.Get(@"local files, dir = ...
                done = {}
                for _, name in ipairs({'a.zip', 'b.zip', 'c.zip'}) do
                    DownloadManager.Instance:Download(files, name, dir .. name, 0, function() end, function(e) done[#done + 1] = name end,
                        function(e) done[#done + 1] = 'failed ' .. name end)
                end
                return DownloadManager.Instance:RepalceCallBackOfDownload(files .. 'b.zip', nil, function(e) done[#done + 1] = 'new b.zip' end)",
                files, lua.Root + "got/"));
            // One frame lets the downloads start before they are paused and stopped.
            Player.RunFrames(1);
            var r = lua.Run(@"local files, dm = ..., DownloadManager.Instance
                dm:PauseDownload(files .. 'a.zip')
                dm:StopDownload(files .. 'c.zip')
                local found, q = dm:QueryDownloadState(files .. 'a.zip', nil)
                return found, q.State == WorkerState.Paused, dm:QueryDownloadState(files .. 'c.zip', nil)", files);
            // A stopped download is no longer found: the query returns false and a nil result.
            Assert.Equal(new object[] { true, true, false, null }, r);
            // With a paused and c stopped, only b finishes, and its success goes to the
            // replacement callback.
            Assert.True(Player.RunUntil(() => (double)lua.Get("return #done") == 1));
            Player.RunFrames(10);
            lua.Run("DownloadManager.Instance:ResumeDownload((...) .. 'a.zip')", files);
            Assert.True(Player.RunUntil(() => (double)lua.Get("return #done") == 2));
            // b's replacement callback came first and a finished after it was resumed; the count
            // of 2 shows c's failure callback never ran.
            Assert.Equal(new object[] { "new b.zip", "a.zip" }, lua.Run("return done[1], done[2]"));

            var debugger = go.AddComponent<DownloadDebugger>();
            lua.Run("DownloadManager.Instance.debugger = ...\nDownloadManager.Instance:ShowOrHideDebuggerGUI()", debugger);
            // The toggle reaches the component through the debugger field set from Lua.
            Assert.False(debugger.showGUI);
            Assert.Contains("wrong number of arguments", lua.Error("DownloadManager.Instance:StartImmediately('a')"));
            Assert.Contains("string expected, got table", lua.Error("DownloadManager.Instance:PauseDownload({})"));
        }
    }

    [Fact]
    public void ScriptGetsUnzipProgressAndAFailureWithItsMessage()
    {
        using (var lua = new LuaScript())
        {
            Directory.CreateDirectory(lua.Root);
            // SharpZipLib writes one 8 MB entry of zeros, so extraction is expected to report
            // progress along the way.
            using (var zip = new ZipOutputStream(File.Create(lua.Root + "big.zip")))
            {
                zip.PutNextEntry(new ZipEntry("big.bin"));
                zip.Write(new byte[8000000], 0, 8000000);
            }
            new GameObject("managers").AddComponent<UnzipManager>();
            // none.zip does not exist; its failure callback receives a message that names it.
            lua.Run(@"local dir = ...
                done, progress = {}, {}
                for _, name in ipairs({'big.zip', 'none.zip'}) do
                    UnzipManager.Instance:Unzip(dir .. name, dir .. 'out/', function() done[#done + 1] = name end,
                        function(e) done[#done + 1] = e end, function(p) progress[#progress + 1] = p end)
                end", lua.Root);
            Assert.True(Player.RunUntil(() => (double)lua.Get("return #done") == 2));
            var r = lua.Run("return done[1], done[2], #progress > 0, type(progress[1])");
            // Progress values reach Lua as plain numbers.
            Assert.Equal(new object[] { "big.zip", true, "number" }, new[] { r[0], r[2], r[3] });
            Assert.Contains("none.zip", (string)r[1]);
            Assert.Equal(8000000, new FileInfo(lua.Root + "out/big.bin").Length);
            Assert.Contains("wrong number of arguments", lua.Error("UnzipManager.Instance:Unzip('a', 'b')"));
            Assert.Contains("Action expected, got number", lua.Error("UnzipManager.Instance:Unzip('a', 'b', 1, nil, nil)"));
        }
    }
}
