using System.Linq;
using Alriria;
using Cymemex.Framework;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

public class ExtraTests
{
    static Keyboard Keys => Keyboard.current;

    static void Press(ButtonControl key, int frames = 2) { GameRun.Tap(key, frames); }

    static ExtraThumbnalButton[] Thumbnails<T>() where T : Component
    {
        return Object.FindObjectOfType<ExtraManager>().GetComponentsInChildren<T>(true)[0].GetComponentsInChildren<ExtraThumbnalButton>(true);
    }

    static Image Part(ExtraThumbnalButton b, string name) { return b.transform.Find(name).GetComponent<Image>(); }

    /// <summary>Boots with stills 1 and 3 and ending 2 opened, and steps until the Extra scene takes menu input.</summary>
    static ExtraManager Open()
    {
        ExtraScene.RegisterPrefabs();
        GameRun.Boot();
        ExtraScene.Register();
        Host.RegisterScene(SceneName.Title, () => { });   // where cancel leads; only the change is seen
        var data = GameRun.App.gameData;
        data.OpenEventStill(1);
        data.OpenEventStill(3);
        data.OpenEnding(2);
        Core.I.ChangeScene(SceneName.Extra);
        Assert.True(Host.StepUntil(() => Host.ActiveScene == SceneName.Extra && Core.I.CanChangeScene));
        Host.Step(30);
        return Object.FindObjectOfType<ExtraManager>();
    }

    [Fact]
    public void TheMenuShowsTheOpenedStillsEndingsAndMusicAndCancelReturnsToTitle()
    {
        var extra = Open();
        var gallery = extra.GetComponentInChildren<GalleryPanelController>(true);
        var ending = extra.GetComponentInChildren<EndingPanelController>(true);
        var model = GameRun.App.gameDataModel;

        // The gallery opens first: opened stills show their thumbnails, the locked one is blank.
        Assert.True(gallery.gameObject.activeSelf);
        Assert.False(ending.gameObject.activeSelf);
        var stills = Thumbnails<GalleryPanelController>();
        Assert.Equal(ExtraScene.StillIds, stills.Select(b => b.Id));
        Assert.Equal(new[] { true, false, true }, stills.Select(b => b.IsEnable));
        Assert.Equal(new[] { true, false, true }, stills.Select(b => Part(b, "Image").enabled));
        Assert.Same(model.GetGalleryThumbnail(3), Part(stills[2], "Image").sprite);

        // Down shows the endings: the opened one with its movie mark, the other locked.
        Press(Keys.downArrowKey);
        Assert.False(gallery.gameObject.activeSelf);
        Assert.True(ending.gameObject.activeSelf);
        var endings = Thumbnails<EndingPanelController>();
        Assert.Equal(new[] { false, true }, endings.Select(b => b.IsEnable));
        Assert.Equal(new[] { false, true }, endings.Select(b => Part(b, "MovieIcon").enabled));

        // Submit gives the endings panel the keys; its detail follows the cursor.
        Press(Keys.enterKey, 20);
        var detail = ending.transform.Find("DetailText").GetComponent<SuperTextMesh>();
        var detailImage = ending.transform.Find("DetailImage").GetComponent<Image>();
        Assert.Equal("まだ見ていないエンディング。", detail.text);
        Assert.False(detailImage.enabled);
        Press(Keys.downArrowKey);
        Assert.Equal("扉は二度と開かなかった。", detail.text);
        Assert.True(detailImage.enabled);
        Assert.Same(model.GetEndingSnapShot(2), detailImage.sprite);
        Press(Keys.escapeKey, 20);

        // The music room plays the first track and the left trigger moves on, wrapping round.
        var title = extra.GetComponentInChildren<ExtraBGMController>().GetComponentInChildren<SuperTextMesh>();
        Assert.Equal(new[] { "BGM_001" }, OutGameScenes.Playing("BGM"));
        Assert.Equal("テーマ", title.text);
        Press(Keys.zKey, 40);
        Assert.Equal(new[] { "BGM_002" }, OutGameScenes.Playing("BGM"));
        Assert.Equal("静かな廊下", title.text);
        Press(Keys.zKey, 40);
        Assert.Equal(new[] { "BGM_001" }, OutGameScenes.Playing("BGM"));
        Assert.Empty(Host.Exceptions);

        // Cancel on the menu stops the music and returns to Title.
        Press(Keys.escapeKey);
        Assert.Empty(OutGameScenes.Playing("BGM"));
        Assert.True(Host.StepUntil(() => Host.ActiveScene == SceneName.Title));
    }

