/*
 * Checks Spine controls and groups, animator state behaviours and animation events, the
 * random-start animator player, the clip-length lookup and the screen vibrator. Each test runs
 * inside a Stage and advances the engine with Player.Frame or RunFrames; the frame counts assume
 * 30 frames a second, so 9 frames are 0.3 s of track time. WithClips and Clip build an animator
 * whose controller lists named clips, each with timed events that call a function name. The
 * assertions read back engine state such as active flags, animator state names, track times and
 * transform positions.
 */
using System.Collections.Generic;
using System.Linq;
using MyGame;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>Spine controls, animator scripts and the vibrator, run on the engine stand-in's frames.</summary>
public class AnimationTests
{
    /// <summary>
    /// The controller's clip array is taken as given, so null entries and duplicate names can be
    /// used to test the lookup.
    /// </summary>
    static Animator WithClips(GameObject go, params AnimationClip[] clips)
    {
        var animator = go.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips };
        return animator;
    }

    /// <summary>
    /// Each event tuple gives the function name to call and its time in seconds within the clip.
    /// </summary>
    static AnimationClip Clip(string name, float length, params (string f, float t)[] events)
    {
        return new AnimationClip { name = name, length = length, events = events.Select(e => new AnimationEvent { functionName = e.f, time = e.t }).ToArray() };
    }

    [Fact]
    public void SpineGroupPlaysStopsAndSortsItsControlsAndSpineTestPlaysOneLooped()
    {
        using (new Stage())
        {
            // A SkeletonAnimation sorts through its MeshRenderer, while a SkeletonGraphic sorts
            // through a Canvas; the canvas is set explicitly on the control.
            var skeleton = Stage.Go("skeleton", null, typeof(SkeletonAnimation), typeof(MeshRenderer), typeof(SpineControl)).GetComponent<SpineControl>();
            var graphic = Stage.Go("graphic", null, typeof(SkeletonGraphic), typeof(Canvas), typeof(SpineControl)).GetComponent<SpineControl>();
            graphic.canvas = graphic.GetComponent<Canvas>();
            (graphic.overrideLoop, graphic.loopValue) = (true, true);
            var animated = Stage.Add<SpineControl>("animated");
            // This control drives a child Animator instead of a Spine skeleton, so the group mixes
            // all three kinds.
            animated.animator = Stage.Add<Animator>("body", animated.transform);
            var group = Stage.Add<SpineControlGroup>("group");
            group.spinControlls = new[] { skeleton, graphic, animated };
            // Every control starts inactive with the action "win", so the checks below show that
            // Play activates them.
            foreach (var c in group.spinControlls) { c.actionName = "win"; c.gameObject.SetActive(false); }

            group.Play(false);
            Player.RunFrames(9);
            var tracks = new[] { skeleton.GetComponent<SkeletonAnimation>().state.GetCurrent(0), graphic.GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0) };
            Assert.Equal(new[] { ("win", false), ("win", true) }, tracks.Select(t => (t.Animation.Name, t.Loop)));
            // At 30 frames a second, 9 frames give a track time of 0.3 s on both skeleton kinds.
            Assert.All(tracks, t => Assert.Equal(0.3f, t.TrackTime, 3));
            Assert.True(animated.animator.GetCurrentAnimatorStateInfo(0).IsName("win"));
            Assert.All(group.spinControlls, c => Assert.True(c.gameObject.activeSelf));

            group.SetSortingOrder(10);
            // The mesh renderer takes order 10, while the canvas gets 11 with overrideSorting
            // enabled.
            Assert.Equal((10, 11, true), (skeleton.GetComponent<MeshRenderer>().sortingOrder, graphic.canvas.sortingOrder, graphic.canvas.overrideSorting));

            group.Stop();
            Player.RunFrames(3);
            // Stop rewinds the Spine tracks to time 0, sets the animator back to "idle" and
            // deactivates each control.
            Assert.All(tracks, t => Assert.Equal(0f, t.TrackTime));
            Assert.True(animated.animator.GetCurrentAnimatorStateInfo(0).IsName("idle"));
            Assert.All(group.spinControlls, c => Assert.False(c.gameObject.activeSelf));

            var test = Stage.Add<SpineTest>("test");
            test.spine = skeleton;
            // SpineTest.Play activates its control and plays it looped.
            test.Play();
            Assert.True(skeleton.gameObject.activeSelf);
            Assert.True(skeleton.GetComponent<SkeletonAnimation>().state.GetCurrent(0).Loop);
            test.Stop();
            Assert.False(skeleton.gameObject.activeSelf);

            // A skeleton whose animation state is not set up yet is shown without an animation.
            skeleton.GetComponent<SkeletonAnimation>().state = null;
            skeleton.Play(true);
            Assert.True(skeleton.gameObject.activeSelf);
        }
    }

    [Fact]
    public void AnimCallbackShieldsTouchesWhileItsStatePlays()
    {
        using (new Stage())
        {
            // The shield is found as the child named touch_event_shield under the object tagged
            // GuiCamera.
            var camera = Stage.Go("GuiCamera", null);
            camera.tag = "GuiCamera";
            var shield = Stage.Go("touch_event_shield", camera.transform);
            shield.SetActive(false);
            var animator = WithClips(Stage.Go("popup", null));
            // stateBehaviours is keyed by state name, so the callback only runs for the "lock"
            // state.
            animator.runtimeAnimatorController.stateBehaviours["lock"] = new StateMachineBehaviour[] { new AnimCallback() };

            // Entering "lock" shows the shield, and leaving it for another state hides it again.
            animator.Play("lock");
            Assert.True(shield.activeSelf);
            animator.Play("open");
            Assert.False(shield.activeSelf);

            // Without the tagged camera nothing is shielded and nothing fails.
            camera.tag = "Untagged";
            animator.Play("lock");
            Assert.False(shield.activeSelf);
        }
    }

    [Fact]
    public void AnimationEventsHideTheEffectAndDriveItsParticles()
    {
        using (new Stage())
        {
            var popup = Stage.Go("popup", null);
            var fx = Stage.Go("fx", popup.transform);
            var hide = Stage.Go("glow", null);
            // The "over" event at 0.2 s falls between 5 and 7 frames; the superwin event fires
            // later, at 0.5 s in its clip.
            var anim = WithClips(Stage.Go("anim", popup.transform), Clip("over", 1, ("OnPlayOver", 0.2f)), Clip("superwin", 1, ("OnSuperwinPlayOver", 0.5f)));
            // m_Parent names the object that the play-over events hide, which is separate from the
            // animator's own object.
            anim.gameObject.AddComponent<AnimatorAutoDestroy>().m_Parent = hide;

            anim.Play("over");
            Player.RunFrames(5);
            Assert.True(hide.activeSelf);
            Player.RunFrames(2);
            Assert.False(hide.activeSelf);
            // The glow is reactivated so that the second event's effect can be seen.
            hide.SetActive(true);
            anim.Play("superwin");
            Player.RunFrames(17);
            // OnSuperwinPlayOver hides m_Parent and also the animator's parent "popup", as the
            // asserts after the extra frames show.
            Assert.True(popup.activeSelf);
            Player.RunFrames(2);
            Assert.False(hide.activeSelf);
            Assert.False(popup.activeSelf);

            // AnimatorEvent collects the particle systems of its active children when it wakes.
            var particles = Enumerable.Range(0, 3).Select(i => Stage.Go("p" + i, fx.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>()).ToArray();
            // The third particle system is inactive, so AnimatorEvent must leave it out.
            particles[2].gameObject.SetActive(false);
            // The popup is reactivated because the superwin event left it hidden, which would keep
            // the effect from waking.
            popup.SetActive(true);
            var events = WithClips(fx, Clip("fx", 1, ("PlayParticle", 0f), ("StopParticle", 0.5f), ("OnPlayOver", 0.8f)));
            // AnimatorEvent is added after the particle children exist, so it collects them when
            // it wakes.
            fx.AddComponent<AnimatorEvent>().m_Parent = fx;
            events.Play("fx");
            Player.Frame();
            // PlayParticle at time 0 starts only the two particle systems that were active.
            Assert.Equal(new[] { true, true, false }, particles.Select(p => p.isPlaying));
            Player.RunFrames(16);
            // StopParticle at 0.5 s has stopped every collected system.
            Assert.All(particles, p => Assert.False(p.isPlaying));
            Assert.True(fx.activeSelf);
            Player.RunFrames(10);
            // OnPlayOver at 0.8 s hides m_Parent, which is the effect object itself here.
            Assert.False(fx.activeSelf);
        }
    }

    [Fact]
    public void RandomPlayerStartsEachAnimatorAtItsOwnTimeWithinTheRange()
    {
        using (new Stage())
        {
            foreach (var (min, max) in new[] { (0.2f, 0.8f), (0f, 0f) })
            {
                // The player is created inactive so its fields are set before activation, and
                // activation triggers the random start.
                var player = Stage.Sleeping<AnimatorRandomPlayer>("slots");
                player.animators = Enumerable.Range(0, 3).Select(i => WithClips(Stage.Go("a" + i, player.transform), Clip("shine", 2))).ToArray();
                (player.animationName, player.layer, player.randomMin, player.randomMax) = ("shine", 0, min, max);
                player.gameObject.SetActive(true);
                var states = player.animators.Select(a => a.GetCurrentAnimatorStateInfo(0)).ToArray();
                if (max > 0)
                {
                    // Each animator plays "shine" from a normalised time inside the range, and the
                    // three times differ.
                    Assert.All(states, s => { Assert.True(s.IsName("shine")); Assert.InRange(s.normalizedTime, 0.2f, 0.8f); });
                    Assert.Equal(3, states.Select(s => s.normalizedTime).Distinct().Count());
                }
                else
                {
                    // A range of zero leaves the animators as they were.
                    Assert.All(states, s => Assert.False(s.IsName("shine")));
                }
            }
        }
    }

    [Fact]
    public void ClipLengthComesFromTheControllerByExactNameOrIsZero()
    {
        using (new Stage())
        {
            // The lookup skips the null clip and returns the first "win" (2.25) rather than the
            // later one (9).
            var animator = WithClips(Stage.Go("a", null), null, Clip("spin", 1.5f), Clip("win", 2.25f), Clip("win", 9));
            Assert.Equal(2.25f, animator.GetClipLength("win"));
            // Matching is case-sensitive, so "Win" finds nothing and gives 0.
            Assert.Equal(0f, animator.GetClipLength("Win"));
            Assert.Equal(0f, Stage.Add<Animator>("b").GetClipLength("win"));
            // GetClipLength is called as an extension on a null Animator and returns 0 rather than
            // failing.
            Assert.Equal(0f, ((Animator)null).GetClipLength("win"));
        }
    }

    [Fact]
    public void VibratorShakesWithinEachLevelsAmplitudeThenRestsAtTheOrigin()
    {
        using (var stage = new Stage())
        {
            // Seeding Random makes the shake offsets the same on every run.
            Random.InitState(1);
            var vibrator = Stage.Add<Vibrator>("screen");
            vibrator.parameters = new List<VibrationParameter>();
            foreach (var (amp, freq, time) in new[] { (new Vector2(4, 2), 20f, 1f), (new Vector2(10, 10), 30f, 0.5f) })
            {
                var p = Stage.Add<VibrationParameter>("level", vibrator.transform);
                (p.amplitude, p.frequency, p.fade_in_time, p.fade_out_time, p.vibration_time) = (amp, freq, 0.2f, 0.2f, time);
                vibrator.parameters.Add(p);
            }
            // One frame runs before the first vibration starts.
            Player.Frame();

            // Levels count from 1 into parameters; the frame limits are each vibration_time at 30
            // frames a second plus one, and the loop stops early once is_vibrating drops.
            foreach (var (level, amp, frames) in new[] { (1, new Vector2(4, 2), 31), (2, new Vector2(10, 10), 16) })
            {
                vibrator.StartVibration(level);
                var shakes = new List<Vector3>();
                for (int f = 0; f < frames && vibrator.is_vibrating; f++) { Player.Frame(); shakes.Add(vibrator.transform.localPosition); }
                Assert.False(vibrator.is_vibrating);
                Assert.Equal(Vector3.zero, vibrator.transform.localPosition);
                // At least frames - 1 samples show that the shake lasted about the whole
                // vibration_time.
                Assert.True(shakes.Count >= frames - 1);
                // Every offset stays within the level's amplitude on each axis, and some x offset
                // exceeds half of it, so the shake is not damped away.
                Assert.All(shakes, s => Assert.True(Mathf.Abs(s.x) <= amp.x && Mathf.Abs(s.y) <= amp.y));
                Assert.True(shakes.Max(s => Mathf.Abs(s.x)) > amp.x / 2);
            }

            // Level 3 has no parameters, so a warning is logged and no vibration starts.
            vibrator.StartVibration(3);
            Assert.Contains("参数不存在! 3", stage.Warnings);
            Player.RunFrames(20);
            Assert.False(vibrator.is_vibrating);
        }
    }
}
