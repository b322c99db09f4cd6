/*
 * Checks ResourceManager against the placeholder bundles that AssetStage writes, where each bundle
 * file lists its asset names and the manifest makes shop depend on ui and common, ui on common,
 * and broken on a missing nosuch. Loads are made with C# or Lua callbacks, and the tests then read
 * the objects delivered, the per-bundle reference counts and the log. Counts build up across each
 * test, so the order of loads and unloads is what the expected numbers rest on; the last test
 * reaches the same manager from main.lua.
 */
using System.Linq;
using LuaFramework;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

/// <summary>ResourceManager: assets loaded from placeholder bundles, and the reference-counted unload.</summary>
public class ResourceTests
{
    [Fact]
    public void LoadsEachKindOfAssetInTheOrderOfTheNames()
    {
        using (var s = new AssetStage())
        using (var lua = AssetStage.Lua())
        {
            var res = s.Res;
            // Panel and Button exist only in the data folder's ui, which lists Panel, Button and
            // Icon, not in the package's ui with OldPanel, so finding them shows the data folder
            // copy is used.
            res.LoadPrefab("ui", new[] { "Panel", "Button" }, AssetStage.Recorder(lua, "prefabs"));
            res.LoadSprite("ui", new[] { "Icon" }, AssetStage.Recorder(lua, "sprites"));
            res.LoadAudioClip("audio", new[] { "click", "win" }, AssetStage.Recorder(lua, "clips"));
            res.LoadAudioClip("audio", "bgm", AssetStage.Recorder(lua, "bgm"));
            // Plain C# callbacks get the same Object[] shape as the Lua ones.
            Object[] byAction = null, one = null, mixers = null;
            res.LoadAudioClip("audio", new[] { "win", "click" }, objs => byAction = objs);
            res.LoadAudioClip("audio", "bgm", objs => one = objs);
            res.LoadAudioMixer("audio", new[] { "SlotMixer", "MainMixer" }, objs => mixers = objs);

            var prefabs = (Object[])lua.DoString("return prefabs[1]")[0];
            Assert.Equal(new[] { "Panel", "Button" }, prefabs.Select(o => o.name));
            Assert.All(prefabs, o => Assert.IsType<GameObject>(o));
            // Loading a prefab doesn't place it in the scene, so Find sees nothing named Panel.
            Assert.Null(GameObject.Find("Panel"));
            Assert.IsType<Sprite>(((Object[])lua.DoString("return sprites[1]")[0]).Single());
            var clips = (Object[])lua.DoString("return clips[1]")[0];
            Assert.Equal(new[] { "click", "win" }, clips.Select(o => o.name));
            // Asking for win then click gives the earlier clips in that swapped order.
            Assert.Equal(new[] { clips[1], clips[0] }, byAction);
            Assert.Equal("bgm", ((Object[])lua.DoString("return bgm[1]")[0]).Single().name);
            Assert.IsType<AudioClip>(one.Single());
            Assert.Equal(new[] { "SlotMixer", "MainMixer" }, mixers.Select(o => o.name));
            Assert.All(mixers, o => Assert.IsType<AudioMixer>(o));

            // Loaded bundles serve their prefabs without another reference.
            Assert.Same(prefabs[1], res.LoadPrefabOnLoadedAssertBundle("ui", "Button"));
            // shop was never loaded, so nothing is served from it.
            Assert.Null(res.LoadPrefabOnLoadedAssertBundle("shop", "ShopPanel"));
            // ui was loaded twice above, once for the prefabs and once for the sprite, hence 2.
            Assert.Equal(2, res.GetLoadedAssetBundle("ui").m_ReferencedCount);
            res.PrintLoadedAssertBundleNames();
            // The number is the reference count: audio was loaded five times above, and the Lua
            // test logs (1) after its single load of the same five-name bundle.
            Assert.True(s.Logged("Loaded AssetBundle: audio (5)"));

            // A missing bundle or asset gives null in its place.
            res.LoadPrefab("nosuch", new[] { "Panel" }, AssetStage.Recorder(lua, "missing"));
            // Gone isn't in ui, so its slot is null and Panel still arrives second.
            res.LoadPrefab("ui", new[] { "Gone", "Panel" }, AssetStage.Recorder(lua, "partly"));
            Assert.Equal(new Object[] { null }, (Object[])lua.DoString("return missing[1]")[0]);
            Assert.Equal(new[] { null, prefabs[0] }, (Object[])lua.DoString("return partly[1]")[0]);
            Assert.True(s.Logged("AssetBundle not found: nosuch"));
            Assert.True(s.Logged("Asset not found: ui/Gone"));
        }
    }

