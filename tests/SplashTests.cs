/*
 * Builds the Splash scene by hand for Host, sets SplashManager's private fields to the new
 * objects, and checks the logo and notice timing and the submit skips. Build is registered with
 * Host, so it runs when the game changes to Splash. Open then steps until the first logo has begun
 * to fade in. Each Wait returns how long its condition took, so the ranges pin the duration of
 * each phase.
 */
using System.Collections.Generic;
using Alriria;
using Cymemex.Framework;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

/// <summary>The Splash scene as the editor sets it up: two logos, the logo image and the notice.</summary>
public class SplashScene
{
    /// <summary>
    /// Build fills these in; they stay null until the registered scene is built.
    /// </summary>
    public Image LogoImage;
    public CanvasGroup Logo, Caution;
    public GameObject PcText, SwitchText;
    /// <summary>
    /// Tests compare LogoImage.sprite to these by reference, and Build gives each one a voice entry
    /// named "VOICE_" plus its name.
    /// </summary>
    public readonly Sprite[] Sprites = { new Sprite { name = "LogoA" }, new Sprite { name = "LogoB" } };

    /// <summary>Boots, registers Splash and steps until its first logo starts to fade in.</summary>
    public static SplashScene Open()
    {
        var scene = new SplashScene();
        GameRun.Boot();
        Host.RegisterScene(SceneName.Splash, scene.Build);
        // The check needs a sprite in the image and a logo alpha above zero, so Open returns only
        // once the first logo's fade-in is under way.
        Assert.True(Host.StepUntil(() => scene.LogoImage != null && scene.LogoImage.sprite != null && scene.Logo.alpha > 0f), "the first logo did not fade in");
        return scene;
    }

    void Build()
    {
        var root = new GameObject("SplashManager");
        // Unity defers Awake on components of an inactive object, so SplashManager starts only
        // after every field below is set, when the root is activated at the end.
        root.SetActive(false);
        var manager = root.AddComponent<SplashManager>();
        var logoObj = SceneKit.Child(root, "Logo");
        LogoImage = logoObj.AddComponent<Image>();
        Logo = logoObj.AddComponent<CanvasGroup>();
        Caution = SceneKit.Child(root, "Caution").AddComponent<CanvasGroup>();
        PcText = SceneKit.Child(root, "PcText");
        // PcText starts hidden and SwitchText shown, the opposite of what the test expects
        // afterwards, so the test sees the manager set both.
        PcText.SetActive(false);
        SwitchText = SceneKit.Child(root, "SwitchText");
        Host.Set(manager, "logoImg", LogoImage);
        Host.Set(manager, "logo", Logo);
        Host.Set(manager, "caution", Caution);
        Host.Set(manager, "pcCautionText", new List<GameObject> { PcText });
        Host.Set(manager, "switchCautionText", new List<GameObject> { SwitchText });
        // Each sprite becomes one splashLogoList entry holding the sprite and its voice list; the
        // list order is the order the logos play in.
        foreach (var sprite in Sprites) SceneKit.AddItem(manager, "splashLogoList", "sprite", sprite, "voiceList", new[] { "VOICE_" + sprite.name });
        root.SetActive(true);
    }
}

public class SplashTests
{
    [Fact]
    public void EachLogoFadesInHoldsAndFadesOutThenTheNoticeLeadsToTitle()
    {
        var s = SplashScene.Open();
        Assert.True(s.PcText.activeSelf);
        Assert.False(s.SwitchText.activeSelf);
        foreach (var sprite in s.Sprites)
        {
            Assert.Same(sprite, s.LogoImage.sprite);
            // The logo takes about 1.5 s to reach full alpha, holds for about 2.5 s, then takes
            // about 1.5 s to fade to zero.
            Assert.InRange(SceneKit.Wait(() => s.Logo.alpha == 1f, "logo did not reach full alpha"), 1.3f, 1.6f);
            Assert.InRange(SceneKit.Wait(() => s.Logo.alpha < 1f, "logo did not fade out"), 2.4f, 2.6f);
            Assert.InRange(SceneKit.Wait(() => s.Logo.alpha == 0f, "logo did not fade out"), 1.3f, 1.6f);
            // These two steps let the manager put the next sprite in place before the next pass
            // checks it.
            Host.Step(2);
        }
        Assert.True(s.Caution.alpha > 0f);
        // Once the last logo is done, the image keeps that sprite while the notice fades in.
        Assert.Same(s.Sprites[1], s.LogoImage.sprite);
        Assert.InRange(SceneKit.Wait(() => s.Caution.alpha == 1f, "notice did not show"), 1.3f, 1.6f);
        Assert.Equal(SceneName.Splash, Host.ActiveScene);
        SceneKit.Wait(() => Host.ActiveScene == SceneName.Title, "did not change to Title");
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SubmitSkipsToTheNextLogoAndFromTheLastToTheNotice()
    {
        var s = SplashScene.Open();
        SceneKit.Wait(() => s.Logo.alpha == 1f, "first logo did not show");
        // Submit during the first logo switches to the second at near-zero alpha without the
        // notice; a second submit skips straight to the notice, and Title follows 5 to 6.5 s
        // later.
        SceneKit.Press(Keyboard.current.enterKey);
        Assert.Same(s.Sprites[1], s.LogoImage.sprite);
        Assert.True(s.Logo.alpha < 0.1f);
        Assert.Equal(0f, s.Caution.alpha);
        SceneKit.Press(Keyboard.current.enterKey);
        Assert.Equal(0f, s.Logo.alpha);
        Assert.True(s.Caution.alpha > 0f);
        Assert.InRange(SceneKit.Wait(() => Host.ActiveScene == SceneName.Title, "did not change to Title"), 5f, 6.5f);
        Assert.Empty(Host.Exceptions);
    }
}
