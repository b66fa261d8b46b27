/*
 * Drives the config screen through the ConfigScene helpers and checks the results in the game
 * settings, the screen, the audio mixer and the save folder. The menu's pages run System, Sound,
 * Text and Guide, one down arrow apart, and only the chosen page is active. Edits reach the
 * settings only when a page is left. A later boot from the same folder reads back what leaving
 * saved.
 */
using System.IO;
using System.Linq;
using Alriria;
using Cymemex;
using Cymemex.Framework;
using Cymemex.Framework.Localize;
using UnityEngine;
using Xunit;
using static ConfigScene;
using E = Alriria.SettingElementBase.ELEMENT_TYPE;
using P = Alriria.BaseConfigContent.CONTENT_TYPE;

public class ConfigTests
{
    /// <summary>
    /// Reads the parameter named after the group plus "Volume" from the mixer that owns the sound
    /// manager's group of that name; the value is in decibels.
    /// </summary>
    static float MixerDb(string group)
    {
        Core.I.Sound.GetTargetAudioMixerGroup(group).audioMixer.GetFloat(group + "Volume", out var db);
        return db;
    }

    [Fact]
    public void PagesChangeTheSettingsAndLeavingSavesThemAndReturnsToTitle()
    {
        var folder = GameRun.NewSaveFolder();
        // Starting fullscreen at 640 by 480 makes the later switch to windowed 1920 by 1080
        // visible through Screen.
        Screen.SetResolution(640, 480, true);
        // The game starts in Japanese, so one step right on the language switch lands on Usa.
        var cfg = Open(folder, s => s.Language = LocalizeModel.Language.Jpn);
        var setting = GameRun.App.gameSetting;
        Assert.True(cfg.Pages[P.SYSTEM].gameObject.activeSelf);

        // System page: text speed, read-text colour, language, screen mode.
        cfg.Enter();
        // Held, a slider steps once a frame, so ten frames end the text speed at 15.
        Hold(Keys.rightArrowKey, 10);
        // The rows run text speed, read-text colour, language and screen mode; each pair of taps
        // moves down one row and then changes it.
        Tap(Keys.downArrowKey); Tap(Keys.leftArrowKey);
        Tap(Keys.downArrowKey); Tap(Keys.rightArrowKey);
        Tap(Keys.downArrowKey); Tap(Keys.rightArrowKey);
        cfg.Leave();
        Assert.Equal(15, setting.TextSpeed);
        Assert.False(setting.IsChangeAlreadyTextColor);
        Assert.Equal(LocalizeModel.Language.Usa, setting.Language);
        Assert.Equal(LocalizeModel.Language.Usa, AppMain.currentLanguage);
        Assert.Equal(AppDefine.ScreenMode.Windowed_HD1080, setting.ScreenMode);
        Assert.Equal((1920, 1080, false), (Screen.width, Screen.height, Screen.fullScreen));

        // Sound page: moving down the menu opens it; BGM down by 10 reaches the sound manager.
        Tap(Keys.downArrowKey);
        // Outside a page, the down arrow swaps the shown page instead of moving within one.
        Assert.True(cfg.Pages[P.SOUND].gameObject.activeSelf);
        Assert.False(cfg.Pages[P.SYSTEM].gameObject.activeSelf);
        cfg.Enter();
        Tap(Keys.downArrowKey);
        Hold(Keys.leftArrowKey, 10);
        cfg.Leave();
        // Ten frames left take the BGM volume from 30 to 20, which the sound manager holds as 0.2
        // on its linear scale.
        Assert.Equal(20, setting.BgmVolume);
        Assert.Equal(0.2f, Core.I.Sound.BgmVolumeByLinear, 3);
        Assert.Empty(Host.Exceptions);

        Tap(Keys.escapeKey);
        Assert.True(Host.StepUntil(() => Host.ActiveScene == SceneName.Title));

        // Rebooting from the same folder reloads the settings, so these values show that leaving
        // saved them.
        GameRun.Boot(folder);
        setting = GameRun.App.gameSetting;
        Assert.Equal((15, 20, LocalizeModel.Language.Usa, false), (setting.TextSpeed, setting.BgmVolume, setting.Language, setting.IsChangeAlreadyTextColor));
    }

    [Fact]
    public void ASliderStepsOnceAFrameBetweenZeroAndMaxAndTheVolumeReachesTheMixer()
    {
        var cfg = Open();
        Tap(Keys.downArrowKey);
        cfg.Enter();
        var master = cfg.Elements[E.SO_MASTER];
        // Master starts at 50, so three frames left give 47; sixty more frames stop at 0 instead
        // of going below it.
        Hold(Keys.leftArrowKey, 3);
        Assert.Equal(47f, master.GetSliderValue());
        Hold(Keys.leftArrowKey, 60);
        Assert.Equal(0f, master.GetSliderValue());
        Tap(Keys.downArrowKey);
        Hold(Keys.rightArrowKey, 90);
        Assert.Equal(100f, cfg.Elements[E.SO_BGM].GetSliderValue());
        // The setting still holds 50 here, because slider moves are only committed on leaving.
        Assert.Equal(50, GameRun.App.gameSetting.MasterVolume);

        cfg.Leave();
        Assert.Equal((0, 100), (GameRun.App.gameSetting.MasterVolume, GameRun.App.gameSetting.BgmVolume));
        // A master volume of 0 mutes its mixer group, while a full BGM volume of 100 sets its
        // group to 0 dB.
        Assert.Equal(AppDefine.MUTE_VOLUME, MixerDb("Master"));
        Assert.Equal(0f, MixerDb("Bgm"), 3);
        Assert.Equal(1f, Core.I.Sound.BgmVolumeHolder, 3);
    }

