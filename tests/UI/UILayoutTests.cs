/*
 * Checks layout helpers and mesh modifiers: the scalers and controllers run on the frames, while
 * the text effects get ModifyMesh calls on hand-built VertexHelper meshes whose vertices are read
 * back through Stage.Stream. Letters makes one 10-unit quad per character. LetterX picks one
 * corner of every quad from the six-vertex triangle stream, so a test can compare the x of each
 * letter's left or right edge. The remaining tests place a label from a camera, offset a panel,
 * turn the screen and cull animators against a mask.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Scalers, sizes, positions and the mesh effects.</summary>
public class UILayoutTests
{
    [Fact]
    public void ScalersCoverTheScreenPastTheTwoPercentMargin()
    {
        using (new Stage())
        {
            // size on a 1920x1080 screen -> scale: the larger ratio, at least 1.02, none when both sides pass 2%
            var cases = new[] { (1600f, 1000f, 1.2f), (1950f, 1200f, 1.02f), (1960f, 1102f, 1f) };
            // Worked cases: 1600x1000 gives ratios 1.2 and 1.08, so 1.2; 1950x1200 gives 0.985 and
            // 0.9, raised to 1.02; 1960x1102 passes both sides by over 2% (1.021 and 1.020), so it
            // stays at 1.
            var scaled = new List<(Transform bg, Transform rect)>();
            foreach (var (w, h, _) in cases)
            {
                var image = Stage.Add<Image>("bg");
                image.rectTransform.sizeDelta = new Vector2(w, h);
                image.gameObject.AddComponent<BgAutoScaler>().image = image;
                var rect = (RectTransform)Stage.Go("rect", null).transform;
                rect.sizeDelta = new Vector2(w, h);
                rect.gameObject.AddComponent<RectAutoScaler>().rectTransform = rect;
                scaled.Add((image.transform, rect));
            }
            var off = Stage.Add<BgAutoScaler>("off");
            off.image = off.gameObject.AddComponent<Image>();
            off.auto = false;
            Stage.Go("unset", null, typeof(BgAutoScaler), typeof(RectAutoScaler));
            Player.Frame();
            for (int i = 0; i < cases.Length; i++)
            {
                Assert.Equal(cases[i].Item3, scaled[i].bg.localScale.x, 3);
                Assert.Equal(cases[i].Item3, scaled[i].rect.localScale.y, 3);
            }
            // With auto off the scaler leaves its scale at one, even though its image is set.
            Assert.Equal(Vector3.one, off.transform.localScale);
        }
    }

    [Fact]
    public void TextAutoScalerShrinksTextsLongerThanItsLength()
    {
        using (var stage = new Stage())
        {
            var scaler = Stage.Add<TextAutoScaler>("label");
            scaler.textComp = scaler.gameObject.AddComponent<Text>();
            scaler.length = 5;
            scaler.scaleSmall = 0.8f;
            scaler.scaleLarge = 1.1f;
            scaler.text = "12345";
            // Setting text rescales at once, with no frame run: five characters, equal to length,
            // take scaleLarge, and six take scaleSmall.
            Assert.Equal(1.1f, scaler.transform.localScale.x, 3);
            scaler.text = "123456";
            Assert.Equal(("123456", 0.8f), (scaler.text, scaler.transform.localScale.y));
            Stage.Add<TextAutoScaler>("bare").text = "x";
            Assert.Contains("TextAutoScaler未挂载Text组件", stage.Log);
        }
    }

    [Fact]
    public void ScreenManagerTurnsTheScreenAndMeasuresAspects()
    {
        using (new Stage())
        {
            ScreenManager.SetScreenPortrait();
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
            Screen.width = 1080;
            Screen.height = 1920;
            // The device ratio is width over height, 1080 / 1920 = 0.5625, while the design ratio
            // stays 1920 / 1080 after the screen is turned.
            Assert.Equal(0.5625f, ScreenManager.GetDeviceAspectRatio(), 4);
            ScreenManager.SetScreenLandscape();
            Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
            Assert.Equal(1920f / 1080f, ScreenManager.GetDesignAspectRatio(), 4);
        }
    }

    [Fact]
    public void TransformControllerReachesItsSizeInTheGivenTime()
    {
        using (new Stage())
        {
            var panel = Stage.Add<TransformController>("panel");
            var rect = (RectTransform)panel.transform;
            Player.Frame();
            panel.SmoothHeightTo(300, 0.5f);
            Player.RunFrames(8);
            // 0.5 s is 15 frames, so after 8 the height is partway; after 17 it is exactly 300,
            // with the state back to NONE.
            Assert.InRange(rect.sizeDelta.y, 150f, 250f);
            Player.RunFrames(9);
            Assert.Equal(300f, rect.sizeDelta.y, 2);
            Assert.Equal(TransformController.TRANSFORM_STATE.NONE, panel.state);
            panel.SmoothWidthTo(40, 0.25f);
            Player.RunFrames(10);
            Assert.Equal(40f, rect.sizeDelta.x, 2);
        }
    }

    [Fact]
    public void PositionFixerOffsetsFromTheOriginalAndPutsItBackWhenShown()
    {
        using (new Stage())
        {
            var go = Stage.Go("tip", null);
            var rect = (RectTransform)go.transform;
            rect.anchoredPosition = new Vector2(10, 20);
            var fixer = go.AddComponent<UIPositionTempFixer>();
            fixer.ApplyOffset(new Vector2(5, 5));
            fixer.ApplyOffset(new Vector2(0, -30));
            // Offsets do not add up: each one applies to the original (10, 20), so the second
            // gives (10, -10) rather than (15, -5).
            Assert.Equal(new Vector2(10, -10), rect.anchoredPosition);
            go.SetActive(false);
            go.SetActive(true);
            Assert.Equal(new Vector2(10, 20), rect.anchoredPosition);
        }
    }

    /// <summary>One 10x10 quad per letter, side by side, as a text's mesh.</summary>
    static VertexHelper Letters(int count)
    {
        var vh = new VertexHelper();
        for (int i = 0; i < count; i++)
            vh.AddUIVertexQuad(new[] { Stage.V(i * 10, 0), Stage.V(i * 10, 10), Stage.V(i * 10 + 10, 10), Stage.V(i * 10 + 10, 0) });
        return vh;
    }

    /// <summary>
    /// GetUIVertexStream writes each quad as the triangles 0-1-2 and 2-3-0, six vertices per
    /// letter, so corner 0 is a letter's left edge and corner 2 its right edge.
    /// </summary>
    static float[] LetterX(VertexHelper vh, int corner) { return Stage.Stream(vh).Where((v, i) => i % 6 == corner).Select(v => v.position.x).ToArray(); }

    [Fact]
    public void TextSpacingSpreadsTheLettersOfEachLineByItsAlignment()
    {
        using (var stage = new Stage())
        {
            var text = Stage.Add<Text>("label");
            text.text = "ab\ncd";
            var spacing = text.gameObject.AddComponent<TextSpacing>();
            spacing._textSpacing = 2;
            var vh = Letters(5);
            spacing.ModifyMesh(vh);
            // With the default upper-left alignment each letter shifts by 2 per position within
            // its line: b moves from 10 to 12 and d from 40 to 42, a and c stay, and the newline's
            // quad goes from 20 to 18.
            Assert.Equal(new[] { 0f, 12f, 18f, 30f, 42f }, LetterX(vh, 0));
            text.alignment = TextAnchor.MiddleCenter;
            vh = Letters(5);
            spacing.ModifyMesh(vh);
            // Centred, each line shifts left by half the spacing it gains: two letters add one gap
            // of 2, so every left edge is 1 lower than before, and the right edges stay 10 further
            // on.
            Assert.Equal(new[] { -1f, 11f, 17f, 29f, 41f }, LetterX(vh, 0));
            Assert.Equal(new[] { 9f, 21f, 27f, 39f, 51f }, LetterX(vh, 2));
            vh = Letters(3);
            spacing.ModifyMesh(vh);
            Assert.Equal(new[] { -1f, 11f, 17f }, LetterX(vh, 0));
            spacing.ModifyMesh(new VertexHelper());
            Object.DestroyImmediate(text);
            spacing.ModifyMesh(Letters(1));
            // Only the call made after the Text is removed logs this message, and only once; the
            // empty mesh before it logs no such line.
            Assert.Single(stage.Log, "Missing Text component");
        }
    }

    [Fact]
    public void GradientColoursVerticesByTheirHeight()
    {
        using (new Stage())
        {
            var gradient = Stage.Add<Gradient>("title");
            var vh = new VertexHelper();
            vh.AddUIVertexTriangleStream(new List<UIVertex> { Stage.V(0, 0), Stage.V(0, 40), Stage.V(10, 40), Stage.V(10, 40), Stage.V(10, 10), Stage.V(0, 0) });
            gradient.ModifyMesh(vh);
            // Red follows height between the lowest y, 0, and the highest, 40: y 10 gives 255 * 10
            // / 40 = 63.75, stored as 64.
            Assert.Equal(new byte[] { 0, 255, 255, 255, 64, 0 }, Stage.Stream(vh).Select(v => v.color.r));
            Assert.All(Stage.Stream(vh), v => Assert.Equal(255, v.color.a));
            gradient.enabled = false;
            var plain = new VertexHelper();
            plain.AddUIVertexTriangleStream(new List<UIVertex> { Stage.V(0, 0), Stage.V(0, 40), Stage.V(10, 40) });
            gradient.ModifyMesh(plain);
            // Stage.V leaves each colour at its zero default, so alpha 0 shows the disabled
            // Gradient wrote nothing.
            Assert.All(Stage.Stream(plain), v => Assert.Equal(0, v.color.a));
        }
    }

    [Fact]
    public void TestWorldToScreenPinsTheLabelOverTheCube()
    {
        using (new Stage())
        {
            var probe = Stage.Add<TestWorldToScreen>("probe");
            probe.cam = Stage.Add<Camera>("camera");
            probe.cube = Stage.Go("cube", null);
            probe.text = Stage.Add<Text>("label");
            probe.canvas = Stage.Add<Canvas>("canvas");
            ((RectTransform)probe.canvas.transform).sizeDelta = new Vector2(1920, 1080);
            probe.cube.transform.position = new Vector3(5f * 16 / 9 / 2, 2.5f, 10);
            Player.Frame();
            // The expected points put y 5 at depth 10 on the canvas edge (540) and x 5 * 16 / 9 on
            // the side edge (960), so the cube at half of each lands at (480, 270), and y -5 lands
            // at -540.
            Stage.Near(new Vector2(480, 270), probe.text.rectTransform.anchoredPosition);
            probe.cube.transform.position = new Vector3(0, -5, 10);
            Player.Frame();
            Stage.Near(new Vector2(0, -540), probe.text.rectTransform.anchoredPosition);
        }
    }

    static Animator Culled(string name, RectMask2D mask, Vector3 position)
    {
        var go = Stage.Go(name, null, typeof(Animator), typeof(CullAnimator));
        go.GetComponent<CullAnimator>().mask = mask;
        go.transform.position = position;
        return go.GetComponent<Animator>();
    }

    [Fact]
    public void CullAnimatorStopsAnimatorsOutsideTheMask()
    {
        using (new Stage())
        {
            var mask = Stage.Add<RectMask2D>("mask");
            var inside = Culled("in", mask, new Vector3(10, 10));
            var outside = Culled("out", mask, new Vector3(80, 0));
            Player.Frame();
            // The expected flags put (10, 10) inside the mask's rect and (80, 0) outside it; after
            // a move to (-40, 40), the outside animator is enabled again.
            Assert.Equal((true, false), (inside.enabled, outside.enabled));
            outside.transform.position = new Vector3(-40, 40);
            Player.Frame();
            Assert.True(outside.enabled);
        }
    }
}
