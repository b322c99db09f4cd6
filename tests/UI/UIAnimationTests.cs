/*
 * Drives small timed renderer and UI behaviours frame by frame and checks colours, offsets,
 * positions and active flags at chosen frames. The expected values fit a fixed frame of 1/30 s:
 * FadeIn with a 0.5 s time reaches alpha 1/15 after one frame, and 6 frames scroll a speed of 1 by
 * 0.2. Several tests add a bystander, destroyed, unmoving or unset object next to the active ones.
 * The last test swaps scenes through the scene loader.
 */
using System.Collections.Generic;
using Hugula.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Fades, UV scrolls, moves, timers and the scene loader, on the frames.</summary>
public class UIAnimationTests
{
    static Renderer Fading(string name, float time)
    {
        var go = Stage.Go(name, null, typeof(MeshRenderer));
        go.AddComponent<FadeIn>().time = time;
        return go.GetComponent<Renderer>();
    }

    [Fact]
    public void FadeInMakesRenderersOpaqueInItsTimeThenRemovesItself()
    {
        using (new Stage())
        {
            var quick = Fading("quick", 0.5f);
            var slow = Fading("slow", 1f);
            Player.Frame();
            Assert.Equal(1f / 15, quick.material.color.a, 3);
            // After 17 frames (0.57 s) the 0.5 s fade is done and its component removed, while the
            // 1 s fade is at about 17/30, inside 0.5 to 0.6.
            Player.RunFrames(16);
            Assert.Equal((1f, null), (quick.material.color.a, quick.GetComponent<FadeIn>()));
            Assert.InRange(slow.material.color.a, 0.5f, 0.6f);
            Player.RunFrames(16);
            Assert.Equal((1f, null), (slow.material.color.a, slow.GetComponent<FadeIn>()));
        }
    }

    static FadeInFadeOut Glow(string name)
    {
        var fade = Stage.Go(name, null, typeof(SpriteRenderer), typeof(FadeInFadeOut)).GetComponent<FadeInFadeOut>();
        fade.renderer = fade.GetComponent<SpriteRenderer>();
        (fade.colorBegin, fade.colorMid, fade.colorEnd) = (Color.clear, Color.green, new Color(1, 0, 0, 0));
        (fade.delay, fade.fadeInTime, fade.midTime, fade.fadeOutTime) = (0.2f, 0.3f, 0.3f, 0.3f);
        return fade;
    }

    [Fact]
    public void FadeInFadeOutFadesToTheMiddleColourThenTheEndOne()
    {
        using (new Stage())
        {
            var glow = Glow("glow");
            var gone = Glow("gone");
            Player.RunFrames(5);
            // At 5 frames (0.17 s) the 0.2 s delay has not ended, and the renderer still shows
            // white rather than colorBegin.
            Assert.Equal(Color.white, glow.renderer.color);
            Player.RunFrames(5);
            Object.Destroy(gone.gameObject);
            Player.RunFrames(10);
            // At 20 frames (0.67 s) glow has finished its fade-in, which ended at 0.5 s, and is
            // green; gone, destroyed at 10 frames partway through its fade-in, keeps a colour that
            // is not green.
            Assert.Equal(Color.green, glow.renderer.color);
            var halted = gone.renderer.color;
            Assert.NotEqual(Color.green, halted);
            Player.RunFrames(20);
            // At 40 frames (1.33 s) the 1.1 s total of delay, fade-in, middle and fade-out is
            // over, so glow ends on colorEnd while gone's colour is still unchanged.
            Assert.Equal(new Color(1, 0, 0, 0), glow.renderer.color);
            Assert.Equal(halted, gone.renderer.color);
        }
    }

    [Fact]
    public void UvAnimationsScrollTheirMaterialOffsets()
    {
        using (new Stage())
        {
            var water = Stage.Go("water", null, typeof(MeshRenderer), typeof(UVAnimation));
            water.GetComponent<UVAnimation>().speed = new Vector4(1, 0.5f, 0, -3);
            var own = Stage.Go("own", null, typeof(Image), typeof(ImageUVAnimation));
            own.GetComponent<Image>().material = new Material();
            own.GetComponent<ImageUVAnimation>().speed = new Vector2(1, 0);
            var shared = Stage.Go("shared", null, typeof(Image), typeof(ImageUVAnimation));
            shared.GetComponent<ImageUVAnimation>().speed = new Vector2(0, 2);
            var bystander = Stage.Add<Image>("bystander");
            Player.RunFrames(6);
            var offset = water.GetComponent<Renderer>().material.GetVector("_Offset");
            // 6 frames make 0.2 s, so each _Offset component is 0.2 times its speed: 1 gives 0.2,
            // 0.5 gives 0.1 and -3 gives -0.6.
            Assert.Equal(0.2f, offset.x, 3);
            Assert.Equal(0.1f, offset.y, 3);
            Assert.Equal(-0.6f, offset.w, 3);
            Assert.Equal(0.2f, own.GetComponent<Image>().material.mainTextureOffset.x, 3);
            Assert.Equal(0.4f, shared.GetComponent<Image>().material.mainTextureOffset.y, 3);
            // The image without its own material still scrolls, yet the plain bystander Image's
            // offset stays zero.
            Assert.Equal(Vector2.zero, bystander.material.mainTextureOffset);
        }
    }

