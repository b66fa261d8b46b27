using System.Collections.Generic;
using Alriria;
using Coffee.UIEffects;
using Cymemex.Framework;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

/// <summary>Game over, the return-to-title dialog, the ending commands and the hand-over between the scenario and the search part.</summary>
public class GameOverEndingTests
{
    static Keyboard Keys => Keyboard.current;
    static GameDataModel Model => GameRun.App.gameDataModel;
    static SearchCharaController Chara => InGamePlay.Chara;
    static void Tap(ButtonControl key) { InGamePlay.Tap(key); }

    [Fact]
    public void ReturnToTitleDialogResumesOnNoAndLeavesOnYes()
    {
        InGameScene.Start();
        InGamePlay.PlayToSearch();
        var pause = InGameScene.Find<PauseSystemController>();
        var canvas = pause.GetComponent<Canvas>();

        Tap(Keys.backspaceKey);
        Assert.True(Host.StepUntil(() => pause.GetComponent<CanvasGroup>().alpha == 1f));
        Assert.True(canvas.enabled);
        Assert.False(Chara.CheckOperatable());
        Assert.Equal(AppDefine.FOOTER_TYPE.YES_NO_DIALOG, InGamePlay.Footer);
        Host.Step(30);
        Tap(Keys.rightArrowKey);
        Tap(Keys.enterKey);
        Assert.True(Host.StepUntil(() => !canvas.enabled));
        Assert.True(Chara.CheckOperatable());
        Assert.Equal(AppDefine.FOOTER_TYPE.SEARCH_MAIN_SINGLE, InGamePlay.Footer);
        Assert.Equal(SceneName.InGame, Host.ActiveScene);

        Tap(Keys.backspaceKey);
        Host.Step(60);
        Tap(Keys.enterKey);
        Assert.True(Host.StepUntil(() => Host.ActiveScene == SceneName.Title));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheScenarioTakesOverFromTheSearchPartAndHandsItBackAsItsCommandsSay()
    {
        InGameScene.Register();
        // The map's auto point SP_START stands 3 to the right of where a new game starts (put back once the map is built).
        var point = Resources.Load<GameObject>("Map_001").transform.Find(InGameScene.StartPoint);
        point.localPosition = new Vector3(3f, 0f, 0f);
        GameRun.Boot();
        InGameScene.Enter();
        point.localPosition = Vector3.zero;
        var adv = InGameScene.Adv;

        // On entering the map, its auto point hands over to the scenario: the character is held.
        Assert.True(adv.IsScenarioPlaying);
        Assert.False(adv.IsComplete());
        Assert.False(Chara.CheckOperatable());
        Assert.Equal(AppDefine.FOOTER_TYPE.NONE, InGamePlay.Footer);
        Assert.Equal(0f, Chara.transform.position.x, 3);
        Assert.Equal(2, Model.GetScriptValue("チャプター"));

        // Up to its last line the search part stays held; MOVE_PLACE then moves the character to SP_START.
        for (int i = 0; i < 10 && Model.ScenarioIdx < 23; i++)
        {
            Assert.False(Chara.CheckOperatable());
            Host.Step(30);
            Tap(Keys.enterKey);
        }
        Assert.True(Host.StepUntil(() => Mathf.Abs(Chara.transform.position.x - 3f) < 0.001f, 300));
        Assert.True(adv.IsScenarioPlaying);
        Assert.Equal(25, Model.ScenarioIdx);

        // The scenario ends there and hands the search part back: the character moves again, the point does not replay.
        Assert.True(Host.StepUntil(() => adv.IsComplete() && Chara.CheckOperatable(), 300));
        Assert.Equal(AppDefine.FOOTER_TYPE.SEARCH_MAIN_SINGLE, InGamePlay.Footer);
        Host.Step(60);
        Assert.False(adv.IsScenarioPlaying);
        Assert.Equal(3f, Chara.transform.position.x, 3);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void GameOverPlaysItsEffectThenRestartsInGameFromTheLastSave()
    {
        InGameScene.Start();
        InGamePlay.PlayToSearch();
        // The last save: slot 4, at x 1.5 with MEMO_001 = 1; then the game goes on.
        Chara.transform.position = new Vector3(1.5f, 0f, 0f);
        InGameScene.Search.CollectDataForSave();
        Model.SaveGameData(4);
        Model.AssignValue("MEMO_001", 0);
        Chara.transform.position = new Vector3(-3f, 0f, 0f);

        // The save point's scenario: leave its panel, read on, and its GAMEOVER command ends the game.
        var over = InGameScene.Find<GameOverController>();
        var animator = over.GetComponentInChildren<Animator>();
        animator.SetStateLength("In", 1f);
        InGamePlay.PlaySavePoint();
        Tap(Keys.escapeKey);
        Assert.True(Host.StepUntil(() => InGameScene.ShortBox.GetComponentInChildren<WaitIconController>(true).IsEnabled
            && !InGameScene.Find<SaveDataPanelController>().GetComponentInChildren<Canvas>(true).enabled, 300));
        var scene = InGameScene.Manager;
        Tap(Keys.enterKey);
        Assert.True(Host.StepUntil(() => over.GetComponent<Canvas>().enabled, 60));
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("In"));
        Assert.Equal(1f, over.GetComponent<CanvasGroup>().alpha);

        // The effect (1 s) and a 5 s pause play out before the restart.
        Host.Step(5 * 60);
        Assert.Same(scene, InGameScene.Manager);
        Assert.True(Host.StepUntil(() => InGameScene.Manager != scene && InGameScene.Manager != null, 120));
        InGameScene.WaitStarted();
        Assert.Equal(1.5f, Chara.transform.position.x, 3);
        Assert.Equal(1, Model.GetScriptValue("MEMO_001"));
        Assert.False(InGameScene.Adv.IsScenarioPlaying);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SubmitSkipsTheGameOverEffectAndWithoutASaveTheGameStartsOver()
    {
        InGameScene.Start();
        InGamePlay.PlayToSearch();
        Assert.Equal(1, Model.GetScriptValue("MEMO_001"));
        var over = InGameScene.Find<GameOverController>();
        var animator = over.GetComponentInChildren<Animator>();
        animator.SetStateLength("In", 3f);
        var scene = InGameScene.Manager;
        scene.StartGameOver(GameDefine.GAMEOVER_EFFECT.BLACK, null);
        Host.Step(5);
        Tap(Keys.enterKey);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Loop"));
        Assert.True(Host.StepUntil(() => InGameScene.Manager != scene && InGameScene.Manager != null, 120));
        InGameScene.WaitStarted();
        // No slot was saved in this game: it restarts from the new-game start and its first scenario.
        Assert.Equal(-1, GameRun.App.gameData.LastSavedIdx);
        Assert.Equal(2, Model.GetScriptValue("チャプター"));
        Assert.Equal(0, Model.GetScriptValue("MEMO_001"));
        Assert.True(InGameScene.Adv.IsScenarioPlaying);
    }

    [Fact]
    public void EndingCommandsRecordTheEndingAndStillsAndGoToStaffRoll()
    {
        var folder = GameRun.NewSaveFolder();
        InGameScene.Start(folder);
        var app = GameRun.App;
        Assert.False(app.gameData.IsOpenedEventStill(1));
        InGamePlay.PlayToSearch();
        Assert.True(app.gameData.IsOpenedEventStill(1));
        Assert.False(app.gameData.IsOpenedEnding(1));
        Assert.Equal(GameDefine.END_TYPE.BAD, app.gameEndType);

        // A save at chapter 3 replays the scenario's ending block when it is loaded.
        Model.AssignValue("チャプター", 3);
        Model.SaveGameData(2);
        InGameScene.Manager.LoadSelected(2);
        InGameScene.WaitStarted();
        for (int i = 0; i < 10 && Host.ActiveScene != SceneName.StaffRoll; i++) { Host.Step(20); Tap(Keys.enterKey); }
        Assert.True(Host.StepUntil(() => Host.ActiveScene == SceneName.StaffRoll));
        Assert.Equal(GameDefine.END_TYPE.GOOD, app.gameEndType);
        Assert.True(app.gameData.IsOpenedEnding(1));

        GameRun.Boot(folder);
        Assert.True(GameRun.App.gameData.IsOpenedEnding(1));
        Assert.True(GameRun.App.gameData.IsOpenedEventStill(1));
    }
}

/// <summary>Playing steps shared by the pause, save, game-over and ending tests.</summary>
public static class InGamePlay
{
    public static SearchCharaController Chara => InGameScene.Search.GetComponentInChildren<SearchCharaController>();

    /// <summary>Presses and releases a key, a frame each.</summary>
    public static void Tap(ButtonControl key) { GameRun.Tap(key); }

    /// <summary>Submits each line until the scenario part is done and the search character can move.</summary>
    public static void PlayToSearch()
    {
        for (int i = 0; i < 20 && !(InGameScene.Adv.IsComplete() && Chara.CheckOperatable()); i++) { Host.Step(20); Tap(Keyboard.current.enterKey); }
        Assert.True(InGameScene.Adv.IsComplete() && Chara.CheckOperatable(), "the scenario did not hand over to the search part");
    }

    public static AppDefine.FOOTER_TYPE Footer => Core.I.GetComponentInChildren<Footer>().CurrentType;

    /// <summary>Plays the save point (Scenario_002, as a search point would) up to its open save panel.</summary>
    public static void PlaySavePoint()
    {
        InGameScene.Adv.PlayScenario("Scenario_002", false, null);
        Assert.True(Host.StepUntil(() => InGameScene.Adv.IsScenarioPlaying && InGameScene.ShortBox.GetComponentInChildren<WaitIconController>(true).IsEnabled, 300));
        Tap(Keyboard.current.enterKey);
        Assert.True(Host.StepUntil(() => Footer == AppDefine.FOOTER_TYPE.SAVESLOT_SELECT, 60));
        Host.Step(90);
    }

    /// <summary>In the open save panel: moves down to a slot, opens its menu, picks the button and answers yes.</summary>
    public static void ChooseSlot(int downs, SlotMenuController.MENU_TYPE menu, SlotMenuButton.BUTTON_TYPE button)
    {
        for (int i = 0; i < downs; i++) Tap(Keyboard.current.downArrowKey);
        Tap(Keyboard.current.enterKey);
        Host.Step(10);
        for (int i = 0; i < System.Array.IndexOf(InGameScene.MenuButtons[menu], button); i++) Tap(Keyboard.current.downArrowKey);
        Tap(Keyboard.current.enterKey);
        Assert.True(Host.StepUntil(() => Footer == AppDefine.FOOTER_TYPE.YES_NO_DIALOG, 60));
        Host.Step(60);
        Tap(Keyboard.current.enterKey);
        Host.Step(60);
    }

    /// <summary>Gives the in-game menu its three icons (item, memo, map), as the scene has them.</summary>
    public static void MenuIcons(GameObject root)
    {
        var menu = root.GetComponentInChildren<InventoryMenuController>(true);
        var icons = new List<InventoryMenuIconController>();
        foreach (var type in new[] { GameDefine.INVENTORY_BOX_TYPE.ITEM, GameDefine.INVENTORY_BOX_TYPE.MEMO, GameDefine.INVENTORY_BOX_TYPE.MAP })
        {
            var icon = InGameScene.Add<InventoryMenuIconController>(menu.transform, "Icon_" + type, typeof(UIEffect));
            Host.Set(icon, "type", type);
            Host.Set(icon, "iconLabelTransform", InGameScene.Node(icon.transform, "Label").transform);
            icons.Add(icon);
        }
        Host.Set(menu, "iconList", icons);
    }
}
