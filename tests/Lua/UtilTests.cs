/*
 * LuaFramework.Util is called from Lua scripts through its wrap, covering its argument checks and
 * how it treats files, saved settings, time, strings, the object tree and UI callbacks. Each test
 * runs in its own LuaScript, whose data folders sit under a temporary Root. Engine statics changed
 * here, internetReachability and the GameNet PlayerPrefs key, are reset at the end of the tests
 * that change them. The button test goes through StartManager, so its calls reach globals defined
 * in main.lua.
 */
using System;
using System.IO;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>LuaFramework.Util as scripts use it: its wrap, and its file, time and string rules.</summary>
public class UtilTests
{
    [Fact]
    public void ScriptsReachUtilInTheLuaFrameworkModule()
    {
        using (var lua = new LuaScript())
        {
            // DataPath is persistentDataPath followed by 'myplugins/luaframework/', and md5 gives
            // the lowercase hex digest.
            var r = lua.Run("local Util = LuaFramework.Util\nreturn Util.md5('abc'), Util.DataPath, Util.New()");
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", r[0]);
            Assert.Equal(lua.Root + "persistent/myplugins/luaframework/", r[1]);
            Assert.IsType<Util>(r[2]);
            Assert.Contains("field or property 'DataPath' does not exist", lua.Error("LuaFramework.Util.New().DataPath = 'x'"));
            Assert.Contains("bad argument #1 (string expected, got table)", lua.Error("LuaFramework.Util.md5({})"));
            // The colon call passes the Util table as an extra first argument, so md5 sees two
            // arguments.
            Assert.Contains("wrong number of arguments", lua.Error("LuaFramework.Util:md5('abc')"));
            Assert.Contains("invalid arguments to ctor method", lua.Error("LuaFramework.Util.New(1)"));
        }
    }