    [Fact]
    public void UnloadGivesBackReferencesAndReleasesDependencies()
    {
        using (var s = new AssetStage())
        using (var lua = AssetStage.Lua())
        {
            var res = s.Res;
            // Each load disposes the function it calls back, so the later loads fetch it again.
            res.LoadPrefab("shop", new[] { "ShopPanel" }, AssetStage.Recorder(lua, "got"));
            // These two ui loads add to the reference ui already got as shop's dependency.
            res.LoadPrefab("ui", new[] { "Panel" }, lua.GetFunction("got_f"));
            res.LoadPrefab("ui", new[] { "Panel" }, lua.GetFunction("got_f"));
            var shopPanel = ((Object[])lua.DoString("return got[1]")[0])[0];
            var panel = ((Object[])lua.DoString("return got[2]")[0])[0];
            int Count(string ab) { return res.GetLoadAssetBundleForUnload(ab).m_ReferencedCount; }
            // shop counts its one load and ui counts the dependency plus the two direct loads; the
            // test expects common at 2.
            Assert.Equal((1, 3, 2), (Count("shop"), Count("ui"), Count("common")));

            // Trace: ui goes 3 to 2 here; unloading shop then removes it and takes one from each
            // dependency, leaving ui 1 and common 1.
            res.UnloadAssetBundle("ui");
            // With true, the objects loaded from shop go as well, which is why shopPanel compares
            // equal to null afterwards.
            res.UnloadAssetBundle("shop", true);
            Assert.Null(res.GetLoadAssetBundleForUnload("shop"));
            Assert.True(shopPanel == null);
            Assert.Equal((1, 1), (Count("ui"), Count("common")));
            // Two more unloads take ui to 0, and releasing ui takes common to 0 too, so no bundle
            // stays loaded.
            res.UnloadAssetBundle("ui");
            res.UnloadAssetBundle("ui");
            Assert.Empty(res.m_LoadedAssetBundles);
            // panel came from ui, which was unloaded without true, so the object itself survives.
            Assert.True(panel != null);

            // A bundle whose dependency is missing loads, but does not count as loaded.
            res.LoadPrefab("broken", new[] { "Thing" }, lua.GetFunction("got_f"));
            Assert.True(s.Logged("AssetBundle not found: nosuch"));
            Assert.NotNull(res.GetLoadAssetBundleForUnload("broken"));
            // The bundle is kept for unloading, but neither GetLoadedAssetBundle nor
            // LoadPrefabOnLoadedAssertBundle will use it while a dependency is missing.
            Assert.Null(res.GetLoadedAssetBundle("broken"));
            Assert.Null(res.LoadPrefabOnLoadedAssertBundle("broken", "Thing"));
        }
    }

    [Fact]
    public void LuaReachesTheManagersAndTheTweenOptionsThroughTheBinder()
    {
        using (var s = new AssetStage())
        {
            // main.lua is only in the package: LuaManager's second search path finds it.
            Util.WriteFileText(Util.ReadonlyAssetsPath() + "lua/main.lua", @"
Test = {}
function Main()
  ResManager:LoadPrefab('ui', { 'Panel', 'Gone' }, function(objs) Test.prefabs = objs end)
  ResManager:LoadAudioClip('audio', 'click', function(objs) Test.clip = objs[0] end)
  ResManager:UnloadAssetBundle('ui')
  ResManager:PrintLoadedAssertBundleNames()
  local ok, err = pcall(ResManager.LoadAudioClip, ResManager, 'audio', 1, 2)
  local o = DG.Tweening.Plugins.Options.ColorOptions.New()
  o.alphaOnly = true
  local alpha = o.alphaOnly
  o:Reset()
  DG.Tweening.Plugins.Options.NoOptions.New():Reset()
  Test.results = { ResManager.IsInitialized, ResManager:GetLoadedAssetBundle('ui') == nil, err, alpha, o.alphaOnly, SoundManager, SocketManager }
  for _, f in ipairs({ function() o.alphaOnly = 1 end, function() DG.Tweening.Plugins.Options.NoOptions.Reset(1) end,
      function() SocketManager:SendConnect('127.0.0.1', 'x') end }) do
    table.insert(Test.results, select(2, pcall(f)))
  end
  ResManager.IsInitialized = false
end
function Test.Results() return Test.prefabs, Test.clip, Test.results end");
            // InitStart runs main.lua, so every line of Main has run before Results is read.
            s.Manager.AddComponent<LuaManager>().InitStart();
            // Results returns three values: the prefab array, the clip and the results table.
            var r = Util.CallMethod("Test", "Results");
            var prefabs = (Object[])r[0];
            Assert.Equal("Panel", prefabs[0].name);
            // Gone has no asset, so the Lua callback got null in its place.
            Assert.Null(prefabs[1]);
            // Inside Lua, objs[0] indexes the C# array from 0, so this is the first clip.
            Assert.Equal("click", ((AudioClip)r[1]).name);
            // ToArray is zero-based, so results[0] holds Lua's Test.results[1].
            var results = ((LuaInterface.LuaTable)r[2]).ToArray();
            // IsInitialized was true, ui had been unloaded, alphaOnly read true once set, and
            // Reset put it back to false.
            Assert.Equal(new object[] { true, true, true, false }, new[] { results[0], results[1], results[3], results[4] });
            // pcall caught the call with 1 and 2, which fit no LoadAudioClip overload; its message
            // is results[2].
            Assert.Contains("invalid arguments to method: LuaFramework.ResourceManager.LoadAudioClip", (string)results[2]);
            Assert.Same(s.Manager.GetComponent<SoundManager>(), results[5]);
            Assert.Same(s.Manager.GetComponent<SocketManager>(), results[6]);
            // The last three are the pcall loop's messages: a number given to a bool property, a
            // number as the self of NoOptions.Reset, and a string where SendConnect wants a
            // number.
            Assert.Contains("boolean expected, got number", (string)results[7]);
            Assert.Contains("NoOptions expected, got number", (string)results[8]);
            Assert.Contains("number expected, got string", (string)results[9]);
            // Main set IsInitialized to false from Lua, and the C# object shows it.
            Assert.False(s.Res.IsInitialized);
            Assert.True(s.Logged("Loaded AssetBundle: audio (1)"));
            // audio shows 1 after its one load, and ui, unloaded by Main before the print, isn't
            // listed.
            Assert.False(s.Logged("Loaded AssetBundle: ui"));
        }
    }
}
