/*
 * Scripts drive the slot machine's components through their Lua wraps. Each test builds Unity
 * objects and passes them to a LuaScript snippet as its (...) arguments. It then checks the values
 * the snippet returns and the objects' state after frames run. It also checks the Lua error
 * messages for a wrong argument count, a wrong type or a write to a read-only property. Lua
 * numbers come back to C# as double, so counts and sizes are expected as 2.0, 0.25 and so on.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>The wheel, the vibrator and the spine controls as scripts reach them through their wraps.</summary>
public class SlotWrapTests
{
    [Fact]
    public void ScriptSpinsTheWheelWithLuaHandlers()
    {
        using (var lua = new LuaScript())
        {
            Player.RealTimePacing = 0f;
            var wheel = new GameObject("wheel").AddComponent<WheelRotator>();
            var curve = new AnimationCurve(new Keyframe(0, 0, 2, 2), new Keyframe(1, 1, 0, 0));
            // The Lua closures become the C# handlers; they bump the globals ticks and stops,
            // which stay in the same LuaState for the later Run at 106.
            var r = lua.Run(@"local w, curve = ...
                w.speedMultiplier, w.time, w.slowDownCurve = 2, 1, curve
                ticks, stops = 0, 0
                w.cursorTickHandler = function(speed, near) ticks = ticks + 1 end
                w.completeStopHandler = function() stops = stops + 1 end
                w:Spin(8, 1, 3)
                return w.IsRotating, w.speedMultiplier, w.slowDownCurve",
                wheel, curve);
            Assert.Equal(new object[] { true, 2.0, curve }, r);
            // RunUntil steps frames until the wheel reports it has stopped, at most 100 of them;
            // true means it stopped within that limit.
            Assert.True(Player.RunUntil(() => !wheel.IsRotating, 100));
            Assert.Equal(new object[] { true, 1.0 }, lua.Run("return ticks > 0, stops"));

            // Spin takes exactly three arguments, IsRotating has no setter in its wrap, and field
            // writes check the type; Action`2 is the runtime name of the two-argument handler
            // type.
            Assert.Contains("wrong number of arguments", lua.Error("(...):Spin(8, 1)", wheel));
            Assert.Contains("field or property 'IsRotating' does not exist", lua.Error("(...).IsRotating = false", wheel));
            Assert.Contains("AnimationCurve expected, got number", lua.Error("(...).slowDownCurve = 1", wheel));
            Assert.Contains("Action`2 expected, got number", lua.Error("(...).cursorTickHandler = 1", wheel));
        }
    }

    [Fact]
    public void ScriptVibratesAtALevelAndPlaysSortsAndStopsSpineControls()
    {
        using (var lua = new LuaScript())
        {
            Player.RealTimePacing = 0f;
            var vibrator = new GameObject("screen").AddComponent<Vibrator>();
            var level = vibrator.gameObject.AddComponent<VibrationParameter>();
            (level.amplitude, level.frequency, level.fade_in_time, level.fade_out_time, level.vibration_time) = (new Vector2(4, 2), 20f, 0.125f, 0.125f, 0.5f);
            var levels = new List<VibrationParameter> { level };
            Player.Frame();
            // A C# List assigned from Lua is read back equal to levels, while fade_out_time
            // round-trips as the double 0.25.
            var r = lua.Run(@"local v, levels = ...
                v.parameters = levels
                v:StartVibration(1)
                v.fade_out_time = 0.25
                return v.is_vibrating, v.fade_out_time, v.parameters",
                vibrator, levels);
            Assert.Equal(new object[] { true, 0.25, levels }, r);
            Assert.Contains("number expected, got string", lua.Error("(...):StartVibration('x')", vibrator));
            Assert.Contains("boolean expected, got number", lua.Error("(...).is_vibrating = 1", vibrator));

            var skeleton = new GameObject("skeleton", typeof(SkeletonAnimation), typeof(MeshRenderer)).AddComponent<SpineControl>();
            var graphic = new GameObject("graphic", typeof(SkeletonGraphic), typeof(Canvas)).AddComponent<SpineControl>();
            var group = new GameObject("group").AddComponent<SpineControlGroup>();
            var canvas = graphic.GetComponent<Canvas>();
            // The table {a, b} is converted to a SpineControl[] of Length 2; a plays its
            // actionName 'win', b plays 'big', and the group's sorting order 10 reaches a's
            // MeshRenderer (151).
            r = lua.Run(@"local a, b, group, canvas = ...
                a.actionName = 'win'
                b.canvas, b.overrideLoop, b.loopValue = canvas, true, true
                a:Play(false)
                b:PlayByName('big', false)
                group.spinControlls = {a, b}
                group:SetSortingOrder(10)
                return a:GetActionName(), b.canvas, b.overrideLoop, b.loopValue, group.spinControlls.Length",
                skeleton, graphic, group, canvas);
            Assert.Equal(new object[] { "win", canvas, true, true, 2.0 }, r);
            var (track, big) = (skeleton.GetComponent<SkeletonAnimation>().state.GetCurrent(0), graphic.GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0));
            // big.Loop is true although PlayByName got false, matching overrideLoop and loopValue
            // set just before.
            Assert.Equal(("win", "big", true, 10), (track.Animation.Name, big.Animation.Name, big.Loop, skeleton.GetComponent<MeshRenderer>().sortingOrder));
            lua.Run("(...):Stop()", group);
            // Stop on the group deactivates the GameObjects of both its controls.
            Assert.False(skeleton.gameObject.activeSelf || graphic.gameObject.activeSelf);

            Assert.Contains("boolean expected, got string", lua.Error("(...):Play('yes')", skeleton));
            Assert.Contains("Canvas expected, got number", lua.Error("(...).canvas = 1", skeleton));
            // A table whose element is not a SpineControl fails the array conversion as a whole.
            Assert.Contains("SpineControl[] expected, got table", lua.Error("(...).spinControlls = {1}", group));
        }
    }
}
