using System.Collections.Generic;
using Alriria;
using Cymemex.Framework;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The prefabs and scenes the game's start needs, as Unity's editor would have set them up.
/// The tests use the same set-up.
/// </summary>
public static class GameHost
{
    public static readonly string[] MixerGroups = { "Master", "Bgm", "Se", "Voice", "Environment" };

    /// <summary>Registers the "Core" prefab (with its footer) and the "Loading" scene.</summary>
    public static void Register()
    {
        var core = Host.Prefab("Core");
        var footer = Host.Prefab("Footer");
        Host.Set(core.AddComponent<Core>(), "footerPrefab", footer.AddComponent<Footer>());
        var transition = Host.Prefab("LoadingTransition");
        transition.AddComponent<LoadingTransition>();
        transition.transform.SetParent(core.transform, false);
        var sound = Host.Prefab("SoundManager");
        var mixer = new AudioMixer("Mixer");
        var groups = new List<AudioMixerGroup>();
        foreach (var name in MixerGroups) groups.Add(new AudioMixerGroup(mixer, name));
        Host.Set(sound.AddComponent<SoundManager>(), "outputMixerGroupList", groups);
        sound.transform.SetParent(core.transform, false);
        Host.RegisterResource("Core", core);

        Host.RegisterScene(SceneName.Loading, () =>
        {
            var go = new GameObject("LoadingManager");
            var gauge = new GameObject("LoadingGauge");
            gauge.AddComponent<Slider>().maxValue = 100;
            gauge.transform.SetParent(go.transform, false);
            go.AddComponent<LoadingManager>();
        });
    }

    /// <summary>Boots the game: Core.Init, then the first scene, "Loading".</summary>
    public static void Boot()
    {
        Host.Boot(SceneName.Loading, typeof(Core).Assembly);
    }
}
