/*
 * Walking enemy task: turns the character sideways, starts the walk animation with no completion
 * callback, allows switching to chase, and does nothing on pause or resume.
 */
using Cymemex.Framework.Utility;
using UnityEngine;

namespace Alriria
{
    public class EnemyWalkTask : EnemyBaseTask
    {
        public EnemyWalkTask(EnemyCharaMotionController motion_ctrl, EnemyOperationController operation_ctrl, EnemyLightUpController lightup_ctrl) : base(motion_ctrl, operation_ctrl, lightup_ctrl)
        {
            this.CanChangeToChase = true;
        }

        public override void Initialize()
        {
            // The facing is set before the walk animation starts.
            this.motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.SIDE);
            this.motionCtrl.StartWalk(null);
        }

        public override void Pause()
        {
        }

        public override void Resume()
        {
        }
    }
}
