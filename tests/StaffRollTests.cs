/*
 * Plays the staff roll scene and checks its music, its notices for newly opened content and its
 * change to Title. RunToTitle steps the game and records the notice text each time the notice
 * group's alpha rises to 1, until the scene is no longer StaffRoll. The roll plays only for the
 * BAD ending; the second pass shows that notices already shown do not return.
 */
using System.Collections.Generic;
using System.Linq;
using Alriria;
using Cymemex.Framework;
using UnityEngine;
using Xunit;

public class StaffRollTests
{
    /// <summary>Steps until Title, noting the text of each notice as it comes fully in.</summary>
    static List<string> RunToTitle()
    {
        var shown = new List<string>();
        var notice = Object.FindObjectOfType<OpenExtraContentsNotificator>();
        var group = notice.GetComponent<CanvasGroup>();
        var text = notice.GetComponentInChildren<SuperTextMesh>();
        // last keeps the previous step's alpha, so a notice that stays at full alpha for many
        // steps is recorded once, on the step it reaches 1.
        float last = 0f;
        Assert.True(Host.StepUntil(() =>
        {
            // Returning true ends StepUntil as soon as the scene has left StaffRoll.
            if (Host.ActiveScene != SceneName.StaffRoll) return true;
            if (group.alpha == 1f && last < 1f) shown.Add(text.text);
            last = group.alpha;
            return false;
        }));
        return shown;
    }

    [Fact]
    public void TheRollScrollsToItsEndShowsTheNewContentOnceAndChangesToTitle()
    {
        GameRun.Boot();
        // The argument is the roll length the test checks below: the BGM stops 5.9 to 6.2 s after
        // it starts.
        OutGameScenes.RegisterStaffRoll(6f);
        var data = GameRun.App.gameData;
        // An opened ending and a new still set the flags behind the three notices; the BAD end
        // type is what makes the roll play.
        data.OpenEnding(1);
        data.OpenEventStill(2);
        GameRun.App.gameEndType = GameDefine.END_TYPE.BAD;

        Core.I.ChangeScene(SceneName.StaffRoll);
        Assert.True(Host.StepUntil(() => OutGameScenes.Playing("BGM").Contains("BGM_005")));
        // The roll's timing is measured from the first step on which BGM_005 is playing.
        float started = Time.time;
        var roll = Object.FindObjectOfType<StaffRollManager>().GetComponentInChildren<Animator>();
        Assert.True(roll.enabled);

        // The music fades out over the roll's last three seconds and ends with it.
        Assert.True(Host.StepUntil(() => !OutGameScenes.Playing("BGM").Any()));
        Assert.InRange(Time.time - started, 5.9f, 6.2f);
        Assert.Equal(SceneName.StaffRoll, Host.ActiveScene);

        var shown = RunToTitle();
        Assert.Equal(SceneName.Title, Host.ActiveScene);
        Assert.Equal(new[] { "エクストラが開放されました", "ギャラリーに新しい絵が追加されました", "新しいエンディングが追加されました" }, shown);
        // Once shown, each notice flag is cleared and the data is left with no unsaved changes.
        Assert.False(data.IsExtraOpenNow || data.IsGetNewStill || data.IsGetNewEnding);
        Assert.False(data.isDirty);

        // Another ending (not BAD) skips the roll, and the notices already shown do not come again.
        Assert.True(Host.StepUntil(() => Core.I.CanChangeScene));
        GameRun.App.gameEndType = GameDefine.END_TYPE.GOOD;
        Core.I.ChangeScene(SceneName.StaffRoll);
        Assert.True(Host.StepUntil(() => Host.ActiveScene == SceneName.StaffRoll));
        Assert.Empty(RunToTitle());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SubmitSkipsTheRollOnceItHasStarted()
    {
        GameRun.Boot();
        OutGameScenes.RegisterStaffRoll(60f);
        GameRun.App.gameEndType = GameDefine.END_TYPE.BAD;
        Core.I.ChangeScene(SceneName.StaffRoll);
        Assert.True(Host.StepUntil(() => OutGameScenes.Playing("BGM").Contains("BGM_005")));
        var roll = Object.FindObjectOfType<StaffRollManager>().GetComponentInChildren<Animator>();
        // Two steps let the roll start; submit then sets the animator to the end of its state
        // (normalizedTime of at least 1), stops the BGM, and Title follows within 120 steps.
        Host.Step(2);

        var keyboard = UnityEngine.InputSystem.Keyboard.current;
        keyboard.enterKey.Press();
        Host.Step(2);
        keyboard.enterKey.Release();
        Assert.True(roll.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f);
        Assert.Empty(OutGameScenes.Playing("BGM"));
        Assert.True(Host.StepUntil(() => Host.ActiveScene == SceneName.Title, 120));
        Assert.Empty(Host.Exceptions);
    }
}
