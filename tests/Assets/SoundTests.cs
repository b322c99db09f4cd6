/*
 * Exercises SoundManager on the stage's manager object. One test covers background music, fades,
 * mixer routing and volume, one-shot effects and unloading. The other covers effect handles, their
 * end callbacks into Lua, reuse of pooled players, pausing, looping, removal and a missing clip.
 * Clips and mixers load from the "audio" bundle through the ResourceManager, and each Lua callback
 * is a recorder whose call count AssetStage.Calls reads. Both tests call InitAudioMixer before
 * anything plays, since routing is checked against the mixers it loaded.
 */
using LuaFramework;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

/// <summary>SoundManager on the game's manager object, loading its clips and mixers through the ResourceManager.</summary>
public class SoundTests
{
    /// <summary>
    /// Adds the component and runs one frame, so its start-up has run before a test calls into it.
    /// </summary>
    static SoundManager Sound(AssetStage s)
    {
        var sound = s.Manager.AddComponent<SoundManager>();
        Player.Frame();
        return sound;
    }

    [Fact]
    public void PlaysMusicAndEffectsThroughTheMixers()
    {
        using (var s = new AssetStage())
        using (var lua = AssetStage.Lua())
        {
            var sound = Sound(s);
            var bgm = sound.GetComponent<AudioSource>();
            // The mixer callback fires once for the whole list, and the music source is routed to
            // the first mixer's BGM group.
            sound.InitAudioMixer("audio", new[] { "MainMixer", "SlotMixer" }, AssetStage.Recorder(lua, "mixed"));
            Assert.Equal(1, AssetStage.Calls(lua, "mixed"));
            Assert.Equal(("BGM", "MainMixer"), (bgm.outputAudioMixerGroup.name, bgm.outputAudioMixerGroup.audioMixer.name));

            // Music plays looped at full volume.
            sound.PlayBackSound("audio", "bgm", "BGM");
            Assert.True(sound.IsBGMPlaying());
            Assert.Equal(("bgm", true, 1f), (bgm.clip.name, bgm.loop, bgm.volume));
            sound.PauseBackSound();
            Assert.False(sound.IsBGMPlaying());
            // Sixty frames after resuming the music still plays, since a looped clip does not end.
            sound.ResumeBackSound();
            Player.RunFrames(60);
            Assert.True(sound.IsBGMPlaying());
            sound.StopBackSound();
            Assert.False(sound.IsBGMPlaying());
            // A fade-in whose clip fails to load does not restart the stopped music.
            sound.PlayBackSoundFadeIn("audio", "nosuch", "BGM");
            Assert.False(sound.IsBGMPlaying());

            // The fade-in is partway through at 15 frames and at exactly 1 by frame 35.
            sound.PlayBackSoundFadeIn("audio", "bgm", "BGM");
            Player.RunFrames(15);
            Assert.InRange(bgm.volume, 0.1f, 0.99f);
            Player.RunFrames(20);
            Assert.Equal(1f, bgm.volume);
            bool faded = false;
            // Fading out ends at volume 0 with the music stopped before the callback reports done;
            // fading in restarts playback at once and climbs back to 1.
            sound.TweenOutBGM(0.5f, () => faded = true);
            Assert.True(Player.RunUntil(() => faded, 20));
            Assert.Equal((0f, false), (bgm.volume, sound.IsBGMPlaying()));
            sound.TweenInBGM(0.5f, () => faded = false);
            Assert.True(sound.IsBGMPlaying());
            Assert.True(Player.RunUntil(() => !faded, 20));
            Assert.Equal(1f, bgm.volume);

            // Mixer volume is given 0..80 and set in dB; the Lua callback runs on every update.
            sound.TweenMixerVolume("Music", 40, 0.5f, AssetStage.Recorder(lua, "volume"));
            Player.RunFrames(20);
            Assert.True(AssetStage.Calls(lua, "volume") >= 15);
            ((AudioMixer)sound.GetComponent<ResourceManager>().GetLoadedAssetBundle("audio").m_AssetBundle.LoadAsset("MainMixer", typeof(AudioMixer))).GetFloat("Music", out float db);
            Assert.Equal(-40f, db);

            // After the switch, new effects are routed to SlotMixer's SFX group; an unknown mixer
            // name only logs, with the name in the message.
            sound.SwitchAudioMixer("SlotMixer");
            int click = sound.PlaySound("audio", "click", "SFX");
            Assert.Equal(("SFX", "SlotMixer"), (sound.GetSoundByHash(click).outputAudioMixerGroup.name, sound.GetSoundByHash(click).outputAudioMixerGroup.audioMixer.name));
            sound.SwitchAudioMixer("NoMixer");
            Assert.True(s.Logged("尝试加载一个不存在的AudioMixer!尝试加载名称:NoMixer"));

            // Effects played directly follow the sound-effect setting.
            var clip = (AudioClip)sound.GetSoundByHash(click).clip;
            // With the sound-effect preference at 0, Play creates no one-shot object; at 1 it
            // creates a playing one, which is gone 35 frames later once the clip has finished.
            PlayerPrefs.SetInt("MyPlugins/LuaFramework_SoundEffect", 0);
            sound.Play(clip, Vector3.zero);
            Assert.Null(GameObject.Find("One shot audio"));
            PlayerPrefs.SetInt("MyPlugins/LuaFramework_SoundEffect", 1);
            sound.Play(clip, Vector3.zero);
            Assert.True(GameObject.Find("One shot audio").GetComponent<AudioSource>().isPlaying);
            Player.RunFrames(35);
            Assert.Null(GameObject.Find("One shot audio"));

            sound.PlayBackSound("audio", "bgm", "BGM");
            // Unloading all audio stops the playing effect, and music can still be started
            // afterwards, here with the win clip.
            sound.UnloadAllAudio();
            Assert.False(sound.IsSoundPlaying(click));
            sound.PlayBackSound("audio", "win", "BGM");
            Player.RunFrames(35);
            Assert.Equal(("win", true), (bgm.clip.name, sound.IsBGMPlaying()));
        }
    }

