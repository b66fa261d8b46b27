/*
 * Hide-in-front task driven in three callback-chained phases. Initialize stops movement and
 * selects the FRONT state. PlayPreAction walks for duration seconds, then fades out, shifts down
 * and scales up, and calls back when scaling ends. PlayAction jumps to HIDING_POS and fades back
 * in. PlayAfterAction repeats the walk, fade and shift from the hidden spot.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Alriria {

    // ゲーム中実行したい演出動作を管理するクラスを提供する.
    // 状態に合ったモーションの再生と操作制御の設定を行う.
    public class HideFrontTask : BaseTask
    {
        /// <summary>
        /// Offset used for the step into and out of the hiding spot.
        /// </summary>
        private readonly Vector2 MOVEMENT_POS = new Vector2(0.0f, -0.50f);
        /// <summary>
        /// Where the character sits while hidden.
        /// </summary>
        private readonly Vector2 HIDING_POS = new Vector2(0.0f, -2.0f);

        /// <summary>
        /// Fade-in time for PlayAction only; the fade-outs use twice the phase duration.
        /// </summary>
        const float FADE_DURATION = 0.25f;

        const float SCALE_RATE = 1.05f;

        /// <summary>
        /// Only cancelling and light on/off are allowed while hiding.
        /// </summary>
        public HideFrontTask(SearchCharaMotionController motion_ctrl, CharaOperationController operation_ctrl) : base(motion_ctrl, operation_ctrl)
        {
            this.CanActivateAction = false;
            this.CanCancalAction = true;
            this.CanChangeChara = false;
            this.CanChangeDirection = false;
            this.CanLightOnOff = true;
            this.CanOpenMenu = false;
            this.CanCallPauseMenu = false;
        }

        // モーション、操作系の状態を遷移する.
        public override void Initialize()
        {
            Debug.Log("ActionTask: 隠れる：手前");

            operationCtrl.SetDisableMove(true);

            // 適用するモーションは特にない.
            // 遷移するのみ.
            motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.FRONT);
        }

        public override void PlayPreAction(float duration, Action complete_callback = null)
        {
            // ごまかし：隠れる動作前に歩くモーションにする.
            motionCtrl.StartWalk(null);

            // The empty update makes this a plain timer of duration seconds.
            DOVirtual.Float(0.0f, 1.0f, duration, value =>
            {
            }).OnComplete(() =>
            {
                // The fade lasts twice as long as the scale that carries the callback. Example:
                // duration 0.5 fades over 1.0 s, but the callback fires at 0.5 s, mid-fade.
                motionCtrl.StartFade(false, duration * 2.0f, null);
                motionCtrl.StartMovement(MOVEMENT_POS, duration, null);
                motionCtrl.StartScale(SCALE_RATE, duration, complete_callback);
            });
        }

        public override void PlayAction(float duration, Action complete_callback = null)
        {
            // 位置セット(瞬時).
            motionCtrl.StartMovement(HIDING_POS, 0.0f, null);

            // Wait motion, eye pose and completion all wait until the 0.25 s fade-in ends.
            motionCtrl.StartFade(true, FADE_DURATION, () => 
            {
                motionCtrl.StartWait();
                motionCtrl.ChangeEye(playerStatus.CheckNowRunAway() ? "恐怖" : "見回す");

                complete_callback?.Invoke();
            });
        }

        public override void PlayAfterAction(float duration, Action complete_callback = null)
        {
            // ごまかし：隠れる動作前に歩くモーションにする.
            motionCtrl.StartWalk(null);

            DOVirtual.Float(0.0f, 1.0f, duration, value =>
            {
            }).OnComplete(() =>
            {
                motionCtrl.StartFade(false, duration * 2.0f, null);
                // Combined target offset (0, -2.5): the hiding spot plus the step.
                motionCtrl.StartMovement(this.HIDING_POS + this.MOVEMENT_POS, duration, null);
                motionCtrl.StartScale(SCALE_RATE, duration, complete_callback);
            });
        }

        public override void Pause() { }
        public override void Resume() { }
    }
}
