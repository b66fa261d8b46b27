/*
 * Flee task. Unlike the other tasks it re-enables movement at RUNAWAY speed, and it shows scared
 * eyes. It then switches between run and wait animations as the move rate leaves and returns to
 * zero. isMoving limits each switch, and its breathing voice, to one per transition instead of
 * every call.
 */
using UnityEngine;

namespace Alriria {
    // ゲーム中実行したい演出動作を管理するクラスを提供する.
    // 状態に合ったモーションの再生と操作制御の設定を行う.
    public class RunTask : BaseTask
    {
        /// <summary>
        /// Cleared by Initialize, so the first positive move rate afterwards always starts the run.
        /// </summary>
        bool isMoving = false;

        public RunTask(SearchCharaMotionController motion_ctrl, CharaOperationController operation_ctrl) : base (motion_ctrl, operation_ctrl) 
        {
            this.CanActivateAction = false;
            this.CanCancalAction = false;
            this.CanChangeChara = false;
            // Direction changes and the pause menu are allowed while fleeing.
            this.CanChangeDirection = true;
            this.CanLightOnOff = true;
            this.CanOpenMenu = false;
            this.CanCallPauseMenu = true;
        }

        // モーション、操作系の状態を遷移する.
        public override void Initialize()
        {
            Debug.Log("ActionTask: 逃走");

            isMoving = false;

            motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.SIDE);
            motionCtrl.ChangeAnimationSpeed(1.0f);
            motionCtrl.PlayScaredEye();

            operationCtrl.SetDisableMove(false);
            // Needs the character parameters set on the operation controller, or this throws.
            operationCtrl.ChangeMoveSpeed(CharacterParameter.MOVE_STATE.RUNAWAY);
        }

        public override void Update()
        {
        }

        // 移動操作が入っているかどうか.
        public override void ProcMove(float move_rate)
        {
            // 停止.
            if(move_rate == 0.0f && isMoving)
            {
                // Stops only on exactly 0. A negative move_rate matches neither branch and leaves
                // the current animation playing.
                isMoving = false;
                
                motionCtrl.ChangeAnimationSpeed(1.0f);
                motionCtrl.StartWait();
                motionCtrl.PlayActionVoice(GameDefine.SEARCH_CHARA_ACTION_VOICE.BREATH_LESSNESS);
            }
            // 走る開始.
            else if(move_rate > 0.0f && !isMoving)
            {
                // Set before starting the run so later positive rates do not restart it or replay
                // the voice.
                isMoving = true;

                motionCtrl.StartRun();
                motionCtrl.PlayActionVoice(GameDefine.SEARCH_CHARA_ACTION_VOICE.BREATH_RUN);
            }
        }

        public override void Pause() { }
        public override void Resume() { }
    }
}
