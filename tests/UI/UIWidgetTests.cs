/*
 * Checks single widgets one at a time: delayed and polygon-shaped buttons, sprite holders,
 * keyboard shortcuts and progress displays, plus the FPS label, the screenshot image and the JSON
 * header helper. Most tests build GameObjects in a Stage and step frames with Player. They also
 * drive static inputs such as Input, Application.platform, Screen.width and AppConst flags. The
 * platform is restored in a finally block.
 */
using System.Collections.Generic;
using LuaFramework;
using LuaGameBase;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Buttons, sprite holders, keys, progress bars and the FPS label.</summary>
public class UIWidgetTests
{
    [Fact]
    public void LazyButtonTakesClicksOnlyAfterItsDelayEachTimeItIsShown()
    {
        using (new Stage())
        {
            var go = Stage.Go("ok", null);
            // The object is built inactive and then shown, so the delay is counted from
            // SetActive(true).
            go.SetActive(false);
            var image = go.AddComponent<Image>();
            go.AddComponent<Button>().targetGraphic = image;
            go.AddComponent<LazyButton>().delay = 0.5f;
            go.SetActive(true);
            // 14 frames fall short of the 0.5 second delay and 16 reach it. Hiding and showing
            // again turns raycasts off at once and restarts the same wait.
            Player.RunFrames(14);
            Assert.False(image.raycastTarget);
            Player.RunFrames(2);
            Assert.True(image.raycastTarget);
            go.SetActive(false);
            go.SetActive(true);
            Assert.False(image.raycastTarget);
            Player.RunFrames(16);
            Assert.True(image.raycastTarget);
        }
    }

    [Fact]
    public void MeshButtonTakesTapsInsideItsPolygonOnly()
    {
        using (new Stage())
        {
            var button = Stage.Go("gem", null, typeof(Image), typeof(MeshButton)).GetComponent<MeshButton>();
            button.transform.position = new Vector3(500, 300);
            button.transform.localScale = new Vector3(2, 2, 1);
            // Without a sprite or mask, every point is accepted.
            Assert.True(button.IsRaycastLocationValid(new Vector2(0, 0), null));
            button.image.sprite = Stage.MakeSprite("gem", 100);
            button.mask = Stage.Add<MeshMask>("outline", button.transform);
            button.mask.transform.localPosition = new Vector3(10, 0);
            button.mask.vertices = new List<Vector2> { new Vector2(0, 50), new Vector2(50, 0), new Vector2(0, -50), new Vector2(-50, 0) };
            // With scale 2, the mask's local x of 10 puts its centre at 520,300, and its diamond
            // of reach 50 grows to 100. 560,340 lies 40+40=80 away and 430,300 lies 90 away, so
            // both are inside. 580,360 at 60+60=120 and 410,300 at 110 fall outside.
            Assert.True(button.IsRaycastLocationValid(new Vector2(560, 340), null));
            Assert.True(button.IsRaycastLocationValid(new Vector2(430, 300), null));
            Assert.False(button.IsRaycastLocationValid(new Vector2(580, 360), null));
            Assert.False(button.IsRaycastLocationValid(new Vector2(410, 300), null));
        }
    }

    [Fact]
    public void SpriteHoldersShowTheNamedSprite()
    {
        using (new Stage())
        {
            Sprite a = Stage.MakeSprite("a", 20), b = Stage.MakeSprite("b", 30), none = Stage.MakeSprite("default", 10);
            var icon = Stage.Go("icon", null, typeof(Image), typeof(ImageSpritesContainer)).GetComponent<ImageSpritesContainer>();
            icon.sprites = new[] { a, b };
            icon.defSprite = none;
            // autoNativeSize makes the image take the shown sprite's size, 30 by 30 for b.
            icon.autoNativeSize = true;
            icon.ShowSprite("b");
            var image = icon.GetComponent<Image>();
            Assert.Equal((b, new Vector2(30, 30)), (image.sprite, image.rectTransform.sizeDelta));
            // An unknown name puts defSprite in the image, while SpriteContainer.Get returns null
            // for it.
            icon.ShowSprite("missing");
            Assert.Equal((none, a), (image.sprite, icon.GetAsIndex(0)));
            var holder = Stage.Add<SpriteContainer>("holder");
            holder.sprites = new[] { a, b };
            Assert.Equal((b, null, a), (holder.Get("b"), holder.Get("missing"), holder.GetAsIndex(0)));

            var toggle = Stage.Go("sound", null, typeof(Image), typeof(SpriteToggle)).GetComponent<SpriteToggle>();
            Stage.Set(toggle, "toggleOn", a);
            Stage.Set(toggle, "toggleOff", b);
            // The On setter swaps the Image sprite between toggleOn and toggleOff.
            toggle.On = true;
            Assert.Same(a, toggle.GetComponent<Image>().sprite);
            toggle.On = false;
            Assert.Equal((false, b), (toggle.On, toggle.GetComponent<Image>().sprite));
        }
    }

    /// <summary>
    /// Adds a Button that writes its own name into pressed when clicked.
    /// </summary>
    static Button Pressing(string name, List<string> pressed)
    {
        var button = Stage.Add<Button>(name);
        button.onClick.AddListener(() => pressed.Add(name));
        return button;
    }

