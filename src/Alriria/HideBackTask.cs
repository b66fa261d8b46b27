/*
 * Hide-behind task. Initialize stops movement and selects the BACK motion state. PlayPreAction
 * starts a walk and calls back after duration seconds. PlayAction switches at once to a sitting
 * pose with a y offset and a smaller scale, and picks the eye pose from the run-away status.
 * PlayAfterAction moves to the FRONT state with the same offset and calls back after another
 * duration wait.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Alriria {

    // ゲーム中実行したい演出動作を管理するクラスを提供する.
    // 状態に合ったモーションの再生と操作制御の設定を行う.
    public class HideBackTask : BaseTask
    {
        /// <summary>
        /// Used by both PlayAction and PlayAfterAction.
        /// </summary>
        private readonly Vector2 MOVEMENT_POS_FOR_START_HIDE = new Vector2(0.0f, 0.70f);
        private readonly Vector2 MOVEMENT_POS_FOR_FINISH_HIDE = new Vector2(0.0f, 0.50f);

        const float FADE_DURATION = 1.0f;

        /// <summary>
        /// Applied with zero duration in PlayAction, so the shrink is instant.
        /// </summary>
        const float SCALE_RATE_FOR_HIDING_BACK = 0.90f;

        const float SCALE_RATE_FOR_FRONT = 1.05f;

        /// <summary>
        /// Only cancelling and light on/off are allowed while hiding.
        /// </summary>
        public HideBackTask(SearchCharaMotionController motion_ctrl, CharaOperationController operation_ctrl) : base(motion_ctrl, operation_ctrl)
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
            Debug.Log("ActionTask: 隠れる：奥");

            // Movement stays disabled after this task; nothing here turns it back on.
            operationCtrl.SetDisableMove(true);

            motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.BACK);
        }

        public override void PlayPreAction(float duration, Action complete_callback = null)
        {
            // 歩くモーションにしておく.
            motionCtrl.StartWalk(null);

            // The tween's update does nothing; it serves only as a timer of duration seconds.
            // Pause and Resume are empty, so the task does not pause this timer.
            DOVirtual.Float(0.0f, 1.0f, duration, value =>
            {
            }).OnComplete(() =>
            {
                complete_callback?.Invoke();
            });
        }

        public override void PlayAction(float duration, Action complete_callback = null)
        {
            // アリスモーション：しゃがむ　(向き：手前)の正面状態 を適用.
            motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.FRONT_SIT);
            // Switches without a cross fade, so the sitting pose appears in the same frame as the
            // state change.
            motionCtrl.StartWaitNoCrossFade();

            motionCtrl.StartMovement(MOVEMENT_POS_FOR_START_HIDE, 0.0f, null);
            motionCtrl.StartScale(SCALE_RATE_FOR_HIDING_BACK, 0.0f, null);

            // Reads playerStatus, which must have been set, as TaskFactory does before Initialize.
            motionCtrl.ChangeEye(playerStatus.CheckNowRunAway() ? "恐怖" : "見回す");

            // The callback is synchronous; duration is ignored in this phase.
            complete_callback?.Invoke();
        }

        public override void PlayAfterAction(float duration, Action complete_callback = null)
        {
            // アリスモーション：しゃがむ　(向き：手前).
            motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.FRONT);
            // 少しだけ移動.
            motionCtrl.StartMovement(MOVEMENT_POS_FOR_START_HIDE, 0.0f, null);

            // Another empty tween used as a duration timer before completion.
            DOVirtual.Float(0.0f, 1.0f, duration, value =>
            {
            }).OnComplete(() =>
            {
                complete_callback?.Invoke();
            });
        }

        /// <summary>
        /// Empty, so the timers above keep running during a pause.
        /// </summary>
        public override void Pause() { }
        public override void Resume() { }
    }
}