    [Fact]
    public void ASwitchWrapsRoundAndShowsOnlyItsChoiceOutOfFocus()
    {
        var cfg = Open(null, s => { s.Language = LocalizeModel.Language.Kr; s.ScreenMode = AppDefine.ScreenMode.FullScreen; });
        var options = cfg.Elements[E.SY_LANGUAGE].GetComponentsInChildren<SwitchSelectable>(true);
        // There are five language options, and Kr is the last; out of focus only the chosen one is
        // shown.
        Assert.Equal(new[] { false, false, false, false, true }, options.Select(o => o.gameObject.activeSelf));
        cfg.Enter();
        Tap(Keys.downArrowKey); Tap(Keys.downArrowKey);
        Assert.All(options, o => Assert.True(o.gameObject.activeSelf));
        Tap(Keys.rightArrowKey);
        Assert.Equal(0, cfg.Elements[E.SY_LANGUAGE].GetCursorIdx());
        // Right from the last option wraps to index 0, and two lefts from 0 wrap to 4 and then 3,
        // which is Zh_Cn; on the next row, right takes FullScreen to Windowed_HD720.
        Tap(Keys.leftArrowKey); Tap(Keys.leftArrowKey);
        Tap(Keys.downArrowKey); Tap(Keys.rightArrowKey);
        cfg.Leave();

        var setting = GameRun.App.gameSetting;
        Assert.Equal(LocalizeModel.Language.Zh_Cn, setting.Language);
        Assert.Equal(AppDefine.ScreenMode.Windowed_HD720, setting.ScreenMode);
        Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
        Assert.Equal(new[] { false, false, false, true, false }, options.Select(o => o.gameObject.activeSelf));
    }

    [Fact]
    public void LeavingAPageWithoutChangesWritesNothing()
    {
        var folder = GameRun.NewSaveFolder();
        var prefs = Path.Combine(folder, "PlayerPrefs.json");
        var cfg = Open(folder);
        Tap(Keys.downArrowKey);
        cfg.Enter();
        cfg.Leave();
        // The first leave after opening writes the prefs file even with nothing changed, so the
        // file is deleted before the later leaves are tested.
        Assert.True(File.Exists(prefs));
        File.Delete(prefs);

        cfg.Enter();
        cfg.Leave();
        // A leave with no edit writes nothing, while a single frame of change on the slider does.
        Assert.False(File.Exists(prefs));
        cfg.Enter();
        Hold(Keys.rightArrowKey, 1);
        cfg.Leave();
        Assert.True(File.Exists(prefs));
    }

    [Fact]
    public void TheTextPageSetsAutoSpeedAndSkipType()
    {
        var cfg = Open();
        Tap(Keys.downArrowKey); Tap(Keys.downArrowKey);
        Assert.True(cfg.Pages[P.TEXT].gameObject.activeSelf);
        Assert.False(cfg.Pages[P.SOUND].gameObject.activeSelf);
        cfg.Enter();
        Tap(Keys.downArrowKey);
        // Auto speed also steps once a frame, so five frames from 50 give 55; one right on the
        // skip row gives ALL.
        Hold(Keys.rightArrowKey, 5);
        Tap(Keys.downArrowKey); Tap(Keys.rightArrowKey);
        cfg.Leave();
        var setting = GameRun.App.gameSetting;
        Assert.Equal((55, AppDefine.SkipType.ALL), (setting.AutoPlayTextSpeed, setting.SkipType));

        cfg.Enter();
        // Re-entering starts at the first row again, so two downs are needed to reach the skip
        // row, where left returns to ONLY_ALREADY.
        Tap(Keys.downArrowKey); Tap(Keys.downArrowKey); Tap(Keys.leftArrowKey);
        cfg.Leave();
        Assert.Equal(AppDefine.SkipType.ONLY_ALREADY, setting.SkipType);
    }

    /// <summary>The guide page is the menu's last entry; left and right turn its pages.</summary>
    [Fact]
    public void TheGuideTurnsItsPagesWithArrowsHiddenAtTheEnds()
    {
        var cfg = Open();
        var guide = cfg.Pages[P.GUIDE];
        for (int i = 0; i < 3; i++) Tap(Keys.downArrowKey);
        cfg.Enter(guide: true);
        var images = guide.GetComponentsInChildren<GuideElement>().Select(g => g.GetComponent<UnityEngine.UI.Image>()).ToArray();
        // On the first guide page the left arrow is hidden, and the half-gray cover is off while
        // the guide has the keys.
        Assert.Equal((false, true, false), (cfg.LeftArrow.enabled, cfg.RightArrow.enabled, cfg.HalfGray.enabled));
        Tap(Keys.rightArrowKey); Tap(Keys.rightArrowKey);
        Assert.Equal(new[] { false, false, true }, images.Select(i => i.enabled));
        Assert.Equal((true, false), (cfg.LeftArrow.enabled, cfg.RightArrow.enabled));
        cfg.Leave();
        // Leaving resets the guide to its first page and brings the cover back.
        Assert.Equal(new[] { true, false, false }, images.Select(i => i.enabled));
        Assert.True(cfg.HalfGray.enabled);
    }
}