    [Fact]
    public void WindowsKeysPressTheSpinAndBetButtonsOneAFrame()
    {
        using (new Stage())
        {
            var pressed = new List<string>();
            var keys = Stage.Add<WindowsInputController>("keys");
            keys.btnSpin = Pressing("spin", pressed);
            keys.btnDecrease = Pressing("decrease", pressed);
            keys.btnIncrease = Pressing("increase", pressed);
            try
            {
                // The controller acts only on the Windows player, so the platform is switched here
                // and put back in finally.
                Application.platform = RuntimePlatform.WindowsPlayer;
                Player.Frame();
                // Space and RightArrow land in the same frame and the second RightArrow in the
                // next frame. Pressed still holds increase only once, so at most one button is
                // pressed per frame.
                Input.PressKey(KeyCode.Space);
                Input.PressKey(KeyCode.RightArrow);
                Player.Frame();
                Input.PressKey(KeyCode.RightArrow);
                Player.Frame();
                Input.PressKey(KeyCode.LeftArrow);
                Player.RunFrames(2);
                Assert.Equal(new[] { "spin", "increase", "decrease" }, pressed);
            }
            finally { Application.platform = RuntimePlatform.LinuxPlayer; }
            var elsewhere = Stage.Add<WindowsInputController>("linux");
            Player.Frame();
            // A controller created on the restored Linux platform stays off.
            Assert.False(elsewhere.isOn);
        }
    }

    [Fact]
    public void ProgressBarShowsPercentCountsAndText()
    {
        using (var stage = new Stage())
        {
            var bar = Stage.Add<CommonProgressBar>("bar");
            var fill = Stage.Add<Image>("fill", bar.transform);
            var label = Stage.Add<Text>("label", bar.transform);
            Stage.Set(bar, "imgFill", fill);
            Stage.Set(bar, "textProgress", label);
            bar.ShowProgressWithPercent(0.456f);
            // 0.456 is shown as 45.6 rounded to 46%.
            Assert.Equal((0.456f, "46%"), (fill.fillAmount, label.text));
            bar.ShowProgressWithNum(3, 4);
            Assert.Equal((0.75f, "3/4"), (fill.fillAmount, label.text));
            // The fill is clamped at 1 while the text still shows 5/4.
            bar.ShowProgressWithNum(5, 4);
            Assert.Equal((1f, "5/4"), (fill.fillAmount, label.text));
            bar.ShowProgressWithText(0.2f, "解压中");
            // A zero max logs the message and leaves the fill and text from the previous call.
            bar.ShowProgressWithNum(1, 0);
            Assert.Equal((0.2f, "解压中"), (fill.fillAmount, label.text));
            Assert.Contains("max cannot equal zero", stage.Log);
        }
    }

    static LoadingPanelAnim Panel()
    {
        var panel = Stage.Add<LoadingPanelAnim>("loading");
        panel.m_LoadingSlider = Stage.Add<Slider>("bar", panel.transform);
        panel.m_LoadingPercentText = Stage.Add<Text>("percent", panel.transform);
        return panel;
    }

    [Fact]
    public void LoadingPanelAnimRunsTheBarExceptOnTheFirstStart()
    {
        using (new Stage())
        {
            // With IsInit set, the first panel clears the flag and leaves its bar and text
            // untouched. Only later panels animate.
            AppConst.IsInit = true;
            var first = Panel();
            Player.RunFrames(40);
            Assert.Equal((false, "", 0f), (AppConst.IsInit, first.m_LoadingPercentText.text, first.m_LoadingSlider.value));
            var panel = Panel();
            Player.RunFrames(15);
            float value = panel.m_LoadingSlider.value;
            // After 15 frames the bar is partway along, and the text is the value times 100
            // rounded up. By 35 frames it reaches 1 and 100%.
            Assert.InRange(value, 0.3f, 0.99f);
            Assert.Equal(Mathf.Ceil(value * 100) + "%", panel.m_LoadingPercentText.text);
            Player.RunFrames(20);
            Assert.Equal(("100%", 1f), (panel.m_LoadingPercentText.text, panel.m_LoadingSlider.value));
        }
    }

    [Fact]
    public void FpsShowerShowsTheFrameRateOnlyWhileFpsIsOn()
    {
        using (new Stage())
        {
            AppConst.ShowFps = true;
            var fps = Stage.Go("fps", null, typeof(Text), typeof(FPSShower)).GetComponent<Text>();
            // Creating FPSShower sets the target frame rate to 100.
            Assert.Equal(100, Application.targetFrameRate);
            Player.RunFrames(12);
            Assert.StartsWith("FPS:", fps.text);
            // The label is "FPS:" followed by a whole number, which after 12 frames lies between
            // 30 and 34.
            Assert.InRange(int.Parse(fps.text.Substring(4)), 30, 34);
            // Turning ShowFps off hides the label by setting alpha to 0 rather than clearing it.
            // Turning it back on restores alpha 1.
            AppConst.ShowFps = false;
            Player.Frame();
            Assert.Equal(0f, fps.color.a);
            AppConst.ShowFps = true;
            Player.Frame();
            Assert.Equal(1f, fps.color.a);
        }
    }

    [Fact]
    public void CutTestShowsAScreenShotWhenSpaceIsPressed()
    {
        using (new Stage())
        {
            var image = Stage.Go("shot", null, typeof(Image), typeof(cutTest)).GetComponent<Image>();
            Player.RunFrames(2);
            // No screenshot is taken until Space is pressed.
            Assert.Null(image.sprite);
            Screen.width = 1280;
            Input.PressKey(KeyCode.Space);
            Player.Frame();
            // The texture width and sprite width follow Screen.width.
            Assert.Equal((1280, 1080, 1280f), (image.sprite.texture.width, image.sprite.texture.height, image.sprite.rect.width));
        }
    }

    [Fact]
    public void GameCollectionGivesAFreshJsonHeaderEachCall()
    {
        // The Token added to the first result does not appear in the second call, which holds only
        // its single content-type entry.
        GameCollection.GetJsonHeader().Add("Token", "x");
        var headers = GameCollection.GetJsonHeader();
        Assert.Equal("application/json", Assert.Single(headers).Value);
    }
}
