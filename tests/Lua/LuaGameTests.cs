/*
 * Runs the game itself through PlayerRun: Launch starts it, the hot update fetches main.lua into
 * Util.DataPath, and control passes to Lua. The tests check main script output, that application
 * focus, pause and quit events reach AppPauseUtil only while the LuaManager exists, and that a
 * script error is logged as a LuaException while loading goes on. The last test uses LuaScript
 * alone to check LuaHttpRequest callbacks.
 */
using System.IO;
using System.Linq;
using LuaFramework;
using UnityEngine;
using Xunit;

/// <summary>The Lua layer in the running game: the hot-updated main script, C# calling Lua, script errors, Lua HTTP requests.</summary>
public class LuaGameTests
{
    [Fact]
    public void HotUpdatedMainScriptRunsAndDownloadsFromTheServer()
    {
        using (var run = new PlayerRun())
        {
            run.Launch();
            // The download line is the last script output checked, so waiting for it covers the
            // earlier lines.
            Assert.True(run.RunUntil(() => run.Log.Exists(l => l.StartsWith("Lua downloaded"))));
            Assert.True(File.Exists(Util.DataPath + "lua/main.lua"));
            Assert.Contains("Lua Main: hot update running", run.Log);
            Assert.Contains("Lua data path: " + Util.DataPath, run.Log);
            Assert.Contains("Lua downloaded " + run.Server.BaseUrl + "files/hello.txt: Hello from the server", run.Log);
        }
    }

    [Fact]
    public void FocusPauseAndQuitReachAppPauseUtilOnlyWhileLuaRuns()
    {
        using (var run = new PlayerRun())
        {
            run.Launch();
            Assert.True(run.RunUntil(() => Object.FindObjectOfType<AppPauseManager>() != null));
            // This pause is sent before the hand-off to Lua and must not show up in the
            // AppPauseUtil lines checked at the end.
            Player.Broadcast("OnApplicationPause", true);
            Assert.True(run.RunUntil(() => run.HandedOff));
            Player.Broadcast("OnApplicationFocus", false);
            Player.Broadcast("OnApplicationPause", true);
            Application.Quit();
            // Once the LuaManager is destroyed and a frame has run, the later pause must no longer
            // reach the script.
            Object.Destroy(Object.FindObjectOfType<LuaManager>());
            Player.Frame();
            Player.Broadcast("OnApplicationPause", false);
            Assert.Equal(new[] { "AppPauseUtil.OnApplicationFocus\tfalse", "AppPauseUtil.OnApplicationPause\ttrue", "AppPauseUtil.OnApplicationQuit" },
                run.Log.Where(l => l.StartsWith("AppPauseUtil")));
        }
    }

    [Fact]
    public void AScriptErrorIsReportedAsALuaErrorAndTheGameGoesOn()
    {
        using (var run = new PlayerRun())
        {
            run.Launch();
            Assert.True(run.RunUntil(() => run.HandedOff));
            File.WriteAllText(Util.DataPath + "lua/main.lua", "function Main()\n  local x = nil .. 'x'\nend");
            run.Log.Clear();
            run.Launch();
            Assert.True(run.RunUntil(() => run.HandedOff));
            Assert.Contains("LuaException: main.lua:2: attempt to concatenate a nil value", run.Log);
            // Loading still reaches 90% after the error, within 300 frames.
            Assert.True(run.RunUntil(() => Scenes.Percent.text == "90%", 300));
        }
    }

    [Fact]
    public void LuaHttpRequestGetAndPostCallBackWithCodeAndBody()
    {
        using (var lua = new LuaScript())
        {
            var server = lua.StartServer();
            File.WriteAllText(lua.Root + "server/hello.txt", "hello");
            lua.Run(@"local base = ...
                got = {}
                LuaHttpRequest.New(base .. 'files/hello.txt', 'get', function(code, body) got.get = code .. ' ' .. body end):Do()
                local post = LuaHttpRequest.New(base .. 'echo', 'post', function(code, body) got.post = code .. ' ' .. body end)
                post:AddField('msg', 'hi')
                post:AddHeader('X-Test', '1')
                post:Do()
                LuaHttpRequest.New(base .. 'none', 'get', function(code, body) got.none = code .. ' [' .. body .. ']' end):Do()",
                server.BaseUrl);
            Assert.True(Player.RunUntil(() => lua.Get("return got.get and got.post and got.none") != null));
            // The echo endpoint returns the posted fields as form text; an unknown path reports
            // code -1 with an empty body.
            Assert.Equal(new object[] { "200 hello", "200 msg=hi", "-1 []" }, lua.Run("return got.get, got.post, got.none"));
            Assert.Contains("invalid arguments to ctor method: LuaHttpRequest.New", lua.Error("LuaHttpRequest.New()"));
            // The third constructor argument must be a function.
            Assert.Contains("bad argument #3 (function expected, got string)", lua.Error("LuaHttpRequest.New('u', 'get', 'f')"));
        }
    }
}
