/*
 * Walk-into-background task. Initialize clears the keep-side flag, disables movement and selects
 * the BACK state. SetKeepSideMotion, called after Initialize, keeps a side-facing state and skips
 * the vertical offset. PlayAction walks for duration seconds, then fades out, offsets and shrinks
 * slightly, calling back when scaling ends.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Alriria {

    // ゲーム中実行したい演出動作を管理するクラスを提供する.
    // 状態に合ったモーションの再生と操作制御の設定を行う.
    public class MoveToBackTask : BaseTask
    {
        private readonly Vector2 MOVEMENT_POS = new Vector2(0.0f, 0.20f);
        private const float SCALE_RATE = 0.99f;

        /// <summary>
        /// Reset by Initialize, so SetKeepSideMotion must come after it; TaskFactory.GetTask runs
        /// Initialize on every fetch.
        /// </summary>
        bool isKeepSideMotion = false;

        public MoveToBackTask(SearchCharaMotionController motion_ctrl, CharaOperationController operation_ctrl) : base(motion_ctrl, operation_ctrl)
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
            Debug.Log("ActionTask: 奥へ移動");

            this.isKeepSideMotion = false;

            operationCtrl.SetDisableMove(true);

            // アリスモーション：奥歩き.
            motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.BACK);
        }

        /// <summary>
        /// Replaces the BACK state chosen by Initialize with the side state for the given
        /// direction.
        /// </summary>
        public void SetKeepSideMotion(GameDefine.SEARCH_CHARA_DIRECTION direction)
        {
            isKeepSideMotion = true;

            // 横モーションを継続させる.
            motionCtrl.ChangeMotionStateByDirection(direction);
        }

        public override void PlayAction(float duration, Action complete_callback = null)
        {
            // 歩くモーションにしておく.
            motionCtrl.StartWalk(null);

            // Empty update: this tween only delays the fade by duration seconds.
            DOVirtual.Float(0.0f, 1.0f, duration, value =>
            {
            }).OnComplete(() =>
            {
                motionCtrl.StartFade(false, duration, null);

                // Added after the fade has started, so scale and movement run 0.05 s longer.
                // Example: 0.3 s fades in 0.3 s and scales in 0.35 s, and the callback fires at
                // the end.
                duration += 0.05f;

                // With the side motion kept, only scale and fade change, not position.
                if (!isKeepSideMotion)
                {
                    motionCtrl.StartMovement(this.MOVEMENT_POS, duration, null);
                }

                motionCtrl.StartScale(SCALE_RATE, duration, complete_callback);
            });
        }

        public override void Pause() { }
        public override void Resume() { }
    }
}
