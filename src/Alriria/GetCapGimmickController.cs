/*
 * Plays character still animations for a scene gimmick. Awake looks for a StillAnimatorController
 * on this object or a child, and Initialize prepares it with this controller, so the component
 * must exist before Initialize is called. PlayStillAction turns an actor and an animation name
 * into a layer index, a state name and a cross-fade time from the serialized animation data, then
 * starts that state. ChangeStill and the animator state callbacks do nothing.
 */
using UnityEngine;
using DG.Tweening;
using Malee;
using Malee.List;
using NaughtyAttributes;

namespace Alriria
{
    /// <summary>
    /// "bg_018-offeringTable-start" からはじまる
    /// ギミックを制御
    /// </summary>
    public class GetCapGimmickController : BaseGimmickController, IAnimatorStateEventReceiver
    {
        /// <summary>
        /// Serialized table read by PlayStillAction. Each entry gives a layer index, a state name
        /// and a cross-fade time.
        /// </summary>
        [SerializeField, CustomLabel("アニメーションデータ")]
        private GimmickAnimationData animationData;

        private StillAnimatorController stillAnimatorCtrl = null;


        #region ライフサイクル
        protected override void Awake()
        {
            // MonoBehaviour初期化
            base.Awake();

            // スチル再生用アニメーションコントローラを取得
            stillAnimatorCtrl = GetComponentInChildren<StillAnimatorController>();
        }
        #endregion

        #region 他クラス通知メソッド
        public override void Initialize(int gimmick_param)
        {
            // 基底クラスの初期化処理
            base.Initialize(gimmick_param);

            // スチル再生用アニメコンの初期化
            stillAnimatorCtrl.Initialize(this);
        }


        #endregion

        #region スチルアクション再生
        public override void PlayStillAction(GameDefine.ACTOR target, string animation_name)
        {
            // キャラのアニメーション名からデータを取得
            var animation_data = animationData.GetAnimationData(target, animation_name);

            Debug.Log($"スチルアクション：{target} : {animation_name} => layer: {animation_data.layerIdx}, state: {animation_data.stateName}");
            // Starts the state on its layer with the entry's cross-fade time.
            stillAnimatorCtrl.StartAnimation(animation_data.layerIdx, animation_data.stateName, animation_data.crossFadeTime);
        }
        #endregion


        #region スチル差し替え再生
        public override void ChangeStill(string target, string animation_name)
        {
        }
        #endregion


        #region "IAnimatorStateEventReceiver" の実装

        public void OnAnimatorStateEnter(int layer_idx, int state_id)
        {
        }

        public void OnAnimatorStateUpdate(int layer_idx, int state_id, int frame_count)
        {
        }

        public void OnAnimatorStateFinish(int layer_idx, int state_id)
        {
        }

        public void OnAnimatorStateExit(int layer_idx, int state_id)
        {
        }
        #endregion
    }
}
