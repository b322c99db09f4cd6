/*
 * Checks that sorting orders pushed from a parent component reach child renderers and canvases.
 * SortingOrderBase applies a base order plus each child's SortingOrderOffset. SortingOrderBatch
 * shifts all child orders by one amount so that the lowest or highest becomes 0. RendererComparer
 * and SortingLayer are checked alongside.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Sorting orders of renderers and canvases: offsets, batches, the comparer and the layer.</summary>
public class UISortingTests
{
    /// <summary>
    /// Creates a child holding component T and a SortingOrderOffset, so each part under root
    /// carries its own offset.
    /// </summary>
    static T Part<T>(SortingOrderBase root, string name, int offset) where T : Component
    {
        var go = Stage.Go(name, root.transform, typeof(T));
        go.AddComponent<SortingOrderOffset>().offset = offset;
        return go.GetComponent<T>();
    }

    [Fact]
    public void SortingOffsetsFollowTheBaseOrderOncePerCall()
    {
        using (new Stage())
        {
            var root = Stage.Add<SortingOrderBase>("popup");
            var mesh = Part<MeshRenderer>(root, "mesh", 1);
            var canvas = Part<Canvas>(root, "canvas", 2);
            var sprite = Part<SpriteRenderer>(root, "sprite", 3);
            sprite.gameObject.SetActive(false);
            // Offsets 1, 2 and 3 are added to 10, and the inactive sprite is updated as well.
            root.OffsetOrder(10);
            Assert.Equal((11, 12, 13), (mesh.sortingOrder, canvas.sortingOrder, sprite.sortingOrder));
            // SetOrder ignores the offsets and gives each part 5. SetOrderRelative then adds the
            // offsets back onto that 5.
            root.SetOrder(5);
            Assert.Equal((5, 5, 5), (mesh.sortingOrder, canvas.sortingOrder, sprite.sortingOrder));
            root.SetOrderRelative();
            Assert.Equal((6, 7, 8), (mesh.sortingOrder, canvas.sortingOrder, sprite.sortingOrder));
        }
    }

    [Fact]
    public void SortingOrderBatchShiftsRenderersAndCanvasesTogether()
    {
        using (var stage = new Stage())
        {
            var batch = Stage.Add<SortingOrderBatch>("reel");
            var rends = new[] { 3, 8, 5 }.Select((order, i) =>
            {
                Renderer r = Stage.Add<MeshRenderer>("r" + i, batch.transform);
                r.sortingOrder = order;
                return r;
            }).ToList();
            rends[2].gameObject.SetActive(false);
            var canvas = Stage.Add<Canvas>("ui", batch.transform);
            canvas.sortingOrder = 4;
            // ToBot subtracts the lowest order, 3, from every child, including the inactive r2 and
            // the canvas, so 3,8,5,4 become 0,5,2,1. ToTop then subtracts the highest, 5, giving
            // -5,0,-3,-4.
            batch.NormalizeSortingOrderToBot();
            Assert.Equal(new[] { 0, 5, 2, 1 }, rends.Select(r => r.sortingOrder).Append(canvas.sortingOrder));
            batch.NormalizeSortingOrderToTop();
            Assert.Equal(new[] { -5, 0, -3, -4 }, rends.Select(r => r.sortingOrder).Append(canvas.sortingOrder));
            stage.Log.Clear();
            // A shift of zero logs nothing.
            batch.ApplyOffsetBy(0);
            Assert.Empty(stage.Log);

            // The comparer orders by sortingOrder ascending: r0 at -5, then r2 at -3, then r1 at
            // 0.
            rends.Sort(new RendererComparer());
            Assert.Equal(new[] { "r0", "r2", "r1" }, rends.Select(r => r.name));

            var logo = Stage.Go("logo", null, typeof(MeshRenderer), typeof(SortingLayer));
            logo.GetComponent<SortingLayer>().sortingOrder = 7;
            // SortingLayer passes its sortingOrder to the renderer by the next frame.
            Player.Frame();
            Assert.Equal(7, logo.GetComponent<MeshRenderer>().sortingOrder);

            var uiOnly = Stage.Add<SortingOrderBatch>("ui only");
            var panel = Stage.Add<Canvas>("panel", uiOnly.transform);
            panel.sortingOrder = 5;
            // A batch holding only a canvas still shifts it, from 5 to 0.
            uiOnly.NormalizeSortingOrderToBot();
            Assert.Equal(0, panel.sortingOrder);
        }
    }
}