    static AutoMove Mover(string name, Vector3 change, float duration)
    {
        var mover = Stage.Add<AutoMove>(name);
        (mover.positionChange, mover.duration, mover.delay) = (change, duration, 0.2f);
        return mover;
    }

    [Fact]
    public void AutoMoveGlidesByItsChangeAfterTheDelay()
    {
        using (new Stage())
        {
            var a = Mover("a", new Vector3(3, 0, 0), 1.5f);
            var b = Mover("b", new Vector3(0, -1, 0), 0.5f);
            var still = Mover("still", Vector3.zero, 0.5f);
            a.transform.localPosition = new Vector3(1, 1, 0);
            Player.RunFrames(6);
            // The 0.2 s delay takes 6 frames, so after them a has not left its start.
            Assert.Equal(new Vector3(1, 1, 0), a.transform.localPosition);
            Player.RunFrames(24);
            // At 30 frames a has moved for 0.8 s of its 1.5 s; at an even pace that is 1 + 3 * 0.8
            // / 1.5 = 2.6. b has finished its 0.5 s move from the origin, and still has not moved.
            Assert.InRange(a.transform.localPosition.x, 2.4f, 2.7f);
            Assert.Equal(new Vector3(0, -1, 0), b.transform.localPosition);
            Assert.Equal(Vector3.zero, still.transform.localPosition);
            Player.RunFrames(30);
            Assert.Equal(new Vector3(4, 1, 0), a.transform.localPosition);
        }
    }

    [Fact]
    public void TimersDestroyAndHideTheirObjectsOnce()
    {
        using (new Stage())
        {
            // Created inactive and switched on only after deadTime is set, so the timer starts
            // with this time.
            var dead = Stage.Sleeping<DeadTime>("coin");
            dead.deadTime = 0.2f;
            dead.gameObject.SetActive(true);
            var hide = Stage.Sleeping<DelayDisable>("toast");
            hide.deadTime = 0.4f;
            hide.gameObject.SetActive(true);
            var release = Stage.Add<DeleteMeOnReleaseEdition>("debug panel");
            Player.Frame();
            Assert.False(release.gameObject.activeSelf);
            Player.RunFrames(7);
            // 8 frames (0.27 s) pass the 0.2 s deadTime; the destroyed component compares equal to
            // null.
            Assert.True(dead == null);
            Assert.True(hide.gameObject.activeSelf);
            Player.RunFrames(6);
            // The 0.4 s timer fires between frames 8 and 14; reactivating the object afterwards
            // does not start it again, even over 30 frames.
            Assert.False(hide.gameObject.activeSelf);
            hide.gameObject.SetActive(true);
            Player.RunFrames(30);
            Assert.True(hide.gameObject.activeSelf);
        }
    }

    [Fact]
    public void HugulaDelaysHideObjectsThenShowThemAfterTheirTimes()
    {
        using (new Stage())
        {
            var delay = Stage.Add<Delay>("reward");
            delay.delayTime = 0.3f;
            var star = Stage.Go("star", delay.transform);
            var multi = Stage.Add<MultiDelay>("rows");
            var rows = new[] { Stage.Go("row1", null), Stage.Go("row2", null) };
            multi.monos = rows;
            multi.delay_sceond_list = new List<float> { 0.1f, 0.3f };
            Stage.Add<MultiDelay>("unset");
            Player.Frame();
            // After one frame the Delay's object and its child are both hidden, and so are both
            // rows.
            Assert.Equal((false, false, false, false), (delay.gameObject.activeSelf, star.activeSelf, rows[0].activeSelf, rows[1].activeSelf));
            Player.RunFrames(4);
            Assert.Equal((true, false), (rows[0].activeSelf, rows[1].activeSelf));
            Player.RunFrames(6);
            // At 11 frames (0.37 s) the 0.3 s Delay and the second row are shown; the first row's
            // 0.1 s had already passed by frame 5.
            Assert.Equal((true, true, true), (delay.gameObject.activeSelf, star.activeSelf, rows[1].activeSelf));
        }
    }

    [Fact]
    public void LoadingSceneLoadsTheNextSceneAndUnloadsItsOwnAfterThreeSeconds()
    {
        using (new Stage())
        {
            SceneManager.Register("testLoad1", () => Stage.Add<LoadingScene>("loader"));
            SceneManager.Register("testLoad2", () => Stage.Go("lobby", null));
            SceneManager.LoadScene("testLoad1");
            Player.Frame();
            Assert.NotNull(GameObject.Find("lobby"));
            Player.RunFrames(88);
            Assert.NotNull(GameObject.Find("loader"));
            Player.RunFrames(4);
            // The loader is still present after 89 frames (2.97 s) and gone after 93 (3.1 s), so
            // its scene unloads at about 3 s while the lobby stays.
            Assert.Null(GameObject.Find("loader"));
            Assert.NotNull(GameObject.Find("lobby"));
            Assert.False(SceneManager.GetSceneByName("testLoad1").IsValid());
        }
    }
}
