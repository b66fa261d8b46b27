/*
 * Idle enemy task: turns the character to face front, starts the wait animation, allows switching
 * to chase, and does nothing on pause or resume.
 */
using Cymemex.Framework.Utility;
using UnityEngine;

namespace Alriria
{
    public class EnemyWaitTask : EnemyBaseTask
    {
        public EnemyWaitTask(EnemyCharaMotionController motion_ctrl, EnemyOperationController operation_ctrl, EnemyLightUpController lightup_ctrl) : base(motion_ctrl, operation_ctrl, lightup_ctrl)
        {
            this.CanChangeToChase = true;
        }

        public override void Initialize()
        {
            // The facing is set before the wait animation starts.
            this.motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.FRONT);
            this.motionCtrl.StartWait();
        }

        public override void Pause()
        {
        }

        public override void Resume()
        {
        }
    }
}
