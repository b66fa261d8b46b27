/*
 * Runs a separate telephone screen with its own portrait and background controllers. Each show,
 * hide, move, scale, facial, color, action and lip request for an actor is forwarded unchanged.
 * Initialize and turning the screen off both reset portraits and background, so anything shown
 * during a call is gone the next time the screen opens. The lip request returns the portrait
 * controller's result to the caller.
 */
using Cymemex.Utils;

using System;

using UnityEngine;
using UnityEngine.UI;

namespace Alriria
{
    public class TelephoneScreenController : MonoBehaviour, IPosable
    {
        [SerializeField]
        private GameObject telephoneScreen = default;

        [SerializeField]
        private AdvPortraitController advPortraitCtrl = default;

        [SerializeField]
        private BackgroundController advBackgroundCtrl = default;

        public void Initialize()
        {
            // Initialize leaves both the screen child and this object inactive until
            // SetEnable(true).
            telephoneScreen.SetActive(false);
            advPortraitCtrl.Initialize();
            advBackgroundCtrl.ResetAll();

            gameObject.SetActive(false);
        }

        public void SetEnable(bool is_on)
        {
            // The object and the screen child are switched together. Turning on keeps the current
            // portraits and background, while turning off clears them after hiding.
            gameObject.SetActive(is_on);

            telephoneScreen.SetActive(is_on);

            if (is_on)
            {
                return;
            }

            advPortraitCtrl.RestAll();
            advBackgroundCtrl.ResetAll();
        }

        public void ShowBackGround(int bg_id, int transition_id, float duration, Action complete_callback)
        {
            // Transition id, duration and completion callback pass through untouched, and the
            // background controller decides when the callback runs.
            advBackgroundCtrl.ShowBackGround(bg_id, transition_id, duration, complete_callback);
        }

        public void HideBackGround(int transition_id, float duration, Action complete_callback)
        {
            advBackgroundCtrl.HideBackGround(transition_id, duration, complete_callback);
        }

        public void ShowChara(GameDefine.ACTOR actor, Vector2 offset, float duration)
        {
            advPortraitCtrl.Show(actor, offset, duration);
        }

        public void HideChara(GameDefine.ACTOR actor, float duration)
        {
            advPortraitCtrl.Hide(actor, duration);
        }

        public void ChangeFacial(GameDefine.ACTOR actor, string facial_type, GameDefine.SHOE_TYPE shoe_type, bool is_tear, bool is_sweat)
        {
            advPortraitCtrl.ChangeFacial(actor, facial_type, shoe_type, is_tear, is_sweat);
        }

        public void MoveChara(GameDefine.ACTOR actor, Vector2 destination, float duration)
        {
            advPortraitCtrl.Move(actor, destination, duration);
        }

        public void ScaleChara(GameDefine.ACTOR actor, float scale_rate, float duration)
        {
            advPortraitCtrl.Scale(actor, scale_rate, duration);
        }

        public void ActionChara(GameDefine.ACTOR actor, string motion_name)
        {
            advPortraitCtrl.Action(actor, motion_name);
        }

        public void ChangeColor(GameDefine.ACTOR actor, Color color)
        {
            advPortraitCtrl.ChangeColor(actor, color);
        }

        public bool SetLipMotion(GameDefine.ACTOR actor, bool is_begin, int voice_track_idx)
        {
            return advPortraitCtrl.SetLipMotion(actor, is_begin, voice_track_idx);
        }

        public void Pause()
        {
            // Only portraits are paused; background transitions are not touched here.
            advPortraitCtrl.Pause();
        }

        public void Resume()
        {
            advPortraitCtrl.Resume();
        }
    }
}
