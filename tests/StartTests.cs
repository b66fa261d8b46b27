/*
 * Covers startup and persistence: the boot into Loading and on to Splash, settings and game data
 * read back after a second boot on the same save folder, and SaveData writing nothing when there
 * are no changes.
 */
using Cymemex.Framework;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootLoadsTheDataAndChangesToSplash()
    {
        GameRun.Boot();
        // Boot returns with Loading still active but everything already loaded: the rate at 100,
        // sound ready, SE_001 cached, the chapter value at 1 and scenario 1 present.
        Assert.Equal(SceneName.Loading, Host.ActiveScene);
        Assert.Equal(100f, GameRun.App.LoadingRate);
        Assert.NotNull(Core.I.Sound);
        Assert.True(Core.I.AudioClipCacher.IsCacheAudioClip("SE_001"));
        Assert.Equal(1, GameRun.App.gameDataModel.GetScriptValue("チャプター"));
        Assert.NotNull(GameRun.App.gameDataModel.GetScenarioData(1)?.scenario);

        Assert.True(Host.StepUntil(() => Host.ActiveScene == SceneName.Splash));
        Assert.True(Host.StepUntil(() => Core.I.CanChangeScene));
        Assert.Equal(SceneName.Loading, Core.I.PreSceneName);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SettingsAndGameDataSurviveARestart()
    {
        // Booting twice with the same folder makes the second run read what the first one saved
        // there.
        var folder = GameRun.NewSaveFolder();
        GameRun.Boot(folder);
        var app = GameRun.App;
        app.gameSetting.TextSpeed = 80;
        app.gameSetting.BgmVolume = 70;
        app.gameSetting.SkipType = AppDefine.SkipType.ALL;
        Core.I.SaveSysData();
        app.gameData.OpenEventStill(3);
        app.gameData.AddRead(1, 2);
        app.gameDataModel.AssignValue("チャプター", 3);
        app.gameDataModel.SaveGameData(2);

        GameRun.Boot(folder);
        app = GameRun.App;
        Assert.Equal(80, app.gameSetting.TextSpeed);
        // SkipType.ALL reads back through IsAllTextSkip, and the stored BgmVolume of 70 becomes
        // 0.7 linear.
        Assert.True(app.IsAllTextSkip());
        Assert.Equal(0.7f, Core.I.Sound.BgmVolumeByLinear, 3);
        Assert.True(app.gameData.IsOpenedEventStill(3));
        Assert.True(app.gameData.IsRead(1, 2));
        Assert.Equal(2, app.gameData.LastSavedIdx);
        // A boot does not load the slot data: the chapter value is 1 until LoadLastSavedGameData
        // brings back the 3 saved in slot 2 and sets IsDataLoad.
        Assert.Equal(1, app.gameDataModel.GetScriptValue("チャプター"));
        app.LoadLastSavedGameData();
        Assert.True(app.IsDataLoad);
        Assert.Equal(3, app.gameDataModel.GetScriptValue("チャプター"));
    }

    [Fact]
    public void ASaveWithoutChangesWritesNothing()
    {
        var folder = GameRun.NewSaveFolder();
        GameRun.Boot(folder);
        Core.I.SaveData(true);
        GameRun.App.gameData.OpenEnding(1);
        Core.I.SaveData(false);
        // The ending was written by the save before this line. After Apply, the last
        // SaveData(false) finds nothing changed, so music 5 is missing after the reboot.
        GameRun.App.gameData.Apply();
        GameRun.App.gameData.OpenMusic(5);
        GameRun.App.gameData.Apply();
        Core.I.SaveData(false);

        GameRun.Boot(folder);
        Assert.True(GameRun.App.gameData.IsOpenedEnding(1));
        Assert.False(GameRun.App.gameData.IsOpenedMusic(5));
    }
}
