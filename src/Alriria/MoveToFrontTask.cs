/*
 * Walk-toward-camera task. Initialize clears both flags, disables movement and selects the FRONT
 * state. The setters SetKeepSideMotion and SetRunAway must be called after Initialize to take
 * effect. PlayAction starts a walk with a fearful or normal eye pose, waits duration seconds, then
 * fades out, moves down and scales up, calling back when scaling ends.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Alriria {

    // ゲーム中実行したい演出動作を管理するクラスを提供する.
    // 状態に合ったモーションの再生と操作制御の設定を行う.
    public class MoveToFrontTask : BaseTask
    {
        /// <summary>
        /// Downward offset, skipped when the side motion is kept.
        /// </summary>
        private readonly Vector2 MOVEMENT_POS = new Vector2(0.0f, -1.40f);
        const float SCALE_RATE = 1.2f;

        /// <summary>
        /// Both flags are cleared by Initialize, which TaskFactory runs on every GetTask.
        /// </summary>
        bool isKeepSideMotion = false;
        bool isRunAway = false;

        public MoveToFrontTask(SearchCharaMotionController motion_ctrl, CharaOperationController operation_ctrl) : base(motion_ctrl, operation_ctrl)
        {
            this.CanActivateAction = false;
            this.CanCancalAction = false;
            this.CanChangeChara = false;
            this.CanChangeDirection = false;
            this.CanLightOnOff = true;
            this.CanOpenMenu = false;
            this.CanCallPauseMenu = false;
        }

        public override void Initialize()
        {
            Debug.Log("ActionTask: 手前へ移動");

            this.isKeepSideMotion = false;
            isRunAway = false;

            operationCtrl.SetDisableMove(true);

            // アリスモーション：手前歩き.
            motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.FRONT);
        }

        public override void PlayAction(float duration, Action complete_callback = null)
        {
            // 歩くモーションにしておく.
            motionCtrl.StartWalk(null);

            // 目線を変更.
            motionCtrl.ChangeEye(isRunAway ? "恐怖" : "通常");

            // Empty update: the tween only delays the fade by duration seconds.
            DOVirtual.Float(0.0f, 1.0f, duration, value =>
            {
            }).OnComplete(() =>
            {
                motionCtrl.StartFade(false, duration, null);

                // Example: duration 0.4 fades in 0.4 s, while movement and scale take 0.45 s;
                // completion follows the scale.
                duration += 0.05f;

                if (!isKeepSideMotion)
                {
                    motionCtrl.StartMovement(this.MOVEMENT_POS, duration, null);
                }

                motionCtrl.StartScale(SCALE_RATE, duration, () =>
                {
                    complete_callback?.Invoke();
                });
            });
        }

        public override void Pause() { }
        public override void Resume() { }

        /// <summary>
        /// Overrides the FRONT state set by Initialize with the side state for the given direction.
        /// </summary>
        public void SetKeepSideMotion(GameDefine.SEARCH_CHARA_DIRECTION direction)
        {
            isKeepSideMotion = true;

            // 横モーションを継続させる.
            motionCtrl.ChangeMotionStateByDirection(direction);
        }

        /// <summary>
        /// Read only at the start of PlayAction to choose the eye pose.
        /// </summary>
        public void SetRunAway(bool is_on)
        {
            isRunAway = is_on;
        }
    }
}
