/*
 * Creates action tasks on demand and caches one instance per STATE for reuse. Every GetTask call,
 * new or cached, runs Initialize before returning, which resets the task's fields and reapplies
 * its motion and movement settings. The motion controller is cast to SearchCharaMotionController
 * once in the constructor; any other type yields null, and every task receives that null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Alriria {
    public class TaskFactory
    {
        // タスクの種類.
        public enum STATE
        {
            WALK,
            RUN,
            HIDE_BACK,
            HIDE_FRONT,
            MOVETO_BACK,
            MOVETO_FRONT,
            OPEN_INVENTORY,
        }

        private SearchCharaMotionController motionCtrl = null;
        private CharaOperationController operationCtrl = null;
        private IPlayerStatusGetter statusGetter = null;       // ステータス取得.

        /// <summary>
        /// Holds one task per state for the factory's lifetime.
        /// </summary>
        private Dictionary<STATE, BaseTask> taskCacheList = new Dictionary<STATE, BaseTask>();

        public TaskFactory( BaseCharaMotionController motion_ctrl, CharaOperationController operation_ctrl, IPlayerStatusGetter getter )
        {
            this.motionCtrl = motion_ctrl as SearchCharaMotionController;
            this.operationCtrl = operation_ctrl;
            this.statusGetter = getter;
        }

        public BaseTask GetTask(STATE state)
        {
            BaseTask ret = null;
            if (!taskCacheList.TryGetValue(state, out ret))
            {
                // All seven named states have a case. A value outside the enum leaves ret null,
                // and the next call throws.
                switch (state)
                {
                    case STATE.WALK:            ret = new WalkTask(motionCtrl, operationCtrl);          break;
                    case STATE.RUN:             ret = new RunTask(motionCtrl, operationCtrl);           break;
                    case STATE.HIDE_FRONT:      ret = new HideFrontTask(motionCtrl, operationCtrl);     break;
                    case STATE.HIDE_BACK:       ret = new HideBackTask(motionCtrl, operationCtrl);      break;
                    case STATE.MOVETO_BACK:     ret = new MoveToBackTask(motionCtrl, operationCtrl);    break;
                    case STATE.MOVETO_FRONT:    ret = new MoveToFrontTask(motionCtrl, operationCtrl);   break;
                    case STATE.OPEN_INVENTORY:  ret = new OpenInventoryTask(motionCtrl, operationCtrl);   break;
                }

                // The getter is set before caching and before Initialize, so play methods that
                // read the player status can rely on it.
                ret.SetStatusGetter(this.statusGetter);
                taskCacheList.Add(state, ret);
            }

            // Also runs for cached tasks. Settings such as MoveToFrontTask.SetRunAway must
            // therefore be applied after GetTask, or they are cleared.
            ret.Initialize();
            return ret;
        }
    }
}
