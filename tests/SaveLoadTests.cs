/*
 * Tests save slots end to end. Saves are written through gameDataModel.SaveGameData, then the
 * SaveData scene is driven with key presses. Results are checked against App.gameData, including
 * after a fresh Boot from the same folder. The last test checks ControllerIcon on its own.
 */
using System.Linq;
using Cymemex;
using Cymemex.Framework;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class SaveLoadTests
{
    static AppMain App => GameRun.App;

    /// <summary>Boots and saves the chapter given for each slot through the game's own save.</summary>
    static string BootWithSaves(params (int slot, int chapter)[] saves)
    {
        // A new folder keeps other tests' saves out of the slots, and it is returned so a test can
        // boot from it again.
        var folder = GameRun.NewSaveFolder();
        GameRun.Boot(folder);
        // Saves run in order, so a later entry for the same slot replaces the earlier one.
        foreach (var (slot, chapter) in saves)
        {
            App.gameDataModel.AssignValue("チャプター", chapter);
            App.gameDataModel.SaveGameData(slot);
        }
        // The chapter is reset to 1 after saving, so a later 3 or 4 can only come from a load.
        App.gameDataModel.AssignValue("チャプター", 1);
        return folder;
    }

    static void Repeat(int n, ButtonControl key) { for (int i = 0; i < n; i++) SaveDataScene.Press(key); }

    [Fact]
    public void SlotsListTheSavesDeleteOnYesAndLoadIntoInGame()
    {
        var folder = BootWithSaves((1, 3), (4, 5));
        var kb = Keyboard.current;
        SaveDataScene.Open();
        // Every slot button is matched against storage; here only slots 1 and 4 hold saves.
        Assert.Equal(Enumerable.Range(0, 10).Select(i => App.gameData.Load(i) == null), SaveDataScene.Slots.Select(s => s.IsEmpty));
        Assert.False(SaveDataScene.Slots[1].IsEmpty);

        // 5番目のスロット → 削除 → はい
        Repeat(4, kb.downArrowKey);
        // On slot 4: Enter opens its menu, Down moves from Load to Delete, and Enter opens the
        // dialog. The save stays until the final Enter confirms.
        SaveDataScene.Press(kb.enterKey);
        SaveDataScene.Press(kb.downArrowKey);
        SaveDataScene.Press(kb.enterKey);
        Assert.NotNull(App.gameData.Load(4));
        SaveDataScene.Press(kb.enterKey);
        Assert.Null(App.gameData.Load(4));
        Assert.True(SaveDataScene.Slots[4].IsEmpty);

        // 2番目のスロット → ロード → はい
        Repeat(3, kb.upArrowKey);
        // Three Up presses go from slot 4 back to slot 1. Enter picks Load, and Enter again
        // confirms; the last press has no settle, so the scene change is caught as it starts.
        SaveDataScene.Press(kb.enterKey);
        SaveDataScene.Press(kb.enterKey);
        SaveDataScene.Press(kb.enterKey, 0);
        Assert.True(Host.StepUntil(() => !Core.I.CanChangeScene));
        Assert.True(App.IsDataLoad);
        Assert.Equal(3, App.gameDataModel.GetScriptValue("チャプター"));
        // The index is 1, the slot just loaded, not 4, the slot saved last in BootWithSaves.
        Assert.Equal(1, App.gameData.LastSavedIdx);
        Assert.Empty(Host.Exceptions);
        Assert.True(Host.StepUntil(() => Host.ActiveScene == SceneName.InGame));

        // Booting again from the same folder shows that the deletion and the last index were kept
        // in storage.
        GameRun.Boot(folder);
        Assert.Equal(1, App.gameData.LastSavedIdx);
        Assert.Null(App.gameData.Load(4));
        Assert.NotNull(App.gameData.Load(1));
    }

    [Fact]
    public void EmptySlotShowsDashesDeleteNoKeepsTheSlotAndCancelReturnsToTitle()
    {
        GameRun.Boot();
        // 3725.2 seconds is 1 hour, 2 minutes and 5.2 seconds, which the slot shows as 001:02.
        App.ResetPlayTime(3725.2f);
        App.gameDataModel.SaveGameData(2);
        var kb = Keyboard.current;
        SaveDataScene.Open();
        var texts = SaveDataScene.Slots.Select(s => s.GetComponentsInChildren<SuperTextMesh>().Select(t => t.text).ToArray()).ToList();
        Assert.Equal(new[] { "1", "----/--/-- --:--", "--:--:--" }, texts[0]);
        Assert.Equal("3", texts[2][0]);
        Assert.Matches(@"^\d{4}/\d\d/\d\d　\d\d:\d\d$", texts[2][1]);
        Assert.Equal("001:02", texts[2][2]);
        // A slot's first Image is its thumbnail, which is disabled for an empty slot.
        Assert.False(SaveDataScene.Slots[0].GetComponentsInChildren<UnityEngine.UI.Image>()[0].enabled);

        // 空きスロットはタイトルからは選べない
        var menuText = SaveDataScene.Manager.GetComponentInChildren<Alriria.SlotMenuButton>().GetComponentInChildren<SuperTextMesh>();
        // The cursor starts on empty slot 0, and Enter there leaves the menu label disabled.
        SaveDataScene.Press(kb.enterKey);
        Assert.False(menuText.enabled);

        // 3番目のスロット → 削除 → いいえ
        Repeat(2, kb.downArrowKey);
        SaveDataScene.Press(kb.enterKey);
        Assert.True(menuText.enabled);
        SaveDataScene.Press(kb.downArrowKey);
        SaveDataScene.Press(kb.enterKey);
        // Right moves from CONFILM to CANCEL, so the following Enter keeps the save.
        SaveDataScene.Press(kb.rightArrowKey);
        SaveDataScene.Press(kb.enterKey);
        Assert.NotNull(App.gameData.Load(2));
        Assert.False(SaveDataScene.Slots[2].IsEmpty);

        // メニューに戻り、もう一度削除を選んでキャンセルキーで閉じる
        SaveDataScene.Press(kb.enterKey);
        SaveDataScene.Press(kb.escapeKey);
        Assert.NotNull(App.gameData.Load(2));

        // The first Escape closes the menu and the second leaves the list for the title.
        SaveDataScene.Press(kb.escapeKey);
        SaveDataScene.Press(kb.escapeKey, 0);
        Assert.Empty(Host.Exceptions);
        Assert.True(Host.StepUntil(() => Host.ActiveScene == SceneName.Title));
        Assert.Equal(SceneName.SaveData, Core.I.PreSceneName);
    }

    [Fact]
    public void GameDataKeepsOneSaveASlotAndDeletesOnlyThatSlot()
    {
        // Slot 2 is saved twice, first with chapter 2 and then with 4; the load shows the later
        // save replaced the earlier one. Slot 1 is never written.
        BootWithSaves((2, 2), (2, 4), (5, 3));
        var data = App.gameData;
        Assert.Null(data.Load(1));
        App.LoadGameData(2);
        Assert.True(App.IsDataLoad);
        Assert.Equal(4, App.gameDataModel.GetScriptValue("チャプター"));

        data.Delete(2);
        Assert.Null(data.Load(2));
        Assert.NotNull(data.Load(5));
        Assert.True(data.IsSaveDataAvailable());
        data.Delete(5);
        Assert.False(data.IsSaveDataAvailable());

        // 空きスロットのロードは初期値から
        App.LoadGameData(5);
        Assert.False(App.IsDataLoad);
        Assert.Equal(1, App.gameDataModel.GetScriptValue("チャプター"));
    }

    [Fact]
    public void FooterKeyIconFollowsThePadWhileEnabled()
    {
        Host.Reset();
        var map = ScriptableObject.CreateInstance<FooterKeyMapData>();
        var xbox = Sprite.Create(null, new Rect(0, 0, 48, 48), Vector2.zero);
        var sw = Sprite.Create(null, new Rect(0, 0, 64, 40), Vector2.zero);
        var pc = Sprite.Create(null, new Rect(0, 0, 32, 32), Vector2.zero);
        map.keyMapList.Add(new FooterKeyMapData.FooterKeyMap { type = FooterKeyMapData.INPUT_TYPE.SUBMIT, pcIcon = pc, xboxIcon = xbox, switchIcon = sw });
        var go = new GameObject("SubmitIcon");
        // The object stays inactive until its fields are set, so ControllerIcon first runs with
        // the key map in place.
        go.SetActive(false);
        var rect = go.AddComponent<RectTransform>();
        var icon = go.AddComponent<ControllerIcon>();
        Host.Set(icon, "keyMapData", map);
        Host.Set(icon, "inputType", FooterKeyMapData.INPUT_TYPE.SUBMIT);
        var image = go.GetComponent<UnityEngine.UI.Image>();

        go.SetActive(true);
        Assert.Same(pc, image.sprite);
        // With no pad the PC icon shows. Connecting a pad switches to the Xbox icon, and a Switch
        // Pro layout switches to the Switch icon.
        Gamepad.Connect();
        Assert.Same(xbox, image.sprite);
        Gamepad.current.SetLayout("SwitchProControllerHID");
        Assert.Same(sw, image.sprite);
        // The icon's rect takes the sprite's size, 64 by 40 for the Switch icon.
        Assert.Equal(new Vector2(64, 40), rect.sizeDelta);
        go.SetActive(false);
        // Once the object is inactive, a layout change no longer swaps the sprite.
        Gamepad.current.SetLayout("XInputControllerWindows");
        Assert.Same(sw, image.sprite);
    }
}