    [Fact]
    public void NetAvailableAndIsWifiFollowTheReachability()
    {
        using (var lua = new LuaScript())
        {
            string read = "return LuaFramework.Util.NetAvailable, LuaFramework.Util.IsWifi";
            Assert.Equal(new object[] { true, true }, lua.Run(read));
            Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
            Assert.Equal(new object[] { true, false }, lua.Run(read));
            Application.internetReachability = NetworkReachability.NotReachable;
            Assert.Equal(new object[] { false, false }, lua.Run(read));
            // Reachability is an engine static, so it is set back to the local network, the state
            // 320 expects, for the tests that follow.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    [Fact]
    public void FileRules()
    {
        using (var lua = new LuaScript())
        {
            Directory.CreateDirectory(Application.streamingAssetsPath);
            File.WriteAllText(Application.streamingAssetsPath + "/files.txt", "abc");
            // WriteFileText creates the missing folders a and a/b. ReplaceFile moves d.txt to
            // e.txt, so d.txt is gone and a lists two files, one of them inside b. A missing file
            // reads as nil and a missing folder gives an empty array.
            var r = lua.Run(@"local Util, dir = LuaFramework.Util, ...
                Util.WriteFileText(dir .. 'a/b/c.txt', 'text')
                Util.WriteFileText(dir .. 'a/d.txt', 'd')
                Util.ReplaceFile(dir .. 'a/d.txt', dir .. 'a/e.txt')
                local files = Util.GetAllFiles(dir .. 'a')
                return Util.GetFileText(dir .. 'a/b/c.txt'), Util.IsFileExist(dir .. 'a/d.txt'), files.Length,
                    Util.GetFileText(dir .. 'none'), Util.GetAllFiles(dir .. 'none').Length,
                    Util.ReadFromAndroidAssert('files.txt'), Util.ReadFromAndroidAssert('none'),
                    Util.IsPathRootedOnAndroidAssert(Util.ReadonlyAssetsPath() .. 'files.txt'), Util.IsPathRootedOnAndroidAssert(dir)",
                lua.Root);
            Assert.Equal(new object[] { "text", false, 2.0, null, 0.0 }, r[..5]);
            // files.txt holds 'abc', which ReadFromAndroidAssert returns as those three bytes,
            // while a missing asset gives null.
            Assert.Equal(new byte[] { 97, 98, 99 }, r[5]);
            Assert.Equal(new object[] { null, true, false }, r[6..]);
            var files = Util.GetAllFiles(lua.Root + "a");
            // The list is sorted so the comparison does not depend on the order GetAllFiles
            // returns.
            Array.Sort(files);
            Assert.Equal(new[] { lua.Root + "a/b/c.txt", lua.Root + "a/e.txt" }, files);
        }
    }

    [Fact]
    public void LocalSettingOpenIdAndGameNetAreKept()
    {
        using (var lua = new LuaScript())
        {
            string read = "local Util = LuaFramework.Util\nreturn Util.ReadLocalSettingTXT(), Util.ReadLocalOpenId(), Util.GetGameNet()";
            // With no GameNet key, GetGameNet falls back to 'external'; the key is deleted again
            // at the end so later tests see that default.
            PlayerPrefs.DeleteKey("GameNet");
            Assert.Equal(new object[] { null, null, "external" }, lua.Run(read));
            lua.Run("local Util = LuaFramework.Util\nUtil.ModifyLocalSettingTXT('music=0') Util.ModifyLocalOpenId('fb_42') Util.SetGameNet('internal')");
            Assert.Equal(new object[] { "music=0", "fb_42", "internal" }, lua.Run(read));
            Assert.True(File.Exists(Application.persistentDataPath + "/OpenId.txt"));
            Assert.Equal("internal", PlayerPrefs.GetString("GameNet"));
            PlayerPrefs.DeleteKey("GameNet");
        }
    }

    [Fact]
    public void TimeRules()
    {
        using (var lua = new LuaScript())
        {
            // GetTime and NowMillisecond are Unix milliseconds, bracketed by readings taken before
            // and after the snippet; GetTime comes back as a Lua integer.
            long before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var r = lua.Run(@"local Util = LuaFramework.Util
                return Util.GetTime(), math.type(Util.GetTime()), Util.NowMillisecond(),
                    Util.UnixTimeToDate(40000000, 'yyyy'), Util.UnixTimeToDate(40000000.9, 'ss'), Util.FormatDateToMail('2020-01-31 08:00:00')");
            long after = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            Assert.InRange((double)r[0], before, after);
            Assert.Equal("integer", r[1]);
            Assert.InRange((double)r[2], before, after + 1);
            // 40000000 seconds is about 463 days after 1970, hence 1971. 40000000 = 666666 times
            // 60 plus 40 gives second 40, and 40000000.9 still gives 40 because the fraction does
            // not round up. FormatDateToMail turns year-month-day into month/day/year.
            Assert.Equal(new object[] { "1971", "40", "01/31/2020" }, r[3..]);
            Assert.Contains("number expected, got string", lua.Error("LuaFramework.Util.UnixTimeToDate('x', 'yyyy')"));
        }
    }

    [Fact]
    public void StringAndNumberRules()
    {
        using (var lua = new LuaScript())
        {
            // GetStringLength counts characters: '中文ab' is 4 characters but 8 bytes in UTF-8,
            // which Lua's # counts, and nil counts as 0. 9007199254740993 is 2^53 + 1, which no
            // double holds exactly, so the equality shows Long reaches Lua as an exact integer.
            var r = lua.Run(@"local Util = LuaFramework.Util
                return Util.StringStartsWith('Slots', 'Sl'), Util.StringEndsWith('Slots', 'ts'), Util.StringContains('Slots', 'x'),
                    Util.GetStringLength('中文ab'), #'中文ab', Util.GetStringLength(nil), Util.Uid('player_1024'), Util.Uid('1024'),
                    Util.Int('12'), Util.Float(0.5), Util.Long('9007199254740993') == 9007199254740993, Util.Random(1, 2)");
            Assert.Equal(new object[] { true, true, false, 4.0, 8.0, 0.0, "1024", "1024", 12.0, 0.5, true }, r[..11]);
            Assert.InRange((double)r[11], 1, 2);
            // Int parses its text, so 'x' surfaces the parse's FormatException in the Lua error.
            Assert.Contains("FormatException", lua.Error("LuaFramework.Util.Int('x')"));
        }
    }

    [Fact]
    public void ObjectsTreeAndSortingOrder()
    {
        using (var lua = new LuaScript())
        {
            var root = new GameObject("root");
            var a = new GameObject("a");
            a.transform.SetParent(root.transform, false);
            var b = new GameObject("b");
            b.transform.SetParent(a.transform, false);
            var canvas = b.AddComponent<Canvas>();
            canvas.sortingOrder = 5;
            new GameObject("c").transform.SetParent(root.transform, false);
            // b's Canvas at sortingOrder 5 moves by -2 to 3. Child follows the path 'a/b' and also
            // accepts a Transform (select(3, ...) is root.transform), giving nil for a missing
            // name. Peer finds c beside a, but gives nil for 'a' from root, since a is root's
            // child, not its sibling.
            var r = lua.Run(@"local Util, root, a = LuaFramework.Util, ...
                Util.SetSortingOrderRelative(root, -2)
                return Util.Child(root, 'a/b'), Util.Child(select(3, ...), 'x'), Util.Peer(a, 'c'), Util.Peer(root, 'a')",
                root, a, root.transform);
            Assert.Equal(new object[] { b, null, root.transform.Find("c").gameObject, null }, r);
            Assert.Equal(3, canvas.sortingOrder);
            lua.Run("LuaFramework.Util.ClearChild(...)", root.transform);
            Player.Frame();
            Assert.Equal(0, root.transform.childCount);
        }
    }

    [Fact]
    public void ButtonSliderAndScrollCallbacksCallLua()
    {
        using (var lua = new LuaScript())
        {
            var go = new GameObject("button");
            var button = go.AddComponent<Button>();
            // main.lua defines ButtonUtil.OnClick, which records the binding id on each click, and
            // the functions Bind, Unbind and Clicks that CallFunction invokes by name.
            var manager = lua.StartManager(@"Util = LuaFramework.Util
                ButtonUtil = { clicks = {} }
                function ButtonUtil.OnClick(id) table.insert(ButtonUtil.clicks, id) end
                function Bind(go, button) return Util.ButtonBindClick(go), Util.ButtonBindClick(go), Util.GetButtonBindingID(button) end
                function Unbind(go) return Util.ButtonUnbindClick(go), Util.ButtonUnbindClick(go) end
                function Clicks() return #ButtonUtil.clicks, ButtonUtil.clicks[1] end");
            var ids = manager.CallFunction("Bind", go, button);
            Assert.True((double)ids[0] > 0);
            // Binding the same GameObject twice returns the same id, and GetButtonBindingID
            // reports it too.
            Assert.Equal(new[] { ids[0], ids[0] }, ids[1..]);
            button.onClick.Invoke();
            Assert.Equal(new[] { 1.0, ids[0] }, manager.CallFunction("Clicks"));
            // The first unbind returns that id and the second 0, and a later click adds nothing
            // (449).
            Assert.Equal(new[] { ids[0], 0.0 }, manager.CallFunction("Unbind", go));
            button.onClick.Invoke();
            Assert.Equal(1.0, manager.CallFunction("Clicks")[0]);

            var slider = go.AddComponent<Slider>();
            var scroll = go.AddComponent<ScrollRect>();
            // onScroll is kept in a global so RemoveScrollRectChangeCallBack gets the same
            // function it added. The slider reports 0.5, the scroll its x + y = 3, and the removed
            // callback leaves seen[3] nil.
            lua.Run(@"local Util, slider, scroll = LuaFramework.Util, ...
                seen = {}
                Util.AddSliderChangeCallBack(slider, function(v) table.insert(seen, v) end)
                onScroll = function(p) table.insert(seen, p.x + p.y) end
                Util.AddScrollRectChangeCallBack(scroll, onScroll)", slider, scroll);
            slider.value = 0.5f;
            scroll.onValueChanged.Invoke(new Vector2(1, 2));
            lua.Run("LuaFramework.Util.RemoveScrollRectChangeCallBack(..., onScroll)", scroll);
            scroll.onValueChanged.Invoke(new Vector2(1, 2));
            Assert.Equal(new object[] { 0.5, 3.0, null }, lua.Run("return seen[1], seen[2], seen[3]"));
        }
    }
}
