using System.Linq;
using Alriria;
using Cymemex.Framework;
using Cymemex.PostProcess;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

/// <summary>Drives Scenario_001 (see InGameScene) on a new game and reads what its lines and commands did.</summary>
public static class Scenario
{
    /// <summary>
    /// Lines are matched by exact text, so a change to the scenario's wording must be copied here.
    /// </summary>
    public const string Line0 = "「ここは……どこ？」", Line1 = "（分岐しなかった）", Line2 = "（メモを見つけた）", Line3 = "廊下の奥から物音がした。";
    /// <summary>
    /// Compared as Color32, so each channel must match its byte exactly.
    /// </summary>
    public static readonly Color32 ReadColor = new Color32(0x98, 0x98, 0x98, 0xFF), UnreadColor = new Color32(0xE0, 0xE0, 0xE0, 0xFF);

    /// <summary>Boots with the settings changed first, and plays a new game up to its first line.</summary>
    public static void NewGame(System.Action<GameSetting> settings = null, string saveFolder = null)
    {
        InGameScene.Register();
        GameRun.Boot(saveFolder);
        // Settings are changed after Boot has loaded them and before Enter, so the first line
        // already uses them.
        settings?.Invoke(GameRun.App.gameSetting);
        InGameScene.Enter();
        // Every test starts from the first line fully shown, with its wait icon.
        WaitShown(InGameScene.TalkBox, Line0);
    }

    public static void Press(ButtonControl key) { GameRun.Tap(key); }
    public static void Submit() { Press(Keyboard.current.enterKey); }

    public static SuperTextMesh Text(BaseMessageBoxController box) { return box.GetComponentsInChildren<SuperTextMesh>(true)[0]; }
    /// <summary>
    /// Inactive children are included, so a hidden plate is still found and its activeSelf can be
    /// checked.
    /// </summary>
    public static NamePlateController Plate(BaseMessageBoxController box) { return box.GetComponentInChildren<NamePlateController>(true); }
    /// <summary>The line is fully shown: the box shows the wait-for-input icon.</summary>
    public static bool Shown(BaseMessageBoxController box) { return box.GetComponentInChildren<WaitIconController>(true).IsEnabled; }

    /// <summary>
    /// frames is the step budget; on timeout the assert names the line instead of hanging.
    /// </summary>
    public static void WaitShown(BaseMessageBoxController box, string line, int frames = 300)
    {
        // All three must hold together, because the text already matches while it is still typing,
        // before the icon shows.
        Assert.True(Host.StepUntil(() => box.gameObject.activeInHierarchy && Text(box).text == line && Shown(box), frames), "not shown: " + line);
    }

    /// <summary>Names of the clips playing on a sound track ("BGM", "SE", "VOICE").</summary>
    public static string[] Playing(string track)
    {
        var sm = Core.I.GetComponentInChildren<SoundManager>();
        // Only sources playing at this moment count, so an empty array means the track is silent.
        return sm.transform.Find(track).GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).ToArray();
    }

    public static int Position => GameRun.App.gameDataModel.ScenarioIdx;
}

public class ScenarioTests
{
    [Fact]
    public void ATextLineShowsInItsBoxWithNameAndVoiceAtTheTextSpeedAndWaitsForSubmit()
    {
        Scenario.NewGame(s => s.TextSpeed = 0);
        var box = InGameScene.TalkBox;
        Assert.Equal(GameRun.App.GetTextSpeed(), Scenario.Text(box).speedReadScale);
        Assert.True(Scenario.Plate(box).gameObject.activeSelf);
        Assert.Equal("生駒", Scenario.Plate(box).GetComponentInChildren<SuperTextMesh>(true).text);
        Assert.Equal(new[] { "1001" }, Scenario.Playing("VOICE"));
        // With no input for 200 frames, the line and the position stay put.
        Host.Step(200);
        Assert.Equal(7, Scenario.Position);
        Assert.Equal(Scenario.Line0, Scenario.Text(box).text);

        // Submit while the next line types out shows it whole; the next submit moves on.
        Scenario.Submit();
        // The 60-frame budget catches Line2 while it is still typing (reading is true).
        Assert.True(Host.StepUntil(() => Scenario.Text(box).text == Scenario.Line2 && Scenario.Text(box).reading, 60));
        Assert.False(Scenario.Shown(box));
        Assert.False(Scenario.Plate(box).gameObject.activeSelf);
        Scenario.Submit();
        // One frame after the submit, the whole line shows.
        Host.Step(1);
        Assert.True(Scenario.Shown(box));
        // The position moves from 7 to 13.
        Assert.Equal(13, Scenario.Position);
    }

