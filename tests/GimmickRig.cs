using System;
using System.Collections.Generic;
using Alriria;
using Cymemex.Framework;
using Cymemex.PostProcess;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The gimmick part of the InGame scene: the camera tagged "Gimmick" and the GimmickManager. The
/// gimmick prefab of master-data row 1 is a blank asset that each test fills in as the editor
/// authored it (Prefab, Part, Set). What the game hands to GimmickManager.Initialize (AdvManager)
/// is this recorder: it keeps the scenario labels the gimmick sends and its cursor requests, and
/// ends a scenario when the test says so.
/// </summary>
public sealed class GimmickRig : IMessageBoxAdaptor, IGimmickEventSender
{
    public const int GimmickId = 1;
    const string TestScene = "GimmickTest";

    public GimmickManager Manager { get; private set; }
    public GameObject Prefab { get; private set; }
    public readonly List<string> Events = new List<string>();
    public bool CursorEnabled { get; private set; } = true;
    public Vector2? CursorTarget { get; private set; }
    readonly List<Action> openScenarios = new List<Action>();

    /// <summary>Boots the game, waits for Splash and loads the gimmick scene.</summary>
    public static GimmickRig Boot()
    {
        var rig = new GimmickRig();
        LoadScene(TestScene, () =>
        {
            var camera = new GameObject("GimmickCamera") { tag = "Gimmick" };
            camera.AddComponent<Camera>();
            camera.AddComponent<CameraShakeEffect>();
            rig.Manager = new GameObject("GimmickManager").AddComponent<GimmickManager>();
        });
        rig.Manager.Initialize(rig, rig);
        rig.Prefab = Core.I.App.gameDataModel.GetGimmick(GimmickId);
        rig.Prefab.AddComponent<BackgroundScrollController>();
        return rig;
    }

    /// <summary>Boots the game and, once it rests in Splash, loads a test scene built by build.</summary>
    public static void LoadScene(string name, Action build)
    {
        GameRun.Boot();
        Assert.True(Host.StepUntil(() => Host.ActiveScene == global::SceneName.Splash && Core.I.CanChangeScene));
        Host.RegisterScene(name, build);
        SceneManager.LoadScene(name);
        Assert.True(Host.StepUntil(() => Host.ActiveScene == name));
    }

    /// <summary>Adds the gimmick's controller to the prefab root.</summary>
    public T Root<T>() where T : Component { return Prefab.AddComponent<T>(); }

    /// <summary>Adds a child (a prefab part: its scripts wake in the clone) with a component under parent (the prefab root by default).</summary>
    public static T Part<T>(string name, Transform parent, float x = 0f, float y = 0f) where T : Component
    {
        var go = Host.Prefab(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go.AddComponent<T>();
    }
    public T Part<T>(string name, float x = 0f, float y = 0f) where T : Component { return Part<T>(name, Prefab.transform, x, y); }

    /// <summary>OpenGimmick and StartGimmick as the scenario's gimmick command does; answers the live gimmick.</summary>
    public T Open<T>(int parameter = 0, IWorldTimeLimit time_limit = null) where T : BaseGimmickController
    {
        Manager.OpenGimmick(GimmickId, parameter, null);
        Manager.StartGimmick(time_limit);
        Host.Step();
        return Manager.GetComponentInChildren<T>();
    }

    /// <summary>The clone of a prefab part in the open gimmick, by name.</summary>
    public T Live<T>(string name) where T : Component
    {
        foreach (var c in Manager.GetComponentsInChildren<T>(true)) if (c.gameObject.name == name) return c;
        return null;
    }

    /// <summary>Ends the oldest scenario still playing, as the scenario side does when it finishes.</summary>
    public void FinishScenario()
    {
        var done = openScenarios[0];
        openScenarios.RemoveAt(0);
        done?.Invoke();
    }

    public void SetMessageBoxType(GameDefine.MESSAGE_BOX_TYPE type) { }
    public void SendGimmickEvent(string scenario_label, Action finished_callback)
    {
        Events.Add(scenario_label);
        openScenarios.Add(finished_callback);
    }
    public void SetCursorEnable(bool is_on) { CursorEnabled = is_on; }
    public void ForceCursorMove(Vector2 target_pos) { CursorTarget = target_pos; }
}
