using System.IO;
using Cymemex;
using Cymemex.Framework;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, on a fresh stand-in with its own save folder.</summary>
public static class GameRun
{
    public static AppMain App => Core.I.App;

    /// <summary>Presses a key for one frame, releases it, then steps the given frames.</summary>
    public static void Tap(ButtonControl key, int settle = 1)
    {
        key.Press();
        Host.Step();
        key.Release();
        Host.Step(settle);
    }

    public static string NewSaveFolder() { return Directory.CreateTempSubdirectory("game-test-").FullName; }

    /// <summary>Boots into Loading and steps until the game data is loaded.</summary>
    public static void Boot(string saveFolder = null)
    {
        Host.Reset();
        Application.persistentDataPath = saveFolder ?? NewSaveFolder();
        GameHost.Register();
        GameHost.Boot();
        Assert.True(Host.StepUntil(() => App.isInit), "loading did not finish");
    }
}
