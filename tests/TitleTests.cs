/*
 * Drives the Title scene with the keyboard through its top screen, menu and dialogs, using the
 * TitleScene helper to open the scene and read focus and button state. Which entries are enabled
 * depends on save data, so SaveChapter3 sets up a save and an opened ending before the scene
 * starts. Each test checks the scene that the chosen entry leads to.
 */
using Alriria;
using Cymemex;
using Cymemex.Framework;
using Cymemex.Framework.Localize;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Alriria.TitleMenuButton;

public class TitleTests
{
    /// <summary>
    /// Each helper presses one key through SceneKit.Press.
    /// </summary>
    static void Enter() { SceneKit.Press(Keyboard.current.enterKey); }
    static void Down() { SceneKit.Press(Keyboard.current.downArrowKey); }

    /// <summary>Submit on the top screen; steps until the menu takes input.</summary>
    static void OpenMenu(TitleScene t)
    {
        Assert.True(t.Top.activeSelf);
        Enter();
        Assert.False(t.Top.activeSelf);
        TitleScene.WaitForMenu();
    }

    /// <summary>A save in slot 2 with chapter 3, then chapter 1 again, and an ending seen (Extra opens).</summary>
    static void SaveChapter3()
    {
        var model = GameRun.App.gameDataModel;
        model.AssignValue("チャプター", 3);
        model.SaveGameData(2);
        model.AssignValue("チャプター", 1);
        GameRun.App.gameData.OpenEnding(1);
    }

    [Fact]
    public void SubmitOnTheTopOpensTheMenuAndNewGameChangesToInGame()
    {
        // The callback runs before the scene opens; choosing the Usa language makes Title show the
        // Usa logo.
        var t = TitleScene.Open(() => AppMain.currentLanguage = LocalizeModel.Language.Usa);
        Assert.Same(TitleScene.UsaLogo, t.Logo.sprite);
        OpenMenu(t);
        // With no save and no ending, focus starts on New Game, and Continue, Load and Extra are
        // shown disabled while Config is not.
        Assert.Equal(BUTTON_TYPE.NEWGAME, t.Focused.Type);
        Assert.True(t.IsShownDisabled(BUTTON_TYPE.CONTINUE) && t.IsShownDisabled(BUTTON_TYPE.LOAD) && t.IsShownDisabled(BUTTON_TYPE.EXTRA));
        Assert.False(t.IsShownDisabled(BUTTON_TYPE.CONFIG));
        Enter();
        // Submit does not change the scene at once; InGame follows a few steps later, with no data
        // loaded.
        Assert.Equal(SceneName.Title, Host.ActiveScene);
        SceneKit.Wait(() => Host.ActiveScene == SceneName.InGame, "New Game did not change to InGame");
        Assert.False(GameRun.App.IsDataLoad);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void BackFromAnotherSceneTheMenuOpensWithoutTheTop()
    {
        var t = TitleScene.Open();
        OpenMenu(t);
        Enter();
        SceneKit.Wait(() => Host.ActiveScene == SceneName.InGame && Core.I.CanChangeScene, "did not reach InGame");
        // Coming back from InGame opens the menu directly, with the top screen left hidden.
        Core.I.ChangeScene(SceneName.Title);
        SceneKit.Wait(() => Host.ActiveScene == SceneName.Title && t.Focused != null, "Title did not open its menu");
        Assert.False(t.Top.activeSelf);
        TitleScene.WaitForMenu();
        Enter();
        SceneKit.Wait(() => Host.ActiveScene == SceneName.InGame, "the menu did not take input");
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ContinueAsksThenNoReturnsToTheMenuAndYesLoadsTheLastSaveIntoInGame()
    {
        var t = TitleScene.Open(SaveChapter3);
        OpenMenu(t);
        // With a save present, focus starts on Continue.
        Assert.Equal(BUTTON_TYPE.CONTINUE, t.Focused.Type);
        var dialog = t.ContinueDialog.GetComponent<Animator>();
        Enter();
        SceneKit.Wait(() => dialog.GetBool("Open"), "the Continue dialog did not open");
        // The open dialog hides the menu buttons with MomentHide. Ten steps let the dialog take
        // input, right moves to No, and closing the dialog sets MomentShow.
        Assert.True(t.Button(BUTTON_TYPE.NEWGAME).GetComponent<Animator>().GetBool("MomentHide"));
        Host.Step(10);
        SceneKit.Press(Keyboard.current.rightArrowKey);
        Enter();
        Assert.True(dialog.GetBool("Close"));
        TitleScene.WaitForMenu();
        Assert.True(t.Button(BUTTON_TYPE.NEWGAME).GetComponent<Animator>().GetBool("MomentShow"));
        Assert.False(GameRun.App.IsDataLoad);

        // Clearing the Open trigger makes the next wait pass only when the dialog is opened again.
        dialog.ResetTrigger("Open");
        Enter();
        SceneKit.Wait(() => dialog.GetBool("Open"), "the menu did not take input after No");
        Host.Step(10);
        // Submit with no move chooses Yes, which loads slot 2, so the chapter reads 3 and
        // IsDataLoad is set.
        Enter();
        SceneKit.Wait(() => Host.ActiveScene == SceneName.InGame, "Yes did not change to InGame");
        Assert.True(GameRun.App.IsDataLoad);
        Assert.Equal(3, GameRun.App.gameDataModel.GetScriptValue("チャプター"));
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(BUTTON_TYPE.LOAD, 1, SceneName.SaveData)]
    [InlineData(BUTTON_TYPE.CONFIG, 2, SceneName.Config)]
    [InlineData(BUTTON_TYPE.EXTRA, 3, SceneName.Extra)]
    public void EachMenuEntryChangesToItsScene(BUTTON_TYPE type, int downs, string scene)
    {
        var t = TitleScene.Open(SaveChapter3);
        OpenMenu(t);
        // Counting from Continue in menu order, one press reaches Load, two Config and three
        // Extra.
        for (int i = 0; i < downs; i++) Down();
        Assert.Equal(type, t.Focused.Type);
        Enter();
        SceneKit.Wait(() => Host.ActiveScene == scene, "did not change to " + scene);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void QuitPassesOverDisabledEntriesAsksAndOnYesQuits()
    {
        var t = TitleScene.Open();
        OpenMenu(t);
        // Without a save, a single press from New Game passes over the disabled Load and reaches
        // Config; the next passes over Extra to Quit.
        Down();
        Assert.Equal(BUTTON_TYPE.CONFIG, t.Focused.Type);
        Down();
        Assert.Equal(BUTTON_TYPE.QUIT, t.Focused.Type);
        Enter();
        SceneKit.Wait(() => t.QuitDialog.GetComponent<Animator>().GetBool("Open"), "the Quit dialog did not open");
        Host.Step(10);
        Assert.False(Host.IsQuit);
        Enter();
        // Yes quits within 120 steps, and the active scene is still Title.
        Assert.True(Host.StepUntil(() => Host.IsQuit, 120));
        Assert.Equal(SceneName.Title, Host.ActiveScene);
        Assert.Empty(Host.Exceptions);
    }
}
