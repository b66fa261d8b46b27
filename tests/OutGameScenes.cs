using System.Collections.Generic;
using System.Linq;
using Alriria;
using Cymemex.Framework;
using Cymemex.Framework.Localize;
using UnityEngine;

/// <summary>
/// The StaffRoll scene as the editor would have set it up (only the objects its code reads), and
/// the clips the sound manager plays on a track.
/// </summary>
public static class OutGameScenes
{
    public const string RollState = "StaffRoll";

    /// <summary>The names of the clips playing on a track of the sound manager ("BGM", "SE", ...).</summary>
    public static IEnumerable<string> Playing(string track)
    {
        var sm = Core.I.GetComponentInChildren<SoundManager>();
        return sm.transform.Find(track).GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name);
    }

    /// <summary>The notice: a CanvasGroup with a localized text under it.</summary>
    public static OpenExtraContentsNotificator Notice(Transform parent)
    {
        var go = ExtraScene.Child(parent, "OpenExtraContentsNotificator", typeof(CanvasGroup));
        ExtraScene.Child(go.transform, "Text", typeof(STMLocalizeText));
        return go.AddComponent<OpenExtraContentsNotificator>();
    }

    /// <summary>
    /// StaffRoll: the manager with the roll's Animator (its default state lasts roll_seconds) and
    /// the notice; Title, where it leads, as an empty scene.
    /// </summary>
    public static void RegisterStaffRoll(float roll_seconds)
    {
        Host.RegisterScene(SceneName.Title, () => { });
        Host.RegisterScene(SceneName.StaffRoll, () =>
        {
            var root = ExtraScene.Child(null, "StaffRollManager");
            var animator = ExtraScene.Child(root.transform, "StaffRoll", typeof(Animator)).GetComponent<Animator>();
            animator.SetStateLength(RollState, roll_seconds);
            animator.SetDefaultState(RollState);
            Notice(root.transform);
            root.AddComponent<StaffRollManager>();
        });
    }
}
