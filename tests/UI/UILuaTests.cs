/*
 * Drives each Lua-facing widget with pointer events, edits and frame steps, then checks what
 * reaches Lua. Each test opens a Stage and a LuaState in using blocks, so both are disposed at the
 * end. Stage.Recorder builds callbacks, and Stage.Calls returns what they received as name(args)
 * strings. Stage.Log collects logged messages. Player.Frame and Player.RunFrames advance time, so
 * holds and gaps between clicks are measured in frames.
 */
using System.Linq;
using LuaGameBase;
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The widgets that call back into Lua: buttons, input field, click script and scrollers.</summary>
public class UILuaTests
{
    [Fact]
    public void ButtonEventControllerTellsAClickFromALongPress()
    {
        using (var stage = new Stage())
        using (var lua = new LuaState())
        {
            // The controller is driven through its pointer interfaces, so presses and releases
            // arrive the way the event system would send them.
            var button = Stage.Go("bet", null, typeof(Button), typeof(ButtonEventController)).GetComponent<ButtonEventController>();
            IPointerDownHandler down = button;
            IPointerUpHandler up = button;
            var data = new PointerEventData(null);
            button.RegClickCallback(Stage.Recorder(lua, "click"));
            down.OnPointerDown(data);
            // A 5 frame hold is short enough to count as a click and records click().
            Player.RunFrames(5);
            up.OnPointerUp(data);
            down.OnPointerDown(data);
            // A 20 frame hold with no long-press callback registered records nothing. It logs the
            // message asserted next instead of calling click.
            Player.RunFrames(20);
            up.OnPointerUp(data);
            Assert.Contains("未注册按钮长按事件!", stage.Log);

            // With the long-press callback set to 1 second, the 40 frame hold records hold().
            // Leaving the button before release records nothing, and so does pressing while
            // interactable is false, so the calls stay click() then hold().
            button.RegLongPressCallback(Stage.Recorder(lua, "hold"), 1f);
            down.OnPointerDown(data);
            Player.RunFrames(40);
            up.OnPointerUp(data);
            down.OnPointerDown(data);
            ((IPointerExitHandler)button).OnPointerExit(data);
            up.OnPointerUp(data);
            button.GetComponent<Button>().interactable = false;
            down.OnPointerDown(data);
            up.OnPointerUp(data);
            Assert.Equal(new[] { "click()", "hold()" }, Stage.Calls(lua));
        }
    }

    [Fact]
    public void InputFieldControllerHandsTheEditedTextToLuaOnce()
    {
        using (new Stage())
        using (var lua = new LuaState())
        {
            var input = Stage.Go("name", null, typeof(InputField), typeof(InputFieldController)).GetComponent<InputFieldController>();
            var field = input.GetComponent<InputField>();
            input.SetCallback(Stage.Recorder(lua, "done"));
            // Registering twice still yields one call per edit, so the second SetCallback replaces
            // the first rather than adding to it.
            input.SetCallback(Stage.Recorder(lua, "done"));
            // Text set through the controller is what onEndEdit then hands to Lua as done(Ann).
            input.text = "Ann";
            field.onEndEdit.Invoke(field.text);
            field.text = "Bob";
            field.onEndEdit.Invoke(field.text);
            // Once the controller is destroyed, ending an edit no longer reaches Lua, so "gone" is
            // absent from the calls.
            Object.DestroyImmediate(input);
            field.onEndEdit.Invoke("gone");
            Assert.Equal(new[] { "done(Ann)", "done(Bob)" }, Stage.Calls(lua));
        }
    }

    [Fact]
    public void ClickScriptCallsEveryPressListenerAndPairsClicksWithinHalfASecond()
    {
        using (new Stage())
        using (var lua = new LuaState())
        {
            var chest = Stage.Add<ClickScript>("chest");
            lua.DoString("hits = {} function hit(go) hits[#hits + 1] = go end");
            chest.AddOnMouseDownListener(lua.GetFunction("hit"));
            // The same Lua function added twice is called twice per press, so hits holds the
            // GameObject two times.
            chest.AddOnMouseDownListener(lua.GetFunction("hit"));
            Player.Frame();
            chest.SendMessage("OnMouseDown");
            Assert.Equal(new object[] { chest.gameObject, chest.gameObject }, lua.GetTable("hits").ToArray());

            var data = new PointerEventData(null);
            // How m_IsClick moves: a lone click sets it, and a second click 10 frames later clears
            // it as a pair. After the third click, 16 frames let the flag lapse. The fourth click
            // then starts a new pair and sets it again.
            chest.OnPointerClick(data);
            Player.RunFrames(10);
            chest.OnPointerClick(data);
            Assert.False(chest.m_IsClick);
            chest.OnPointerClick(data);
            Player.RunFrames(16);
            Assert.False(chest.m_IsClick);
            chest.OnPointerClick(data);
            Assert.True(chest.m_IsClick);
        }
    }

