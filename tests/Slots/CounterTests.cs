/*
 * Checks the number counters SuperWinNumber and RollingNumber and the CountDown clock, each built
 * by Counter on an object that also holds the Text it writes. Their callbacks are Lua functions
 * made with Device.Recorder, and Device.Calls counts how often each one ran. Frames are advanced
 * with Player.Frame, RunFrames or RunUntil, and tests set CultureInfo.CurrentCulture to the
 * invariant culture so that thousands are grouped with commas, as in "1,234,567".
 */
using System.Collections.Generic;
using System.Globalization;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The number counters and the countdown, with Lua functions as their callbacks.</summary>
public class CounterTests
{
    static T Counter<T>() where T : Component { return Stage.Go("counter", null, typeof(Text), typeof(T)).GetComponent<T>(); }

    [Fact]
    public void SuperWinNumberRollsToItsFinalTextAndCallsBackOnce()
    {
        using (var stage = new Stage())
        using (var lua = new LuaState())
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var number = Counter<SuperWinNumber>();
            var text = number.GetComponent<Text>();
            // The roll goes from 0 to 1234567 over 2 s and then calls the Lua function "big".
            number.Roll(0, 1234567, 2f, Device.Recorder(lua, "big"));
            var shown = new HashSet<string>();
            var last = new HashSet<char>();
            // RunUntil allows at most 90 frames and samples every text shown, along with the last
            // digit of each one longer than 3 characters.
            Assert.True(Player.RunUntil(() => { shown.Add(text.text); if (text.text.Length > 3) last.Add(text.text[^1]); return Device.Calls(lua, "big") > 0; }, 90));
            Assert.Equal("1,234,567", text.text);
            // The low digits, faked at this speed, roll as well.
            Assert.True(shown.Count > 10 && last.Count > 3);
            // Ten more frames add no second callback.
            Player.RunFrames(10);
            Assert.Equal(1, Device.Calls(lua, "big"));

            // Stop halts where it is without the callback; StopToEnd shows the end and calls back once.
            number.Roll(1000, 5000, 2f, Device.Recorder(lua, "small"));
            // Twenty frames is about a third of the way into this 2 s roll.
            Player.RunFrames(20);
            number.Stop();
            string halted = text.text;
            Player.RunFrames(60);
            Assert.NotEqual("5,000", halted);
            Assert.Equal((halted, 0), (text.text, Device.Calls(lua, "small")));
            number.StopToEnd();
            // A second StopToEnd does not call back again.
            number.StopToEnd();
            Assert.Equal(("5,000", 1), (text.text, Device.Calls(lua, "small")));

            number.SetValue(42);
            // GetCurrentValue returns the value as an unformatted string.
            Assert.Equal(("42", "42"), (text.text, number.GetCurrentValue()));
            number.Roll(42, 99, 0f);
            Player.RunFrames(5);
            // A time of zero is rejected with a warning, and the shown value stays at 42.
            Assert.Contains("时间必须为正数!", stage.Warnings);
            Assert.Equal("42", text.text);

            // Values past a float's precision are set and rolled to exactly.
            number.SetValue(123456789);
            Assert.Equal(("123,456,789", "123456789"), (text.text, number.GetCurrentValue()));
            // Ninety frames are 3 s, well past this 1 s roll.
            number.Roll(0, 987654321, 1f);
            Player.RunFrames(90);
            Assert.Equal(("987,654,321", "987654321"), (text.text, number.GetCurrentValue()));
        }
    }

    [Fact]
    public void RollingNumberRollsByTimeSpeedAndAccelerationStopsThreeWaysAndScales()
    {
        using (new Stage())
        using (var lua = new LuaState())
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var number = Counter<RollingNumber>();
            number.SetCallbackOnChange(Device.Recorder(lua, "change"));
            number.SetValue(0);
            // The change callbacks from SetValue are counted first, so the later check only counts
            // changes from rolling.
            int changes = Device.Calls(lua, "change");

            // Each mode reaches its target in the asked time (30 frames a second) without passing it, then calls back once.
            int frames = 0;
            // Each roll starts from the previous target; RollBySpeed goes from 1000 to 1505 at 250
            // a second, 505 / 250 = 2.02 s, or about 61 frames.
            foreach (var (roll, target, text, seconds) in new (System.Action, long, string, int)[]
            {
                (() => number.RollByTime(1000, 1f, Device.Recorder(lua, "done")), 1000, "1,000", 1),
                (() => number.RollBySpeed(1505, 250f, Device.Recorder(lua, "done")), 1505, "1,505", 2),
                (() => number.RollByTimeAcc(3000, 1f, Device.Recorder(lua, "done")), 3000, "3,000", 1),
            })
            {
                roll();
                frames = 0;
                // The value is checked on every frame to make sure it never passes the target
                // while rolling.
                while (number.IsRolling() && frames < 200) { Player.Frame(); frames++; Assert.True(number.GetCurrentValue() <= target); }
                // A 1 s roll takes 31 to 33 frames, the extra frames covering the one that sets
                // the final value and stops.
                Assert.InRange(frames, seconds * 30 + 1, seconds * 30 + 3);
                Assert.Equal((text, target, 1), (number.text, number.GetValue(), Device.Calls(lua, "done")));
            }
            // The three rolls produced many change callbacks, at least 20 beyond the starting
            // count.
            Assert.True(Device.Calls(lua, "change") > changes + 20);

            number.RollByTime(4000, 1f, Device.Recorder(lua, "stop"));
            Player.RunFrames(10);
            number.Stop();
            Player.RunFrames(5);
            // Ten frames into a 1 s roll from 3000 to 4000 is about 3333, and Stop holds the value
            // there.
            Assert.InRange(number.GetCurrentValue(), 3200, 3400);
            number.StopToEndWithoutCallback();
            // StopToEndWithoutCallback jumps to the target and leaves the callback uncalled.
            Assert.Equal(("4,000", 0), (number.text, Device.Calls(lua, "stop")));
            number.RollByTime(5000, 1f, Device.Recorder(lua, "stop"));
            Player.Frame();
            number.StopToEnd();
            Player.RunFrames(3);
            // StopToEnd shows the target and calls back exactly once.
            Assert.Equal(("5,000", 1), (number.text, Device.Calls(lua, "stop")));

            // A target below the current value is shown on the next frame, with the callback.
            number.RollByTime(10, 1f, Device.Recorder(lua, "down"));
            Player.Frame();
            Assert.Equal(("10", 1, false), (number.text, Device.Calls(lua, "down"), number.IsRolling()));

            (number.autoScale, number.maxLengthLarge, number.scaleSmall, number.scaleLarge) = (true, 5, 0.5f, 1f);
            number.SetValue(99999);
            Assert.Equal(("99,999", 0.5f), (number.text, number.transform.localScale.x));
            number.thousandComma = false;
            number.SetValue(99999);
            Assert.Equal(("99999", 1f), (number.text, number.transform.localScale.x));
        }
    }

    [Fact]
    public void CountDownShowsHoursMinutesSecondsOrSecondsAndCallsBackOnceAtTheEnd()
    {
        using (new Stage())
        using (var lua = new LuaState())
        {
            // Player.RealTimePacing is set to 1 for the countdown frames.
            Player.RealTimePacing = 1f;
            var clock = Counter<CountDown>();
            var seconds = Counter<CountDown>();
            seconds.mode = COUNT_DOWN_MODE.MODE_SECOND_ONLY;
            var end = Counter<CountDown>();
            end.SetCallback(Device.Recorder(lua, "over"));
            // Whole days are dropped and the seconds mode shows only the seconds of the minute.
            clock.BeginCountDown(90005);
            // 75 s is 1 min 15 s, so the seconds mode starts at 15.
            seconds.BeginCountDown(75);
            end.BeginCountDown(1);
            // The frames run until the one-second countdown calls "over", with a limit of 240
            // frames.
            Assert.True(Player.RunUntil(() => Device.Calls(lua, "over") > 0, 240));
            Assert.Matches("^01:00:0[0-5]$", clock.GetComponent<Text>().text);
            Assert.Matches("^1[0-5]$", seconds.GetComponent<Text>().text);
            Assert.Equal("00:00:00", end.GetComponent<Text>().text);
            Player.RunFrames(40);
            // Forty more frames past the end add no second callback.
            Assert.Equal(1, Device.Calls(lua, "over"));
        }
    }
}
