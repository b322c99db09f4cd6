/*
 * Builds slot-machine components on bare objects, drives them frame by frame with Player and
 * checks what they visibly do. The roll test samples every reel's state once per frame, collapses
 * the samples into runs and compares their order and lengths. The other tests check MachineCfg
 * lookups, HotCashCreator's child layout, WheelRotator's stop angles and callbacks, and
 * GameRandom's seeding. Each engine test opens a Stage so it starts from a reset Player.
 * GameRandom needs none, but it reseeds the shared generator itself before every sequence it
 * compares.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The reels, the wheel and the machine's helpers, run on the engine stand-in's frames.</summary>
public class MachineTests
{
    /// <summary>
    /// Gives a reel two unit objects, each with an Animator and ReelRollingUnits, named a and b
    /// here; the roll test later finds them named head and trail, so the reel renames them itself.
    /// </summary>
    static MachineReel Reel(Transform parent, int i)
    {
        var reel = Stage.Add<MachineReel>("reel" + i, parent);
        reel.headUnits = Stage.Go("a", reel.transform, typeof(Animator), typeof(ReelRollingUnits)).GetComponent<ReelRollingUnits>();
        reel.trailUnits = Stage.Go("b", reel.transform, typeof(Animator), typeof(ReelRollingUnits)).GetComponent<ReelRollingUnits>();
        return reel;
    }

    [Fact]
    public void RollRunsEveryReelThroughItsStatesBackToIdleAndRollsAgain()
    {
        using (new Stage())
        {
            var machine = Stage.Add<MachineLit>("machine");
            machine.rollintCnt = 1;
            machine.reels = Enumerable.Range(0, 3).Select(i => Reel(machine.transform, i)).ToArray();
            Player.Frame();
            machine.Roll();
            // One list per reel, so a state held for n updates shows up as n equal entries in a
            // row.
            var seen = machine.reels.Select(r => new List<ReelStateEnum>()).ToArray();
            for (int f = 0; f < 200; f++)
            {
                for (int i = 0; i < 3; i++) seen[i].Add(machine.reels[i].currentState.stateID);
                // Frame 20 falls inside Rolling, after the 14 StartRolling updates; the single
                // StartRolling run asserted below shows this Roll does not send a rolling reel
                // back to the start.
                if (f == 20) machine.Roll();
                Player.Frame();
            }

            var order = new[] { ReelStateEnum.StartRolling, ReelStateEnum.Rolling, ReelStateEnum.RollingStopping, ReelStateEnum.RollingBack, ReelStateEnum.Idle };
            for (int i = 0; i < 3; i++)
            {
                // Updates spent in each state: 14, two more loops of 26 frames per reel plus one, 14, 11.
                var runs = seen[i].Aggregate(new List<(ReelStateEnum s, int n)>(), (l, s) => { if (l.Count > 0 && l[^1].s == s) l[^1] = (s, l[^1].n + 1); else l.Add((s, 1)); return l; });
                // runs collapses consecutive equal samples into (state, count) pairs, so each reel
                // must pass through the five states once each, in this order, and end in Idle.
                Assert.Equal(order, runs.Select(r => r.s));
                // With rollintCnt at 1 the Rolling counts are 27, 79 and 131 for reels 0, 1 and 2;
                // reel 2 reaches Idle after 14 + 131 + 14 + 11 = 170 samples, inside the 200
                // taken.
                Assert.Equal(new[] { 14, 26 * (1 + 2 * i) + 1, 14, 11 }, runs.Take(4).Select(r => r.n));
                var reel = machine.reels[i];
                Assert.Equal(ReelRollingAnimation.Idle, reel.headUnits.currentAnimation);
                Assert.Equal(("head", 0f, "trail", 537f), (reel.headUnits.name, reel.headUnits.GetComponent<RectTransform>().anchoredPosition.y, reel.trailUnits.name, reel.trailUnits.GetComponent<RectTransform>().anchoredPosition.y));
                Assert.True(reel.headUnits.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Static"));
            }

            machine.Roll();
            Assert.All(machine.reels, r => Assert.Equal(ReelStateEnum.StartRolling, r.currentState.stateID));
        }
    }

    [Fact]
    public void ConfigLooksUpTheFirstMatchingNameAndMissesWithNullOrMinusOne()
    {
        using (new Stage())
        {
            var cfg = Stage.Add<MachineCfg>("cfg");
            AnimationCurve fast = new AnimationCurve(new Keyframe(0, 0)), slow = new AnimationCurve(new Keyframe(0, 1));
            cfg.curveNames = new List<string> { "stop", "start", "stop" };
            cfg.curves = new List<AnimationCurve> { slow, fast, fast };
            cfg.paramNames = new List<string> { "loops", "speed" };
            cfg.parameters = new List<int> { 4, 30 };
            // "stop" is listed twice and the first entry (slow) wins over the later fast one; an
            // unknown curve name gives null, while an unknown parameter gives -1.
            Assert.Same(slow, cfg.GetCurve("stop"));
            Assert.Same(fast, cfg.GetCurve("start"));
            Assert.Null(cfg.GetCurve("bounce"));
            Assert.Equal((4, 30, -1), (cfg.GetParameter("loops"), cfg.GetParameter("speed"), cfg.GetParameter("delay")));
        }
    }

    [Fact]
    public void HotCashCreatorStacksCopiesOfThePrefabAndReplacesThemOnTheNextCreate()
    {
        using (new Stage())
        {
            var creator = Stage.Add<HotCashCreator>("creator");
            creator.reel = Stage.Go("reel", null).transform;
            creator.prefab = Stage.Go("cash", null).transform;
            creator.prefab.gameObject.SetActive(false);
            (creator.count, creator.height, creator.padding, creator.offset) = (3, 100, 10, 50);
            creator.Create();
            // The expected heights fit y = offset + (i - 1) * (height + padding): 50 - 110 = -60,
            // then 50, then 50 + 110 = 160; the copies are active although the prefab is not.
            Assert.Equal(new[] { -60f, 50f, 160f }, creator.reel.Cast<Transform>().Select(t => t.localPosition.y));
            Assert.All(creator.reel.Cast<Transform>(), t => Assert.True(t.gameObject.activeSelf));

            creator.count = 2;
            creator.Create();
            // After a frame only the two new copies remain, at the same first two heights, so the
            // earlier three are gone by then.
            Player.Frame();
            Assert.Equal(new[] { -60f, 50f }, creator.reel.Cast<Transform>().Select(t => t.localPosition.y));
        }
    }

    [Fact]
    public void WheelSpinsToTheMiddleOfTheAskedPartWithCursorTicksAndFinishStopsAtOnce()
    {
        using (new Stage())
        {
            var wheel = Stage.Add<WheelRotator>("wheel");
            wheel.speedMultiplier = 2;
            wheel.time = 2;
            // Keys at (0, 0) with slope 2 and at (1, 1) with slope 0, so the curve rises fastest
            // at the start and flattens toward the end.
            wheel.slowDownCurve = new AnimationCurve(new Keyframe(0, 0, 2, 2), new Keyframe(1, 1, 0, 0));
            var ticks = new List<bool>();
            int stops = 0;
            wheel.cursorTickHandler = (speed, near) => ticks.Add(near);
            wheel.completeStopHandler = () => stops++;

            // With 8 parts of 45 degrees, part p stops at 90 - (2p - 1) * 22.5, from any start.
            foreach (var (part, angle) in new[] { (3, 337.5f), (6, 202.5f) })
            {
                ticks.Clear();
                // eulerAngles reads back in 0 to 360, so part 3's -22.5 appears as 337.5 and part
                // 6's -157.5 as 202.5; each spin must also pass more than 8 cursor ticks, the last
                // one flagged near.
                wheel.Spin(8, 1, part);
                Assert.True(Player.RunUntil(() => !wheel.IsRotating, 100));
                Assert.Equal(angle, wheel.transform.eulerAngles.z, 2);
                Assert.True(ticks.Count > 8);
                Assert.True(ticks[^1]);
            }
            Assert.Equal(2, stops);

            wheel.Spin(8, 6, 1);
            Player.RunFrames(5);
            Assert.True(wheel.IsRotating);
            // Finish ends the spin with no frame run: IsRotating is already false and the angle is
            // already part 1's 67.5 (90 - 22.5).
            wheel.Finish();
            Assert.False(wheel.IsRotating);
            Assert.Equal(67.5f, wheel.transform.eulerAngles.z, 2);
            // Seventy more frames leave the angle at 67.5 and the completion count at 3, so the
            // finished spin neither resumes nor reports again.
            Player.RunFrames(70);
            Assert.Equal(3, stops);
            Assert.Equal(67.5f, wheel.transform.eulerAngles.z, 2);
        }
    }

    [Fact]
    public void GameRandomRepeatsItsSequenceForTheSameSeed()
    {
        MyGame.GameRandom.SetSeed(42);
        var first = Enumerable.Range(0, 20).Select(_ => MyGame.GameRandom.NextInt(10)).ToArray();
        MyGame.GameRandom.SetSeed(7);
        var other = Enumerable.Range(0, 20).Select(_ => MyGame.GameRandom.NextInt(10)).ToArray();
        MyGame.GameRandom.SetSeed(42);
        Assert.Equal(first, Enumerable.Range(0, 20).Select(_ => MyGame.GameRandom.NextInt(10)));
        Assert.NotEqual(first, other);
        Assert.All(first, v => Assert.InRange(v, 0, 9));
        Assert.True(first.Distinct().Count() > 3);
    }
}
