/*
 * Abstract base for a character action task. It holds the motion and operation controllers passed
 * at construction and a status getter set afterwards. It exposes permission flags that each
 * subclass fixes in its constructor. The play methods default to calling their completion callback
 * straight away, so code waiting on one is never left hanging.
 */
using System;
using UnityEngine;
using Cymemex.Utils;

namespace Alriria {

    // ゲーム中実行したい演出動作を管理するクラスを提供する.
    // 状態に合ったモーションの再生と操作制御の設定を行う.
    public abstract class BaseTask : IPosable
    {
        protected SearchCharaMotionController motionCtrl;
        protected BaseOperationController operationCtrl;
        /// <summary>
        /// Null until SetStatusGetter; subclasses that read it in their play methods depend on it
        /// being set first.
        /// </summary>
        protected IPlayerStatusGetter playerStatus;

        public BaseTask(SearchCharaMotionController motion_ctrl, BaseOperationController operation_ctrl)
        {
            motionCtrl = motion_ctrl;
            operationCtrl = operation_ctrl;
        }

        public void SetStatusGetter(IPlayerStatusGetter getter)
        {
            playerStatus = getter;
        }

        public abstract void Initialize();

        public virtual void Update() { }

        public virtual void ProcMove(float move_rate) { }

        /// <summary>
        /// Immediate completion is the default for all three play phases.
        /// </summary>
        public virtual void PlayPreAction(float duration, Action complete_callback = null) { complete_callback?.Invoke(); }

        public virtual void PlayAction(float duration, Action complete_callback = null) { complete_callback?.Invoke(); }

        public virtual void PlayAfterAction(float duration, Action complete_callback = null) { complete_callback?.Invoke(); }

        public abstract void Pause();

        public abstract void Resume();

        /// <summary>
        /// Each flag stays false unless a subclass constructor sets it.
        /// </summary>
        public bool CanChangeDirection { get; protected set; }
        public bool CanActivateAction { get; protected set; }
        public bool CanCancalAction { get; protected set; }
        public bool CanChangeChara { get; protected set; }
        public bool CanLightOnOff { get; protected set; }
        public bool CanOpenMenu { get; protected set; }
        public bool CanCallPauseMenu { get; protected set; }
    }
}
