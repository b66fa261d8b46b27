using System.Collections.Generic;
using System.Linq;
using Alriria;
using Coffee.UIEffects;
using Cymemex.Framework;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

/// <summary>The in-game menu and the save point: saving into a slot through the save panel and loading it back.</summary>
public class PauseSaveTests
{
    static Keyboard Keys => Keyboard.current;
    static void Tap(ButtonControl key) { InGamePlay.Tap(key); }

    [Fact]
    public void PausingOpensTheMenuAndASlotSavedAtTheSavePointLoadsBackThere()
    {
        InGameScene.Start(customize: InGamePlay.MenuIcons);
        InGamePlay.PlayToSearch();
        var app = GameRun.App;
        var model = app.gameDataModel;
        var chara = InGamePlay.Chara;

        // The menu button pauses the character and opens the in-game menu; cancel closes it.
        var menu = InGameScene.Find<InventoryManager>().GetComponent<Canvas>();
        Tap(Keys.tabKey);
        Assert.True(Host.StepUntil(() => menu.enabled, 60));
        Assert.False(chara.CheckOperatable());
        Assert.True(Host.StepUntil(() => InGamePlay.Footer == AppDefine.FOOTER_TYPE.SEARCH_MENU_SELECTION, 60));
        Host.Step(30);
        Tap(Keys.escapeKey);
        Assert.True(Host.StepUntil(() => !menu.enabled && chara.CheckOperatable(), 120));

        // The save point's scenario opens the save panel; slot 3 is empty, so its menu offers SAVE.
        chara.transform.position = new Vector3(2.5f, 0f, 0f);
        InGamePlay.PlaySavePoint();
        Assert.Equal(2, model.PlayingScenarioId);
        Assert.Null(app.gameData.Load(2));
        InGamePlay.ChooseSlot(2, SlotMenuController.MENU_TYPE.SAVE, SlotMenuButton.BUTTON_TYPE.SAVE);
        var slot = app.gameData.Load(2);
        Assert.NotNull(slot);
        Assert.Equal(2, app.gameData.LastSavedIdx);
        Assert.Equal("MAP_001", slot.SearchMapInfo.MapName);
        Assert.Equal(2.5f, slot.SearchMapInfo.playerCharaInfo.PosX, 3);
        Assert.Equal(1, slot.MemoDataList.Single(x => x.key == "MEMO_001").value);
        Assert.Equal(2, slot.GlobalDataList.Single(x => x.key == "チャプター").value);

        // Later changes are not in the slot: loading it (now a used slot: LOAD is its menu's first entry) restarts there.
        model.AssignValue("MEMO_001", 0);
        chara.transform.position = new Vector3(-1f, 0f, 0f);
        var scene = InGameScene.Manager;
        InGamePlay.ChooseSlot(0, SlotMenuController.MENU_TYPE.IN_GAME, SlotMenuButton.BUTTON_TYPE.LOAD);
        Assert.True(Host.StepUntil(() => InGameScene.Manager != scene && InGameScene.Manager != null));
        InGameScene.WaitStarted();
        Assert.Equal(2.5f, InGamePlay.Chara.transform.position.x, 3);
        Assert.Equal(1, model.GetScriptValue("MEMO_001"));
        Assert.Equal(2, app.gameData.LastSavedIdx);
        Assert.False(InGameScene.Adv.IsScenarioPlaying);
        Assert.Empty(Host.Exceptions);
    }
}
