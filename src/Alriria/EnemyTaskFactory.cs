/*
 * Creates enemy AI tasks on demand, one per STATE, and caches each instance so later requests for
 * the same state reuse it. Every task gets the same three controllers passed to the constructor.
 * Each GetTask call initializes the returned task, whether it was just created or taken from the
 * cache, so callers always receive a task reset for a fresh start.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alriria
{
    public class EnemyTaskFactory
    {
        /// <summary>
        /// Every value listed here has its own case in GetTask that maps it to one task class.
        /// </summary>
        public enum STATE
        {
            WAIT,
            WALK,
            APPEAR, // 飛び出し
            CHASE,  // 追跡中
            SEARCH, // 探索中
            ATTACK, // 攻撃中

            PATROL, // 巡回
            AMBUSH, // 待ち伏せ
            LOOKINTO, // 覗き込み

            NECK_DROP,
            LOWER_WEAPN,
        }

        private EnemyCharaMotionController motionCtrl;
        private EnemyOperationController operationCtrl;
        private EnemyLightUpController lightupCtrl;

        /// <summary>
        /// One task instance per state per factory; fields a task keeps survive between uses unless
        /// its Initialize resets them.
        /// </summary>
        private Dictionary<STATE, EnemyBaseTask> taskCacheList = new Dictionary<STATE, EnemyBaseTask>();

        public EnemyTaskFactory(BaseCharaMotionController motion_ctrl, EnemyOperationController operation_ctrl, EnemyLightUpController lightup_ctrl)
        {
            // The `as` cast gives null when the given controller is not an
            // EnemyCharaMotionController, and that null is what each task then receives.
            this.motionCtrl = motion_ctrl as EnemyCharaMotionController;
            this.operationCtrl = operation_ctrl;
            this.lightupCtrl = lightup_ctrl;
        }

        public EnemyBaseTask GetTask(STATE state)
        {
            EnemyBaseTask task = null;
            // Only the first request for a state builds a task; the instance is then stored so
            // later requests skip the switch.
            if (!this.taskCacheList.TryGetValue(state, out task))
            {
                switch (state)
                {
                    case STATE.WAIT:
                        task = new EnemyWaitTask(this.motionCtrl, this.operationCtrl, this.lightupCtrl);
                        break;
                    case STATE.WALK:
                        task = new EnemyWalkTask(this.motionCtrl, this.operationCtrl, this.lightupCtrl);
                        break;
                    case STATE.APPEAR:
                        task = new EnemyAppearTask(this.motionCtrl, this.operationCtrl, this.lightupCtrl);
                        break;
                    case STATE.CHASE:
                        task = new EnemyChaseTask(this.motionCtrl, this.operationCtrl, this.lightupCtrl);
                        break;
                    case STATE.SEARCH:
                        task = new EnemySearchTask(this.motionCtrl, this.operationCtrl, this.lightupCtrl);
                        break;
                    case STATE.ATTACK:
                        task = new EnemyAttackTask(this.motionCtrl, this.operationCtrl, this.lightupCtrl);
                        break;
                    case STATE.PATROL:
                        task = new EnemyPatrolTask(this.motionCtrl, this.operationCtrl, this.lightupCtrl);
                        break;
                    case STATE.AMBUSH:
                        task = new EnemyAmbushTask(this.motionCtrl, this.operationCtrl, this.lightupCtrl);
                        break;
                    case STATE.LOOKINTO:
                        task = new EnemyLookIntoTask(this.motionCtrl, this.operationCtrl, this.lightupCtrl);
                        break;
                    case STATE.NECK_DROP:
                        task = new EnemyNeckDropTask(this.motionCtrl, this.operationCtrl, this.lightupCtrl);
                        break;
                    case STATE.LOWER_WEAPN:
                        task = new EnemyLowerWeaponTask(this.motionCtrl, this.operationCtrl, this.lightupCtrl);
                        break;
                }
                this.taskCacheList.Add(state, task);
            }
            // Runs on every call, cached tasks included: calling GetTask(STATE.WAIT) twice returns
            // the same object, initialized twice.
            task.Initialize();
            return task;
        }
    }
}