    [Fact]
    public void TheTextSpeedSettingSetsHowLongALineTakes()
    {
        int FramesToShow(int speed)
        {
            Scenario.NewGame(s => s.TextSpeed = speed);
            Scenario.Submit();
            var box = InGameScene.TalkBox;
            Assert.True(Host.StepUntil(() => Scenario.Text(box).text == Scenario.Line2 && Scenario.Text(box).reading, 60));
            int frames = 0;
            // The loop stops at 300 frames, so a stuck line returns 300 and fails the range
            // instead of looping forever.
            while (!Scenario.Shown(box) && frames < 300) { Host.Step(1); frames++; }
            return frames;
        }
        // 9 characters at 0.05 s each: 27 frames at speed 0 (x1), under 3 at speed 50 (x10.5).
        Assert.InRange(FramesToShow(0), 24, 28);
        Assert.InRange(FramesToShow(50), 1, 4);
    }

    [Fact]
    public void CommandsReachTheirControllersAndTheBranchesFollowTheVariables()
    {
        Scenario.NewGame();
        var app = GameRun.App;
        var adv = InGameScene.Adv;
        // Commands before the first line have already set the chapter to 2 and started the music,
        // background and character.
        Assert.Equal(2, app.gameDataModel.GetScriptValue("チャプター"));
        Assert.Equal(new[] { "BGM_002" }, Scenario.Playing("BGM"));
        Assert.Equal("Bg_001", InGameScene.Find<BackgroundController>().transform.Find("Bg").GetComponent<Image>().sprite.texture.name);
        var chara = InGameScene.Find<AdvPortraitController>().GetComponentInChildren<AdvCharaController>(true);
        Assert.True(chara.gameObject.activeSelf);

        Scenario.Submit();
        Assert.Contains("SE_051", Scenario.Playing("SE"));
        Scenario.WaitShown(InGameScene.TalkBox, Scenario.Line2);
        Assert.Equal(1, app.gameDataModel.GetScriptValue("MEMO_001"));
        // The line numbered 1 was not shown, so it is not recorded as read.
        Assert.False(app.gameData.IsRead(1, 1));

        Scenario.Submit();
        var sepia = InGameScene.Find<AdvCameraController>().GetComponentInChildren<Volume>().profile.components.OfType<SepiaEffect>().Single();
        // The sepia effect reaches full rate within 30 frames while the position stays at 16.
        Assert.True(Host.StepUntil(() => sepia.rate.value == 1f, 30));
        Assert.Equal(16, Scenario.Position);
        // The scenario still waits at 16 for 15 more frames.
        Host.Step(15);
        Assert.Equal(16, Scenario.Position);
        Scenario.WaitShown(InGameScene.ShortBox, Scenario.Line3, 60);
        // Sepia is back to 0 by the time Line3 shows.
        Assert.Equal(0f, sepia.rate.value);
        Assert.False(chara.gameObject.activeSelf);
        Assert.True(app.gameData.IsOpenedEventStill(1));
        Assert.False(Scenario.Plate(InGameScene.ShortBox).gameObject.activeSelf);

        // The camera scrolls to (1, 0) in 0.3 s before the scenario moves to the search part.
        var rig = Object.FindObjectOfType<SearchCameraController>().transform.parent;
        Scenario.Submit();
        // Compared within 0.01, because a position moved over time need not land exactly on 1.
        Assert.True(Host.StepUntil(() => Mathf.Abs(rig.position.x - 1f) < 0.01f, 30));
        Assert.Equal(23, Scenario.Position);
        // After 23 the scenario runs out on its own, and the chapter stays 2.
        Assert.True(Host.StepUntil(() => !adv.IsScenarioPlaying, 300));
        Assert.Equal(2, app.gameDataModel.GetScriptValue("チャプター"));
        // No frame along the way may have thrown.
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ACharacterShownAgainWhileFadingOutStaysShown()
    {
        Scenario.NewGame();
        var chara = InGameScene.Find<AdvPortraitController>().GetComponentInChildren<AdvCharaController>(true);
        // The hide takes 0.5 s, and Show comes 10 frames into it; the 60 frames after that outlast
        // the fade.
        chara.Hide(0.5f);
        Host.Step(10);
        chara.Show(0f);
        Host.Step(60);
        Assert.True(chara.gameObject.activeSelf);
        // Full white means the interrupted fade left no alpha behind.
        Assert.Equal(Color.white, chara.GetComponentInChildren<SpriteRenderer>(true).color);
    }

    [Fact]
    public void ALoopingSeOfAnEarlierRunDoesNotStopTheScenarioWhenStartedAgain()
    {
        Scenario.NewGame();
        var adv = InGameScene.Adv;
        // Command 8 plays SE 11 (SE_051); as a loop with no STOP_SE its entry outlives the run.
        GameRun.App.gameDataModel.GetScenarioData("Scenario_001").scenario.commandList[8].intValueList[1] = -1;
        // Three submits with 90 frames each take the run past its last line.
        for (int i = 0; i < 3; i++) { Scenario.Submit(); Host.Step(90); }
        Assert.True(Host.StepUntil(() => !adv.IsScenarioPlaying, 300));

        adv.PlayScenario("Scenario_001", false, null);
        Scenario.WaitShown(InGameScene.TalkBox, Scenario.Line0);
        Scenario.Submit();
        Scenario.WaitShown(InGameScene.TalkBox, Scenario.Line2);
        // The looping SE from the first run is still listed, and the second run reaches Line2
        // anyway.
        Assert.Contains("SE_051", Scenario.Playing("SE"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AutoModeMovesOnAfterTheVoiceAndItsIntervalAndSubmitEndsIt()
    {
        Scenario.NewGame();
        Scenario.Press(Keyboard.current.aKey);
        // The voice runs 1.5 s from the line's end, then 0.75 s pass before the next line.
        Host.Step(120);
        // 120 frames is 2 s, which is less than 1.5 + 0.75 = 2.25 s, so the position has not moved
        // yet.
        Assert.Equal(7, Scenario.Position);
        Scenario.WaitShown(InGameScene.TalkBox, Scenario.Line2, 60);
        // Submit ends auto mode: 300 frames later the position is still 13.
        Scenario.Press(Keyboard.current.enterKey);
        Host.Step(300);
        Assert.Equal(13, Scenario.Position);
    }

    [Fact]
    public void SkipIsRefusedWhileAnyLineIsUnreadAndOtherwiseRunsToTheEnd()
    {
        Scenario.NewGame();
        var adv = InGameScene.Adv;
        var pause = InGameScene.Find<PauseSystemController>();
        // Ctrl with unread lines left does not start a skip, so no pause panel shows.
        Scenario.Press(Keyboard.current.leftCtrlKey);
        Host.Step(30);
        Assert.False(pause.GetComponent<Canvas>().enabled);
        for (int i = 0; i < 3; i++) { Scenario.Submit(); Host.Step(90); }
        Assert.True(Host.StepUntil(() => !adv.IsScenarioPlaying, 300));

        // Lines 1 and 4 sit on branches not taken; once read, the whole scenario counts as read.
        GameRun.App.gameData.AddRead(1, 1);
        GameRun.App.gameData.AddRead(1, 4);
        adv.PlayScenario("Scenario_001", false, null);
        Scenario.WaitShown(InGameScene.TalkBox, Scenario.Line0);
        Scenario.Press(Keyboard.current.leftCtrlKey);
        // On a fully read scenario, skip stops time (timeScale 0) and shows the pause panel; the
        // submit below goes on from it.
        Assert.True(Host.StepUntil(() => pause.GetComponent<Canvas>().enabled && Time.timeScale == 0f, 30));
        Host.Step(60);
        Scenario.Submit();
        Assert.True(Host.StepUntil(() => !adv.IsScenarioPlaying, 300));
        // Time must run again once the skip has ended.
        Assert.Equal(1f, Time.timeScale);
        // The skip passes no later line into the box, so the box still holds Line0.
        Assert.Equal(Scenario.Line0, Scenario.Text(InGameScene.TalkBox).text);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ALineOnceShownIsRecordedAsReadAndShownInTheReadColourTheNextTime()
    {
        Scenario.NewGame();
        var app = GameRun.App;
        var box = InGameScene.TalkBox;
        Assert.True(app.gameData.IsRead(1, 0));
        Assert.Equal(Scenario.UnreadColor, (Color32)Scenario.Text(box).color);
        for (int i = 0; i < 3; i++) { Scenario.Submit(); Host.Step(90); }
        Assert.True(Host.StepUntil(() => !InGameScene.Adv.IsScenarioPlaying, 300));

        InGameScene.Adv.PlayScenario("Scenario_001", false, null);
        Scenario.WaitShown(box, Scenario.Line0);
        Assert.Equal(Scenario.ReadColor, (Color32)Scenario.Text(box).color);

        // With the read colour off, read lines show as unread (they stay recorded).
        app.gameSetting.IsChangeAlreadyTextColor = false;
        Scenario.Submit();
        Scenario.WaitShown(box, Scenario.Line2);
        Assert.Equal(Scenario.UnreadColor, (Color32)Scenario.Text(box).color);
        Assert.True(app.gameData.IsRead(1, 2));
    }
}
