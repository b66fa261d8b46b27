/*
 * Inventory-opening task that only sets up state. Initialize halts movement and sets the WAIT
 * motion state, a looking-around eye pose and a thinking voice. The three play methods are
 * inherited, so each calls back at once.
 */
using UnityEngine;
using DG.Tweening;

namespace Alriria {
    // ゲーム中実行したい演出動作を管理するクラスを提供する.
    // 状態に合ったモーションの再生と操作制御の設定を行う.
    public class OpenInventoryTask : BaseTask
    {
        const float FADE_DURATION = 0.25f;

        /// <summary>
        /// Only light on/off stays allowed while the inventory is open.
        /// </summary>
        public OpenInventoryTask(SearchCharaMotionController motion_ctrl, CharaOperationController operation_ctrl) : base(motion_ctrl, operation_ctrl)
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
            Debug.Log("ActionTask: インベントリを開く");

            // Movement stays blocked after this; this class never re-enables it.
            operationCtrl.SetDisableMove(true);             // 移動停止
            motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.WAIT);    // 待機モーション
            motionCtrl.ChangeEye("見回す");
            motionCtrl.PlayActionVoice(GameDefine.SEARCH_CHARA_ACTION_VOICE.WAIT_THINKING);
        }
        public override void Pause() { }
        public override void Resume() { }
    }
}
