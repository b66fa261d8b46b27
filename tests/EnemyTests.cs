using Alriria;
using Cymemex.Framework;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

/// <summary>The stalking enemy in the InGame scene: patrol, detection, chase, attack and the search after a hide.</summary>
public class EnemyTests
{
    static AudioSource Bgm => Core.I.GetComponentInChildren<SoundManager>().transform.Find("BGM").GetComponentsInChildren<AudioSource>()[0];
    static bool GameOverShown => InGameScene.Find<GameOverController>().GetComponent<Canvas>().enabled;
    static float Gap(Component enemy) { return enemy.transform.position.x - EnemyScene.Player.transform.position.x; }

    static void Tap(ButtonControl key) { key.Press(); EnemyScene.Step(2); key.Release(); EnemyScene.Step(1); }

    /// <summary>Lets the patrol pass the standing player once, then moves the player in its sight so it is noticed.</summary>
    static EnemyCharaController NoticedWhileMoving()
    {
        var enemy = EnemyScene.StartPatrol();
        var player = EnemyScene.Player;
        EnemyScene.Step(30);
        Assert.InRange(enemy.transform.position.x, EnemyScene.EnemyX - 2f, EnemyScene.EnemyX - 1f);

        // Standing still, the player goes unnoticed: the patrol walks past it, untouched, and comes round again.
        Assert.True(EnemyScene.StepUntil(() => Gap(enemy) < -1f || !player.CheckOperatable()));
        Assert.True(player.CheckOperatable());
        Assert.False(player.CheckNowRunAway());
        Assert.True(EnemyScene.StepUntil(() => Gap(enemy) > 5f));
        Assert.True(EnemyScene.StepUntil(() => Gap(enemy) < 5f));

        Tap(Keyboard.current.rightArrowKey);
        Assert.True(player.CheckNowRunAway());
        Assert.True(EnemyScene.StepUntil(() => Bgm.isPlaying && Bgm.clip.name == "BGM_003", 120));
        return enemy;
    }

    [Fact]
    public void EnemyPatrolsNoticesAMovingPlayerChasesAndItsHitEndsTheGame()
    {
        var enemy = NoticedWhileMoving();
        var player = EnemyScene.Player;
        var side = EnemyScene.Part<Animator>(enemy, "Body_SIDE");
        float start = Gap(enemy);
        EnemyScene.Step(72);
        Assert.InRange(Gap(enemy), start - 1.5f, start - 0.5f);

        // Too close to hide: the locker refuses, and the attack comes.
        Assert.True(EnemyScene.StepUntil(() => Gap(enemy) < 1.9f, 120));
        Tap(Keyboard.current.upArrowKey);
        Assert.False(player.CheckNowHiding());
        Assert.True(EnemyScene.StepUntil(() => side.GetCurrentAnimatorStateInfo(0).IsName("AttackOnce"), 60));
        Assert.True(EnemyScene.StepUntil(() => GameOverShown, 120));
        Assert.False(player.CheckOperatable());

        // Submit skips the effect; the game reloads the last save into a new InGame.
        var scene = InGameScene.Manager;
        Tap(Keyboard.current.enterKey);
        Assert.True(Host.StepUntil(() => !ReferenceEquals(InGameScene.Manager, scene)));
        InGameScene.WaitStarted();
        Assert.False(GameOverShown);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void HidingSendsTheChasingEnemySearchingUntilItGivesUp()
    {
        var enemy = NoticedWhileMoving();
        var player = EnemyScene.Player;
        Assert.True(EnemyScene.StepUntil(() => Gap(enemy) < 4.5f, 120));
        Tap(Keyboard.current.upArrowKey);
        Assert.True(player.CheckNowHiding());

        // It runs to where the player was, looks around and leaves; the player was never hit.
        Assert.True(EnemyScene.StepUntil(() => Mathf.Abs(Gap(enemy)) <= 0.5f, 120));
        Assert.True(EnemyScene.StepUntil(() => !player.CheckNowRunAway(), 900));
        Assert.True(player.CheckOperatable());
        Assert.False(GameOverShown);
        Assert.Empty(Host.Exceptions);
    }
}
