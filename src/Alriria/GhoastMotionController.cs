/*
 * Drives this character's stand and run animations with a 0.25 second cross-fade and keeps one
 * pending completion callback for the most recent ChangeMotionAnimation call. Awake builds the
 * holder, Initialize clears it, ChangeMotionAnimation stores the layer, state name and callback
 * and then forwards everything to the base class, and OnAnimatorStateFinish lets the holder fire
 * the callback when the reported layer and state match. Names are resolved against the
 * Search_Chara_06_01 base-layer enum; a call for a newer animation replaces any callback still
 * waiting.
 */
using System;
using Cymemex.Framework.Utility;
using UnityEngine;

namespace Alriria
{
    public class GhoastMotionController : BaseCharaMotionController
    {
        /// <summary>
        /// Remembers which layer and state id the single pending callback is waiting for.
        /// </summary>
        private class AnimationFinishActionData
        {
            private int layerIdx;
            private int stateId;
            private Action callback;

            public void Clear()
            {
                // The state id goes to -1 and the callback to null; layerIdx is left as is, which
                // does no harm because a match with no callback invokes nothing.
                this.stateId = -1;
                this.callback = null;
            }

            public void SetUp(int layer_idx, string state_name, Action complete_callback)
            {
                Debug.Log($"ワンショットアニメコールバック設定: layer_idx = {layer_idx}, state_name = {state_name}");
                this.layerIdx = layer_idx;
                this.callback = complete_callback;
                // When the name is not defined in the checked enum, the state id is reset to -1,
                // so no finishing state fires the new callback.
                if (Enum.IsDefined(typeof(Search_Chara_06_01Define.BASE_LAYER_STATE), state_name))
                {
                    Search_Chara_06_01Define.BASE_LAYER_STATE tmp;
                    Enum.TryParse(state_name, out tmp);
                    // The enum member's integer value becomes the id compared against the
                    // finishing state id in ProcCallback.
                    this.stateId = (int)tmp;
                }
                else
                {
                    this.stateId = -1;
                }
            }

            /// <summary>
            /// Fires only when both the layer and the state id match. The callback is cleared
            /// before it is invoked, so it fires at most once per SetUp.
            /// </summary>
            public void ProcCallback(int layer_idx, int state_id)
            {
                if (this.layerIdx == layer_idx && this.stateId == state_id)
                {
                    Action cb = this.callback;
                    this.callback = null;
                    cb?.Invoke();
                }
            }
        }

        private readonly string WAIT_ANIMATION_LABEL = "Stand";
        private readonly string WALK_ANIMATION_LABEL = "Run";
        /// <summary>
        /// Walk and run share the "Run" label; StartWalk forwards a callback and StartRun does not,
        /// but both play the same state.
        /// </summary>
        private readonly string RUN_ANIMATION_LABEL = "Run";

        private AnimationFinishActionData oneShotAnimationCallback;

        protected override void Awake()
        {
            this.oneShotAnimationCallback = new AnimationFinishActionData();
            base.Awake();
        }

        public override void Initialize()
        {
            this.oneShotAnimationCallback.Clear();
            base.Initialize();
        }

        public override void ChangeMotionAnimation(int layer_id, string animation_name, float cross_fade_duration, Action complete_callback = null)
        {
            // ワンショットアニメのコールバックの覚書.
            this.oneShotAnimationCallback.SetUp(layer_id, animation_name, complete_callback);

            // 基底のアニメーション決定処理を呼び出す.
            base.ChangeMotionAnimation(layer_id, animation_name, cross_fade_duration, complete_callback);
        }

        public override void StartWait()
        {
            ChangeCurrentMotionAnimation(this.WAIT_ANIMATION_LABEL, 0.25f);
        }

        public override void StartWalk(Action complete_callback = null)
        {
            ChangeCurrentMotionAnimation(this.WALK_ANIMATION_LABEL, 0.25f, complete_callback);
        }

        public override void StartRun()
        {
            ChangeCurrentMotionAnimation(this.RUN_ANIMATION_LABEL, 0.25f);
        }

        /// <summary>
        /// Finish reports are handled only by the one-shot holder; base.OnAnimatorStateFinish is
        /// not called.
        /// </summary>
        public override void OnAnimatorStateFinish(int layer_idx, int state_id)
        {
            this.oneShotAnimationCallback.ProcCallback(layer_idx, state_id);
        }
    }
}