    [Fact]
    public void SoundHandlesLastUntilTheClipEndsOrTheyAreRemoved()
    {
        using (var s = new AssetStage())
        using (var lua = AssetStage.Lua())
        {
            var sound = Sound(s);
            sound.InitAudioMixer("audio", new[] { "MainMixer" }, AssetStage.Recorder(lua, "mixed"));
            // Each finished effect calls the registered Lua function with its handle, and the
            // recorder appends that handle to the over table.
            sound.RegisterSoundPlayOverCallBack(AssetStage.Recorder(lua, "over"));
            int click = sound.PlaySound("audio", "click", "SFX");
            int win = sound.PlaySound("audio", "win", "SFX", new Vector3(1, 2, 3));
            Assert.NotEqual(click, win);
            Assert.True(sound.IsSoundPlaying(click) && sound.GetSoundByHash(win).isPlaying);
            Assert.True(Player.RunUntil(() => AssetStage.Calls(lua, "over") == 2, 40));
            // Handles come back from Lua as doubles, and click's call comes before win's.
            Assert.Equal(new object[] { (double)click, (double)win }, lua.DoString("return over[1], over[2]"));
            Assert.False(sound.IsSoundPlaying(click));
            // A finished handle reports not playing and maps to no source.
            Assert.Null(sound.GetSoundByHash(win));

            // The next effect reuses a pooled player, so it gets the same handle; a pause holds it.
            int again = sound.PlaySound("audio", "win", "SFX");
            Assert.Equal(click, again);
            sound.PauseAllSound();
            Player.RunFrames(60);
            // While paused, the handle stays registered for 60 frames though its source is silent;
            // after resuming, it runs to its end and fires the third callback.
            Assert.True(sound.IsSoundPlaying(again));
            Assert.False(sound.GetSoundByHash(again).isPlaying);
            sound.ResumeAllSound();
            Assert.True(sound.GetSoundByHash(again).isPlaying);
            Assert.True(Player.RunUntil(() => AssetStage.Calls(lua, "over") == 3, 40));

            int loop = sound.PlaySoundLoop("audio", "bgm", "SFX");
            var player = sound.GetSoundByHash(loop).gameObject;
            // A looped effect still plays after 100 frames. RemoveSound ends its handle, and by
            // the next frame its player object is destroyed, which Unity's == null reports.
            Player.RunFrames(100);
            Assert.True(sound.IsSoundPlaying(loop) && sound.GetSoundByHash(loop).isPlaying);
            sound.RemoveSound(loop);
            Player.Frame();
            Assert.False(sound.IsSoundPlaying(loop));
            Assert.True(player == null);

            // A missing clip logs, and its handle ends at once; the next effect still plays.
            int missing = sound.PlaySound("audio", "nosuch", "SFX");
            Assert.True(s.Logged("加载声音文件失败，abName:audio,assetName:nosuch"));
            // The failed load fires the end callback at once, making four calls, and frees its
            // handle for the next effect to reuse.
            Assert.Equal(4, AssetStage.Calls(lua, "over"));
            Assert.False(sound.IsSoundPlaying(missing));
            int next = sound.PlaySound("audio", "click", "SFX");
            Assert.Equal(missing, next);
            Assert.True(sound.GetSoundByHash(next).isPlaying);

            // An effect played from the end callback reuses the player just pooled.
            int chained = 0;
            // Wraps a C# action in a Lua function, because the end callback must be a LuaFunction.
            var chain = (LuaInterface.LuaFunction)lua.DoString("return function(f) return function() f() end end")[0];
            sound.RegisterSoundPlayOverCallBack((LuaInterface.LuaFunction)chain.Call(new System.Action(() => chained = sound.PlaySound("audio", "click", "SFX")))[0]);
            Assert.True(Player.RunUntil(() => chained != 0, 40));
            // Playing from inside the end callback gets the handle that just finished, so that
            // player was already back in the pool when the callback ran.
            Assert.Equal(next, chained);
            Assert.True(sound.GetSoundByHash(chained).isPlaying);
        }
    }
}