    [Fact]
    public void TheGalleryPlaysTheChosenStillWithItsSwitchesAndComesBack()
    {
        var extra = Open();
        var ui = extra.transform.Find("ExtraUI").GetComponent<CanvasGroup>();
        var content = extra.GetComponentInChildren<ScrollRect>(true).content;
        var stills = Thumbnails<GalleryPanelController>();
        Press(Keys.enterKey, 20);
        Assert.False(Part(stills[0], "HalfGray").enabled);

        // A locked still does not open.
        Press(Keys.rightArrowKey);
        Press(Keys.enterKey, 90);
        Assert.Equal(1f, ui.alpha);
        Assert.Null(Object.FindObjectOfType<AnimationOnlyGimmickController>());

        // The last still of the row scrolls the gallery to its end; submit fades the menu out and
        // plays the still's gimmick from its first picture.
        Press(Keys.rightArrowKey, 60);
        Assert.InRange(content.localPosition.x, -600f, -590f);
        Press(Keys.enterKey, 70);
        Assert.Equal(0f, ui.alpha);
        var gimmick = Object.FindObjectOfType<AnimationOnlyGimmickController>();
        var still = gimmick.GetComponentInChildren<Animator>();
        Assert.Equal(1f, still.GetLayerWeight(1));
        Assert.True(still.GetCurrentAnimatorStateInfo(1).IsName("Album00"));

        // The shoulder buttons switch the picture, wrapping round its three.
        foreach (var (key, picture) in new[] { (Keys.eKey, "Album01"), (Keys.eKey, "Album02"), (Keys.eKey, "Album00"), (Keys.qKey, "Album02") })
        {
            Press(key);
            Assert.True(still.GetCurrentAnimatorStateInfo(1).IsName(picture), picture);
        }

        // Cancel ends the still: the menu fades back and the gallery takes the keys again.
        Press(Keys.escapeKey, 90);
        Assert.False(gimmick.gameObject.activeSelf);
        Assert.Equal(1f, ui.alpha);
        Press(Keys.leftArrowKey);
        Assert.False(Part(stills[1], "HalfGray").enabled);
        Assert.True(Part(stills[2], "HalfGray").enabled);

        // Cancel leaves the gallery at its start and gives the menu back the keys.
        Press(Keys.escapeKey, 20);
        Assert.Equal(0f, content.localPosition.x);
        Press(Keys.downArrowKey);
        Assert.True(extra.GetComponentInChildren<EndingPanelController>(true).gameObject.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void FromTitleASeenEndingPlaysBackAndTheEndingsListTakesInputAgain()
    {
        ExtraScene.RegisterPrefabs();
        TitleScene.Open(() => GameRun.App.gameData.OpenEnding(1));
        ExtraScene.Register();
        SceneKit.Press(Keys.enterKey);
        TitleScene.WaitForMenu();
        SceneKit.Press(Keys.downArrowKey);
        SceneKit.Press(Keys.downArrowKey);
        SceneKit.Press(Keys.enterKey);
        SceneKit.Wait(() => Host.ActiveScene == SceneName.Extra && Core.I.CanChangeScene, "Extra did not open");
        Host.Step(30);
        var extra = Object.FindObjectOfType<ExtraManager>();
        var ui = extra.transform.Find("ExtraUI").GetComponent<CanvasGroup>();
        var panel = extra.GetComponentInChildren<EndingPanelController>(true).transform;
        var title = panel.Find("DetailTitle").GetComponent<SuperTextMesh>();
        var text = panel.Find("DetailText").GetComponent<SuperTextMesh>();

        // The seen ending shows its own title and text; submit on the unseen one only sounds.
        Press(Keys.downArrowKey);
        Press(Keys.enterKey, 20);
        Assert.Equal(("夜明け", "夜が明け、二人は家を出た。"), (title.text, text.text));
        Press(Keys.downArrowKey);
        Assert.DoesNotContain("SE_003", OutGameScenes.Playing("SE"));
        Press(Keys.enterKey, 60);
        Assert.Contains("SE_003", OutGameScenes.Playing("SE"));
        Assert.Equal(1f, ui.alpha);

        // Submit on the seen one fades the menu out and plays its scenario to the end.
        Press(Keys.upArrowKey);
        Press(Keys.enterKey, 60);
        Assert.Equal(0f, ui.alpha);
        var box = extra.GetComponentInChildren<ShortMessageBoxController>(true);
        foreach (var line in new[] { "窓の外が白み始めた。", "二人は屋敷を後にした。" })
        {
            Scenario.WaitShown(box, line);
            Scenario.Submit();
        }

        // The menu fades back in with the endings panel's footer and takes input again.
        SceneKit.Wait(() => ui.alpha == 1f && InGamePlay.Footer == AppDefine.FOOTER_TYPE.ENDING_VIEW, "the endings list did not come back");
        Host.Step(15);
        Press(Keys.downArrowKey);
        Assert.Equal("未開放", title.text);
        Press(Keys.escapeKey, 20);
        Press(Keys.escapeKey);
        SceneKit.Wait(() => Host.ActiveScene == SceneName.Title && GameRun.App.IsMoveToTitle, "back did not return to Title");
        Assert.Empty(Host.Exceptions);
    }
}
