/*
 * Drives AnimHelper's tweens frame by frame with Player, then checks where each object, colour,
 * text or number stands at chosen frames and that each completion callback runs exactly once. The
 * callbacks are AssetStage recorder functions, so each test opens a Stage and its own Lua state,
 * starts every tween before the first frame, and finally reads the recorders' call counts. The
 * frame checks only hold if 15 frames make half a second, which the 1 s moves sitting halfway at
 * frame 15 show.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>AnimHelper's tweens on the frames, with Lua functions as their callbacks.</summary>
public class AnimHelperTests
{
    [Fact]
    public void TweensMoveFadeScaleRotateFollowPathsAndCallBackOnce()
    {
        using (new Stage())
        using (var lua = AssetStage.Lua())
        {
            var mover = new GameObject("mover");
            var eased = new GameObject("eased");
            var spinner = new GameObject("spinner");
            var walker = new GameObject("walker");
            var image = Stage.Add<Image>("image");
            var label = Stage.Add<Text>("label");
            var group = Stage.Add<CanvasGroup>("group");
            var sprite = Stage.Add<SpriteRenderer>("sprite");
            AnimHelper.Move(mover, 3, 4, 0, 1f, false, AssetStage.Recorder(lua, "moved"));
            AnimHelper.MoveEase(eased, 0, 2, 0, 1f, true, null);
            AnimHelper.Scale(mover, 2, 2, 2, 0.5f, true, AssetStage.Recorder(lua, "scaled"));
            // A 720 degree turn over 1 s ends where it began, so the final z reads 0, while at the
            // halfway check it must already be past 90.
            AnimHelper.rotate(spinner, 0, 0, 720, 1f, true, AssetStage.Recorder(lua, "spun"));
            var path = new[] { new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 0) };
            // The three points make an L-shaped walk from the origin by way of the corner (1,1,0),
            // which the loop below uses to check that the smoothed path still passes close to it.
            AnimHelper.DoSmoothPath(walker, path, 1f, 0.2f, false, AssetStage.Recorder(lua, "walked"));
            AnimHelper.DoFade(image, 0f, 0.5f, AssetStage.Recorder(lua, "faded"));
            AnimHelper.DoFadeText(label, 0.5f, 0.5f, null);
            AnimHelper.DoCanvasGroupFade(group, 0f, 0.5f, 0.5f, null);
            AnimHelper.DoColor(sprite, Color.red, 0.5f, null);

            // At frame 15 the 1 s move to (3,4,0) is at half, (1.5,2,0), the eased move to (0,2,0)
            // is at (0,1,0), and the group fade is still at full alpha.
            Player.RunFrames(5);
            Assert.Equal(Vector3.zero, walker.transform.position);
            Player.RunFrames(10);
            Assert.Equal(new Vector3(1.5f, 2f, 0f), mover.transform.position);
            Assert.Equal(new Vector3(0, 1, 0), eased.transform.localPosition);
            Assert.Equal(1f, group.alpha);
            Assert.True(spinner.transform.localEulerAngles.z > 90f);
            // Starts above any distance the walker can have from the corner here, so the first
            // frame's distance always replaces it.
            float nearCorner = 9f;
            // Frames 15 to 29 cover the middle of the walk; the closest approach to the corner in
            // that window must be under 0.1.
            for (int i = 0; i < 15; i++, Player.Frame())
                nearCorner = Mathf.Min(nearCorner, Vector3.Distance(walker.transform.position, path[1]));
            Assert.True(nearCorner < 0.1f);
            // Frame 60 is 2 s in, past the end of every tween started above, so all values are
            // final.
            Player.RunFrames(30);
            Assert.Equal(new Vector3(3, 4, 0), mover.transform.position);
            Assert.Equal(new Vector3(2, 2, 2), mover.transform.localScale);
            Assert.Equal(new Vector3(0, 1, 0), walker.transform.position);
            Assert.Equal(0f, spinner.transform.localEulerAngles.z, 3);
            Assert.Equal((0f, 0.5f, 0f), (image.color.a, label.color.a, group.alpha));
            Assert.Equal(Color.red, sprite.color);
            // A finished tween must call back once, not again on the frames after it ends.
            foreach (var done in new[] { "moved", "scaled", "spun", "walked", "faded" })
                Assert.Equal(1, AssetStage.Calls(lua, done));
        }
    }

    [Fact]
    public void CountersAndScrollersReachTheirTargets()
    {
        using (new Stage())
        using (var lua = AssetStage.Lua())
        {
            // Fixes the number format, so the thousands separators and the percent text compare as
            // written whatever the machine's culture.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var text = Stage.Add<Text>("text");
            var comma = Stage.Add<Text>("comma");
            var percent = Stage.Add<Text>("percent");
            var slider = Stage.Add<Slider>("slider");
            var content = (RectTransform)new GameObject("content").transform;
            content.anchoredPosition = new Vector2(10, 20);
            text.text = "10";
            comma.text = "1,000";
            // The table's first slot holds the number to animate; Lua arrays start at 1, hence
            // ints[1] and floats[1] below.
            var ints = (LuaTable)lua.DoString("ints = { 5 } return ints")[0];
            var floats = (LuaTable)lua.DoString("floats = { 0 } return floats")[0];
            AnimHelper.DoSmoothInt(ints, 100, 0.5f, AssetStage.Recorder(lua, "counted"));
            AnimHelper.AniDoSmoothFloat(floats, 2.5f, 0.5f);
            AnimHelper.DoSmoothFloatUpdate(0f, 10f, 0.5f, AssetStage.Recorder(lua, "floatSteps"), AssetStage.Recorder(lua, "floatDone"));
            AnimHelper.DoSmoothInt(0, 50, 0.5f, AssetStage.Recorder(lua, "intSteps"));
            AnimHelper.DoSmoothText(text, 200, 0.5f, AssetStage.Recorder(lua, "texted"));
            AnimHelper.DoSmoothNumTextWithComma(comma, 1234567, 0.5f, AssetStage.Recorder(lua, "commaed"));
            AnimHelper.ScrollToX(content, 300, 0.5f, null);
            AnimHelper.ScrollToY(content, -50, 0.5f, AssetStage.Recorder(lua, "scrolled"));
            // The slider ends at 0.75 while the text reads 75%, so the target 75 is taken as a
            // percent of a 0 to 1 slider.
            AnimHelper.SlideTo(slider, percent, 75, 0.5f, AssetStage.Recorder(lua, "slid"));

            // 20 frames, about 0.67 s at the rate the checks imply, outlast every 0.5 s tween
            // here.
            Player.RunFrames(20);
            // Lua numbers come back to C# as doubles, so the expected values are doubles too.
            Assert.Equal((100.0, 2.5), ((double)ints[1], (double)floats[1]));
            // name[name.n] is the last argument a recorder got, so 10 and 50 are the final step
            // values and equal the targets.
            Assert.Equal(new object[] { 10.0, 50.0 }, lua.DoString("return floatSteps[floatSteps.n], intSteps[intSteps.n]"));
            Assert.True(AssetStage.Calls(lua, "intSteps") > 10);
            Assert.Equal(("200", "1,234,567", "75%", 0.75f), (text.text, comma.text, percent.text, slider.value));
            // Each scroller writes back the other axis as it was when it started.
            Assert.Equal(new Vector2(10, -50), content.anchoredPosition);
            foreach (var done in new[] { "counted", "floatDone", "texted", "commaed", "scrolled", "slid" })
                Assert.Equal(1, AssetStage.Calls(lua, done));
        }
    }

    [Fact]
    public void LoopsRepeatAndDelayedMovesLastTheirDuration()
    {
        using (new Stage())
        using (var lua = AssetStage.Lua())
        {
            var pulse = new GameObject("pulse");
            var forever = new GameObject("forever");
            var local = new GameObject("local");
            var world = new GameObject("world");
            // Three loops of 0.5 s: the checks expect the scale up to 2 by about frame 15, back to
            // 1 by about frame 30, and at 2 again from frame 45 on.
            AnimHelper.DoScaleLoop(pulse, 2f, 0.5f, 3, AssetStage.Recorder(lua, "pulsed"));
            // A count of -1 never ends, so this callback must never run.
            AnimHelper.DoScaleLoop(forever, 2f, 0.5f, -1, AssetStage.Recorder(lua, "never"));
            // The same target once as a local and once as a world position; with no parent the two
            // coincide, so both objects end at (10,0,0).
            AnimHelper.DelayMove(local, new Vector3(10, 0, 0), 1f, 0.5f, true, AssetStage.Recorder(lua, "localDone"));
            AnimHelper.DelayMove(world, new Vector3(10, 0, 0), 1f, 0.5f, false, AssetStage.Recorder(lua, "worldDone"));

            var pulses = new List<float>();
            // pulses[i] is the x scale after i frames.
            for (int i = 0; i < 60; i++, Player.Frame())
            {
                pulses.Add(pulse.transform.localScale.x);
                // After 14 frames neither delayed move has started; both move along +x, so the sum
                // is zero only while both are at the origin.
                if (i == 14) Assert.Equal(Vector3.zero, local.transform.position + world.transform.position);
            }
            Assert.InRange(pulses.GetRange(0, 20).Max(), 1.99f, 2f);
            Assert.InRange(pulses.GetRange(20, 15).Min(), 1f, 1.01f);
            Assert.Equal(new Vector3(2, 2, 2), pulse.transform.localScale);
            Assert.Equal(new Vector3(10, 0, 0), local.transform.position);
            Assert.Equal(new Vector3(10, 0, 0), world.transform.position);
            // Thirty more frames give any late or repeated callback a chance to show in the
            // counts.
            Player.RunFrames(30);
            // Calls returns doubles, hence 1.0 and 0.0 in the expected tuple.
            Assert.Equal((1.0, 1.0, 1.0, 0.0), (AssetStage.Calls(lua, "pulsed"), AssetStage.Calls(lua, "localDone"), AssetStage.Calls(lua, "worldDone"), AssetStage.Calls(lua, "never")));
        }
    }
}