    [Fact]
    public void InfiniteScrollerReportsTheHorizontalPositionToLua()
    {
        using (var stage = new Stage())
        using (var lua = new LuaState())
        {
            var rect = Stage.Add<ScrollRect>("lobby");
            rect.content = (RectTransform)Stage.Go("content", rect.transform).transform;
            var scroller = rect.gameObject.AddComponent<InfiniteScroller>();
            Player.Frame();
            // Moving the content before any callback is registered logs the message asserted next
            // rather than failing.
            rect.content.anchoredPosition = new Vector2(-30, 0);
            Player.Frame();
            Assert.Contains("InfiniteScroll.callbackChange 回调方法为空", stage.Log);
            scroller.RegCallback(Stage.Recorder(lua, "move"), Stage.Recorder(lua, "stop"), Stage.Recorder(lua, "grab"));
            // Positions reach Lua negated. A content x of -30 is reported as grab(30.0), and the
            // -50 drag takes x to -80, reported by move(80.0) and stop(80.0).
            var drag = new PointerEventData(null) { delta = new Vector2(-50, 10) };
            scroller.OnBeginDrag(drag);
            rect.OnDrag(drag);
            Player.Frame();
            scroller.OnEndDrag(drag);
            Assert.Equal(new[] { "grab(30.0)", "move(80.0)", "stop(80.0)" }, Stage.Calls(lua));
        }
    }

    /// <summary>
    /// The press is at x=from and the release at x=to on the same height, so only the sign of to -
    /// from sets the drag direction.
    /// </summary>
    static void Drag(ScrollRect rect, float from, float to)
    {
        var data = new PointerEventData(null) { pressPosition = new Vector2(from, 300) };
        rect.OnBeginDrag(data);
        data.position = new Vector2(to, 300);
        rect.OnEndDrag(data);
    }

    [Fact]
    public void ScrollRectDragListenerTellsLuaWhichWayTheFingerWent()
    {
        using (new Stage())
        using (var lua = new LuaState())
        {
            var pages = Stage.Add<ScrollRectDragListener>("pages");
            pages.AddOnEndDragListener(Stage.Recorder(lua, "ended"));
            var removed = Stage.Recorder(lua, "removed");
            pages.AddOnEndDragListener(removed);
            pages.RemoveOnEndDragListener(removed);
            // From 500 to 300 the finger moves left and reports ended(true). From 300 to 500 it
            // moves right and reports ended(false). The removed listener hears neither.
            Drag(pages, 500, 300);
            Drag(pages, 300, 500);
            Assert.Equal(new[] { "ended(true)", "ended(false)" }, Stage.Calls(lua));
        }
    }

    [Fact]
    public void ScrollReuseShowsOnlySevenRowsFromTheScrollPosition()
    {
        using (new Stage())
        using (var lua = new LuaState())
        {
            var reuse = Stage.Go("mail", null, typeof(ScrollRect), typeof(ScrollReuse)).GetComponent<ScrollReuse>();
            var content = (RectTransform)Stage.Go("content", reuse.transform).transform;
            reuse.GetComponent<ScrollRect>().content = content;
            // m_ItemPosY 100 is the row step used below, and with 12 rows the content height comes
            // to 1216.
            reuse.m_Rect = content;
            reuse.m_ItemPosY = 100;
            var rows = Enumerable.Range(0, 12).Select(i => Stage.Go("mail" + i, content)).ToArray();
            var table = (LuaTable)lua.DoString("return {}")[0];
            // Lua arrays start at index 1, so row i goes in slot i + 1.
            for (int i = 0; i < rows.Length; i++) table[i + 1] = rows[i];
            reuse.SetChildItem(table);
            Assert.Equal(1216f, content.sizeDelta.y);
            Player.Frame();
            string Shown() { return string.Concat(rows.Select(r => r.activeSelf ? 1 : 0)); }
            // Active rows follow the content's y: at 350 rows 2 to 9 are active, at 0 rows 0 to 6,
            // and at 1150 only row 11.
            content.localPosition = new Vector3(0, 350);
            Player.Frame();
            Assert.Equal("001111111100", Shown());
            content.localPosition = Vector3.zero;
            Player.Frame();
            Assert.Equal("111111100000", Shown());
            content.localPosition = new Vector3(0, 1150);
            Player.Frame();
            Assert.Equal("000000000001", Shown());
        }
    }
}
