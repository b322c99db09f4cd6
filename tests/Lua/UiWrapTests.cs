/*
 * UI widgets and helpers are exercised from Lua: components are created on fresh GameObjects and
 * handed to a snippet. The test then checks the snippet's return values, the state it left behind,
 * Lua callbacks fired from C# events, and the wrap's error messages for bad arguments. Some checks
 * run frames with Player.Frame or Player.RunFrames before reading sizes or positions that change
 * over time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The UI widgets and helpers as scripts reach them through their wraps.</summary>
public class UiWrapTests
{
    [Fact]
    public void ScriptPagesAnAutoScrollWindowAndHearsAnInfiniteScroller()
    {
        using (var lua = new LuaScript())
        {
            var window = new GameObject("banner").AddComponent<AutoScrollWindow>();
            var cells = Enumerable.Range(0, 2).Select(i => (RectTransform)new GameObject("page" + i).transform).ToArray();
            // With TweenStepCount set to 0, the snippet reads CurrentIndex 1 straight after
            // MoveToIndex(1) without any frame being run.
            var r = lua.Run(@"local w, a, b = ...
                w.TweenStepCount = 0
                w:AddChild(a) w:AddChild(b)
                w:MoveToIndex(1)
                return w.CurrentIndex, w.TweenStepCount", window, cells[0], cells[1]);
            Assert.Equal(new object[] { 1.0, 0.0 }, r);
            Assert.Contains("number expected, got string", lua.Error("(...):MoveToIndex('x')", window));

            var rect = new GameObject("lobby").AddComponent<ScrollRect>();
            rect.content = (RectTransform)new GameObject("content").transform;
            // The content sits at x = -30 and each drag callback receives 30, which Lua's
            // concatenation prints as '30.0' because it arrives as a float.
            rect.content.anchoredPosition = new Vector2(-30, 0);
            var scroller = rect.gameObject.AddComponent<InfiniteScroller>();
            // RegCallback's second function is heard at the end of a drag and its third at the
            // beginning. After UnRegCallback the second OnEndDrag appends nothing, so seen stays
            // 'begin 30.0 end 30.0'.
            r = lua.Run(@"local s, drag = ...
                s:RegCallback(function(x) end, function(x) seen = seen .. ' end ' .. x end, function(x) seen = 'begin ' .. x end)
                s:OnBeginDrag(drag) s:OnEndDrag(drag)
                s:UnRegCallback()
                s:OnEndDrag(drag)
                return seen, s:GetScrollRect()", scroller, new PointerEventData(null));
            Assert.Equal(new object[] { "begin 30.0 end 30.0", rect }, r);
            Assert.Contains("function expected, got number", lua.Error("(...):RegCallback(1, 2, 3)", scroller));
        }
    }

    [Fact]
    public void ScriptSetsTextsSpritesAndInputFields()
    {
        using (var lua = new LuaScript())
        {
            var label = new GameObject("label").AddComponent<Text>();
            var scaler = label.gameObject.AddComponent<TextAutoScaler>();
            var toggle = new GameObject("sound", typeof(Image)).AddComponent<SpriteToggle>();
            var icons = new GameObject("icon", typeof(Image)).AddComponent<ImageSpritesContainer>();
            var input = new GameObject("name", typeof(InputField)).AddComponent<InputFieldController>();
            var holder = new GameObject("holder").AddComponent<SpriteContainer>();
            // Sprite a is 16 units, which is why autoNativeSize later gives the icon a 16 by 16
            // sizeDelta (232); Stage.Set puts on into the toggle's toggleOn field before the
            // script turns On.
            var (on, a, b) = (Stage.MakeSprite("on", 8), Stage.MakeSprite("a", 16), Stage.MakeSprite("b", 32));
            Stage.Set(toggle, "toggleOn", on);
            // 'long' has 4 characters, past length 3, and 229 expects the label scaled to
            // scaleSmall 0.5; ShowSprite('none') names no sprite, and 231 expects defSprite a to
            // be shown.
            var r = lua.Run(@"local s, label, t, icons, a, b, input, holder = ...
                s.textComp, s.length, s.scaleSmall = label, 3, 0.5
                s.text = 'long'
                t.On = true
                icons.sprites = {a, b}
                icons.defSprite, icons.autoNativeSize = a, true
                icons:ShowSprite('none')
                input.text = 'Ann'
                input:SetCallback(function(v) edited = v end)
                holder.sprites = {a, b}
                return s.text, s.length, s.scaleSmall, t.On, icons:Get('b'), icons:GetAsIndex(0), icons.sprites.Length,
                    icons.defSprite, icons.autoNativeSize, input.text, holder:Get('b'), holder:GetAsIndex(0), holder.sprites.Length",
                scaler, label, toggle, icons, a, b, input, holder);
            Assert.Equal(new object[] { "long", 3.0, 0.5, true, b, a, 2.0, a, true, "Ann", b, a, 2.0 }, r);
            Assert.Equal(0.5f, label.transform.localScale.x);
            Assert.Same(on, toggle.GetComponent<Image>().sprite);
            Assert.Same(a, icons.GetComponent<Image>().sprite);
            Assert.Equal(new Vector2(16, 16), ((RectTransform)icons.transform).sizeDelta);
            var field = input.GetComponent<InputField>();
            field.text = "Bob";
            // Ending an edit from C# calls the Lua function given to SetCallback with the new
            // text, leaving the global edited as 'Bob'.
            field.onEndEdit.Invoke(field.text);
            Assert.Equal("Bob", lua.Get("return edited"));

            Assert.Contains("Text expected, got number", lua.Error("(...).textComp = 1", scaler));
            Assert.Contains("boolean expected, got number", lua.Error("(...).On = 1", toggle));
            Assert.Contains("Sprite[] expected, got table", lua.Error("(...).sprites = {1}", icons));
            // With two sprites, index 2 is out of range, and the CLR exception's name appears in
            // the Lua error.
            Assert.Contains("IndexOutOfRangeException", lua.Error("(...):GetAsIndex(2)", icons));
            Assert.Contains("function expected, got number", lua.Error("(...):SetCallback(1)", input));
            Assert.Contains("number expected, got string", lua.Error("(...):GetAsIndex('x')", holder));
        }
    }

    [Fact]
    public void ScriptSizesAndMovesRectsAndKeepsVariables()
    {
        using (var lua = new LuaScript())
        {
            Player.RealTimePacing = 0f;
            var panel = new GameObject("panel").AddComponent<TransformController>();
            var tip = new GameObject("tip");
            ((RectTransform)tip.transform).anchoredPosition = new Vector2(10, 20);
            var fixer = tip.AddComponent<UIPositionTempFixer>();
            var memory = new GameObject("memory").AddComponent<InstanceMemory>();
            memory.variables.Add("bet");
            // A copy keeps its own variables.
            var copy = Object.Instantiate(memory);
            copy.variables.Add("lines");
            var (old, vars) = (memory.variables, new List<string> { "coins" });
            Player.Frame();
            // SmoothHeightTo leaves state HEIGHT, which the snippet reads and then replaces with
            // the enum value NONE passed in from C#. ApplyOffset accepts a Lua table with x and y.
            // old[0] and copy.variables[1] show the List is indexed from 0, with the copy holding
            // 'bet' then 'lines'.
            var r = lua.Run(@"local panel, fixer, memory, vars, none, copy = ...
                panel:SetWidth(300)
                panel:SmoothHeightTo(50, 0.1)
                local moving = tostring(panel.state)
                panel.state = none
                fixer:ApplyOffset({x = 5, y = -30})
                local old = memory.variables
                memory.variables = vars
                return moving, tostring(panel.state), old, memory.variables, old.Count, old[0], copy.variables.Count, copy.variables[1]",
                panel, fixer, memory, vars, TransformController.TRANSFORM_STATE.NONE, copy);
            Assert.Equal(new object[] { "HEIGHT", "NONE", old, vars, 1.0, "bet", 2.0, "lines" }, r);
            // After 10 frames the width is 300 and the height 100, not the 50 SmoothHeightTo aimed
            // at once state became NONE; the tip moved from (10, 20) by (5, -30) to (15, -10).
            Player.RunFrames(10);
            Assert.Equal(new Vector2(300, 100), ((RectTransform)panel.transform).sizeDelta);
            Assert.Equal(new Vector2(15, -10), ((RectTransform)tip.transform).anchoredPosition);
            Assert.Same(vars, memory.variables);

            Assert.Contains("number expected, got string", lua.Error("(...):SetWidth('x')", panel));
            Assert.Contains("TRANSFORM_STATE expected, got number", lua.Error("(...).state = 1", panel));
            Assert.Contains("wrong number of arguments", lua.Error("(...):ApplyOffset()", fixer));
            // A Lua table, even an empty one, is not converted to List`1, unlike the array fields
            // filled from tables above.
            Assert.Contains("List`1 expected, got table", lua.Error("(...).variables = {}", memory));
        }
    }
}
