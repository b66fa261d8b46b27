/*
 * Drives the in-game scene from two starting points and checks the map, player position, script
 * values and scenario that follow: a new game from the title, and continuing or loading a saved
 * slot. Both tests share GameRun.App and its gameDataModel. The model's map info is read or saved
 * only after CollectDataForSave has copied the scene's state into it.
 */
using Alriria;
using Cymemex.Framework;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class InGameTests
{
    /// <summary>
    /// This is a property, so each read searches the current InGame objects; after a reload it
    /// finds the new character, not the one from the torn-down scene.
    /// </summary>
    static SearchCharaController Player => InGameScene.Search.GetComponentInChildren<SearchCharaController>();

    [Fact]
    public void NewGameFromTitleStartsTheFirstScenarioFromTheNewGameParameters()
    {
        InGameScene.Register();
        // MEMO_001 is set to 7 before the title opens, and the check for 0 afterwards shows that
        // starting a new game drops values set beforehand.
        TitleScene.Open(() => GameRun.App.gameDataModel.AssignValue("MEMO_001", 7));
        SceneKit.Press(Keyboard.current.enterKey);
        TitleScene.WaitForMenu();
        SceneKit.Press(Keyboard.current.enterKey);
        InGameScene.WaitStarted();

        var model = GameRun.App.gameDataModel;
        Assert.False(GameRun.App.IsDataLoad);
        Assert.Equal(0, model.GetScriptValue("MEMO_001"));
        InGameScene.Search.CollectDataForSave();
        Assert.Equal("MAP_001", model.GetCurrentSearchMapInfo().MapName);
        Assert.Equal(GameDefine.ACTOR.IKOMA, model.GetCurrentSearchMapInfo().OperatingTarget);
        Scenario.WaitShown(InGameScene.TalkBox, Scenario.Line0);
        Assert.Equal(1, model.PlayingScenarioId);
        Assert.Equal(7, Scenario.Position);
        Assert.Equal(2, model.GetScriptValue("チャプター"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ContinueAndLoadStartFromTheSavedMapPositionAndVariables()
    {
        Scenario.NewGame();
        for (int i = 0; i < 3; i++) { Scenario.Submit(); Host.Step(90); }
        // Waits up to 300 frames for the first scenario to end, so both saves are taken while
        // searching.
        Assert.True(Host.StepUntil(() => !InGameScene.Adv.IsScenarioPlaying, 300));
        var app = GameRun.App;
        var model = app.gameDataModel;
        // Slot 1: after the first scenario, at x 4. Slot 2 (the last save): chapter 3, at x -2.
        Player.transform.position = new Vector3(4f, 0f, 0f);
        InGameScene.Search.CollectDataForSave();
        model.SaveGameData(1);
        model.AssignValue("チャプター", 3);
        Player.transform.position = new Vector3(-2f, 0f, 0f);
        InGameScene.Search.CollectDataForSave();
        model.SaveGameData(2);

        // Continue, as the title does: the last save, then InGame, whose map starts the ending.
        var scene = InGameScene.Manager;
        app.LoadLastSavedGameData();
        Assert.True(Core.I.ChangeScene("InGame"));
        // Both conditions are needed, since the old manager going away would pass on its own while
        // the new one is still null.
        Assert.True(Host.StepUntil(() => InGameScene.Manager != scene && InGameScene.Manager != null));
        InGameScene.WaitStarted();
        Assert.False(app.IsDataLoad);
        Assert.Equal(-2f, Player.transform.position.x, 3);
        Scenario.WaitShown(InGameScene.ShortBox, "――そして夜が明けた。");
        Assert.Equal(27, Scenario.Position);
        // Slot 2 held chapter 3; it reads 4 by the time the ending's line shows.
        Assert.Equal(4, model.GetScriptValue("チャプター"));

        // Load slot 1 from in-game: InGame restarts there, with no scenario to play.
        scene = InGameScene.Manager;
        scene.LoadSelected(1);
        Assert.True(Host.StepUntil(() => InGameScene.Manager != scene && InGameScene.Manager != null));
        InGameScene.WaitStarted();
        // Gives a scenario 30 frames to start before the check that none is playing.
        Host.Step(30);
        Assert.Equal(4f, Player.transform.position.x, 3);
        // Slot 1's values come back whole: the chapter that the ending raised to 4 returns to 2.
        Assert.Equal(2, model.GetScriptValue("チャプター"));
        Assert.Equal(1, model.GetScriptValue("MEMO_001"));
        Assert.False(InGameScene.Adv.IsScenarioPlaying);
        Assert.Empty(Host.Exceptions);
    }
}
