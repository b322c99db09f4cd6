/*
 * Checks the scroll containers by moving their content or sending drags, then reading cell and row
 * positions after set numbers of frames. AutoScrollWindow is steered by MoveToIndex, drags and
 * auto looping. Its index changes are observed through a C# list and a Lua recorder. UnlimitScroll
 * is checked through the local y of the rows it builds from one template child. Cell reads
 * positions by child index and Y by row name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The scroll windows and lists, moved by drags and by their content's position.</summary>
public class UIScrollTests
{
    static RectTransform Cell(AutoScrollWindow window, int i) { return (RectTransform)window.transform.GetChild(i); }

    /// <summary>
    /// Sends a full drag sequence with one horizontal delta, from the potential-drag call through
    /// to the end, as a quick swipe.
    /// </summary>
    static void Swipe(AutoScrollWindow window, float dx)
    {
        var drag = new PointerEventData(null) { delta = new Vector2(dx, 0) };
        window.OnInitializePotentialDrag(drag);
        window.OnBeginDrag(drag);
        window.OnDrag(drag);
        window.OnEndDrag(drag);
    }

    [Fact]
    public void AutoScrollWindowSnapsToCellsInStepsAndLoopsByItself()
    {
        using (new Stage())
        using (var lua = new LuaState())
        {
            var window = Stage.Add<AutoScrollWindow>("banner");
            ((RectTransform)window.transform).sizeDelta = new Vector2(200, 100);
            window.CellSize = new Vector2(200, 100);
            window.Spacing = new Vector2(20, 0);
            window.TweenStepCount = 4;
            var changes = new List<int>();
            window.OnIndexChange = changes.Add;
            window.OnIndexChangeLua = Stage.Recorder(lua, "paged");
            for (int i = 0; i < 3; i++) window.AddChild((RectTransform)Stage.Go("page" + i, null).transform);
            // Cells sit at multiples of the cell width plus spacing, 200 + 20 = 220, so cell 2 is
            // at 440 and keeps the 200 by 100 cell size.
            Assert.Equal((3, new Vector2(440, 0), new Vector2(200, 100)), (window.CellCount, Cell(window, 2).anchoredPosition, Cell(window, 2).sizeDelta));

            window.MoveToIndex(2);
            // TweenStepCount 4 moves in four frame steps. After 2 steps the move is halfway, with
            // cell 2 at 220, and OnIndexChange has not fired yet. It fires only when the tween
            // lands on index 2.
            Player.RunFrames(2);
            Assert.Equal((new Vector2(220, 0), 0), (Cell(window, 2).anchoredPosition, changes.Count));
            Player.RunFrames(2);
            Assert.Equal((2, new Vector2(0, 0)), (window.CurrentIndex, Cell(window, 2).anchoredPosition));

            // past the last cell: pulled back onto it; back by 140 of 220: snaps to the nearer cell 1
            var drag = new PointerEventData(null) { delta = new Vector2(-50, 0) };
            window.OnBeginDrag(drag);
            window.OnDrag(drag);
            // Dragging 50 past the last cell gives boundary state 1 and a correction of 50, which
            // OnEndDrag uses to pull cell 2 back to 0.
            Assert.Equal((1, new Vector2(50, 0)), (window.GetBoundaryState(), window.CalcCorrectDeltaPos()));
            window.OnEndDrag(drag);
            Player.RunFrames(4);
            // 140 is more than half of the 220 stride, so the swipe back snaps to cell 1.
            Swipe(window, 140);
            Player.RunFrames(4);
            // Index 9 lies beyond the three cells, yet the window ends on index 2, recorded as the
            // third change. With Drag false, the 300 swipe changes nothing.
            window.MoveToIndex(9);
            Player.RunFrames(4);
            window.Drag = false;
            Swipe(window, 300);
            Player.RunFrames(4);
            Assert.Equal(new[] { 2, 1, 2 }, changes);
            Assert.Equal(new Vector2(0, 0), Cell(window, 2).anchoredPosition);

            window.LoopSpace = 0.5f;
            window.AutoLoop = true;
            // Auto looping wraps from the last cell to 0 and then on to 1, giving the two extra
            // changes within 60 frames. The Lua callback sees the same five indices.
            Assert.True(Player.RunUntil(() => changes.Count == 5, 60));
            Assert.Equal(new[] { 2, 1, 2, 0, 1 }, changes);
            Assert.Equal(changes.Select(i => "paged(" + i + ")"), Stage.Calls(lua));
            Assert.NotNull(window.GetComponent<RectMask2D>());
        }
    }

    /// <summary>
    /// Rounded to one decimal so that small float errors in the layout do not break the equality
    /// checks.
    /// </summary>
    static float Y(RectTransform content, string row) { return (float)Math.Round(content.Find(row).localPosition.y, 1); }

    [Fact]
    public void UnlimitScrollReusesItsSevenRowsOverTheList()
    {
        using (new Stage())
        {
            var list = Stage.Go("list", null, typeof(ScrollRect), typeof(UnlimitScroll));
            var content = (RectTransform)Stage.Go("content", list.transform).transform;
            Stage.Go("row", content);
            list.GetComponent<ScrollRect>().content = content;
            list.GetComponent<UnlimitScroll>().m_Content = content;
            Player.Frame();
            // One template row yields seven items plus the template, so there are eight children.
            // Rows step 39.2 down from -10, so item6 sits at -10 - 6 * 39.2 = -245.2.
            Assert.Equal((8, 794f), (content.childCount, (float)Math.Round(content.sizeDelta.y, 1)));
            Assert.Equal((-10f, -245.2f), (Y(content, "item0"), Y(content, "item6")));

            // Scrolling 80 up moves item0 and item1 below item6, to -245.2 - 39.2 = -284.4 and
            // -323.6, while item2 stays at -88.4.
            content.anchoredPosition = new Vector2(0, 80);
            Player.Frame();
            Assert.Equal((-284.4f, -323.6f, -88.4f), (Y(content, "item0"), Y(content, "item1"), Y(content, "item2")));
            // Pulling above the top to -20 leaves the recycled rows where they are. Only going
            // back to 0 returns them to the top.
            content.anchoredPosition = new Vector2(0, -20);
            Player.Frame();
            Assert.Equal((-284.4f, -323.6f), (Y(content, "item0"), Y(content, "item1")));
            content.anchoredPosition = new Vector2(0, 0);
            Player.Frame();
            Assert.Equal((-10f, -49.2f), (Y(content, "item0"), Y(content, "item1")));

            // At 760 the seven rows span -519.6 to -754.8, and one more 39.2 step reaches 794, the
            // content height.
            content.anchoredPosition = new Vector2(0, 760);
            Player.Frame();
            var rows = Enumerable.Range(0, 7).Select(i => Y(content, "item" + i)).ToList();
            Assert.Equal((-519.6f, -754.8f), (rows.Max(), rows.Min()));
        }
    }
}
