using System;
using Cymemex.Framework;
using UnityEngine;

/// <summary>
/// Starts the game on the stand-in engine and runs it until it reaches Splash or quits.
/// Core switches the engine log off in Awake; the host turns it back on so the game's own log
/// lines show, and prints what it sees of the loading.
/// </summary>
public static class Program
{
    public static int Main()
    {
        GameHost.Register();
        GameHost.Boot();
        Debug.unityLogger.logEnabled = true;
        Console.WriteLine($"[Host] Core woke: App={Core.I.App != null}, Sound={Core.I.Sound != null}, scene={Host.ActiveScene}");

        float rate = -1;
        bool reached = Host.StepUntil(() =>
        {
            var app = Core.I.App;
            if (app.LoadingRate != rate) {
                rate = app.LoadingRate;
                Console.WriteLine($"[Host] frame {Time.frameCount}: LoadingRate={rate} isInit={app.isInit}");
            }
            return Host.ActiveScene == SceneName.Splash;
        }, 60 * 60);
        Host.Step(10);
        Console.WriteLine(reached ? $"[Host] The game changed scene to {Host.ActiveScene} at frame {Time.frameCount}." : "[Host] The game did not reach Splash.");
        return reached && Host.Exceptions.Count == 0 ? 0 : 1;
    }
}
