/*
 * Drives a still-animation gimmick that advances only through animator states. Awake finds a
 * StillAnimatorController on this object or a child, and Initialize passes this controller to it,
 * so Awake must have run first. PlayStillAction turns an actor and an animation name into a layer,
 * a state and a cross-fade time using the serialized animation data, then starts that state. In
 * the extra still-view mode the L and R buttons step to the previous or next animation.
 */
using UnityEngine;
using DG.Tweening;
using Malee;
using Malee.List;
using NaughtyAttributes;


namespace Alriria
{
    /// <summary>
    /// "bg_015-lastDoor-negai" からはじまる
    /// アニメーションのみで進行／スチル再生用ギミックを制御
    /// </summary>
    public class AnimationOnlyGimmickController : BaseGimmickController, IAnimatorStateEventReceiver
    {
        /// <summary>
        /// Lookup table that maps an actor plus an animation name to an animator layer index, a
        /// state name and a cross-fade time.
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

        public override void PlayStillAction(GameDefine.ACTOR target, string animation_name)
        {
            // キャラのアニメーション名からデータを取得
            var animation_data = animationData.GetAnimationData(target, animation_name);
            // If the lookup returns null for this actor and name pair, nothing plays and nothing
            // is logged.
            if (animation_data == null) return;

            // エキストラスチルモード時は対象のレイヤーウエイトを忘れずに変更
            if (extraMode == GameDefine.EXTRA_MODE.STILL_VIEW)
            {
                // The layer weight is switched on only in still-view mode; in other modes the
                // target layer keeps whatever weight it already has.
                stillAnimatorCtrl.SetLayerWeight(animation_data.layerIdx, true);
            }

            Debug.Log($"スチルアクション：{target} : {animation_name} => layer: {animation_data.layerIdx}, state: {animation_data.stateName}");
            stillAnimatorCtrl.StartAnimation(animation_data.layerIdx, animation_data.stateName, animation_data.crossFadeTime);
        }

        public override void ChangeStill(string target, string animation_name)
        {
        }

        #endregion

        #region インターフェースメソッド

        public override void NotifyPushL()
        {
            // Outside still-view mode the L button does nothing here, and the same holds for R
            // below.
            if (extraMode == GameDefine.EXTRA_MODE.STILL_VIEW)
            {
                AnimationChangeToPrev();
            }
        }
        public override void NotifyPushR()
        {
            if (extraMode == GameDefine.EXTRA_MODE.STILL_VIEW)
            {
                AnimationChangeToNext();
            }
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
