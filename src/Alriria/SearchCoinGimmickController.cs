/*
 * Runs a scene gimmick that plays character still animations while a voice track loops in the
 * background. Play starts the voice, and Finish and DoCancel stop it and then defer to the base
 * class. Any scenario launched through PlayScenario stops the voice and, from its completion
 * callback, starts the voice again before the caller's callback. The StillAnimatorController found
 * in Awake plays still actions looked up in the serialized animation data, and Initialize prepares
 * it.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Malee;
using Malee.List;
using NaughtyAttributes;

namespace Alriria
{
    /// <summary>
    /// "bg_019-doakeanagappa" からはじまる
    /// ギミックを制御
    /// </summary>
    public class SearchCoinGimmickController : BaseGimmickController, IAnimatorStateEventReceiver
    {
        /// <summary>
        /// Entries keyed by actor and animation name, each supplying a layer index, a state name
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

        /// <summary>
        /// Only the voice loop is started here. The world time-limit interface goes unused.
        /// </summary>
        public override void Play(IWorldTimeLimit world_timelimit_interface)
        {
            // 音声再生開始＆ループ
            voiceCtrl?.StartPlayVoice();
        }

        public override void Finish()
        {
            // 音声停止
            voiceCtrl?.StopVoice();

            // 基底を続ける
            base.Finish();
        }

        /// <summary>
        /// The voice stops first, and the base method's result is returned as is.
        /// </summary>
        public override bool DoCancel()
        {
            // 音声停止
            voiceCtrl?.StopVoice();

            // 基底を続ける
            return base.DoCancel();
        }
        #endregion

        #region シナリオ再生
        /// <summary>
        /// Wraps the caller's callback so the voice comes back when the scenario ends. The caller's
        /// callback runs after the restart and is skipped if it is null.
        /// </summary>
        protected override void PlayScenario(string scenario_label, bool is_force_play = false, Action finish_callback = null)
        {
            // 音声止める
            voiceCtrl?.StopVoice();

            // 基底側呼び出し
            base.PlayScenario(scenario_label, is_force_play, () =>
            {
                // 音声再開
                voiceCtrl?.StartPlayVoice();

                finish_callback?.Invoke();
            });
        }
        #endregion

        #region スチルアクション再生
        public override void PlayStillAction(GameDefine.ACTOR target, string animation_name)
        {
            // キャラのアニメーション名からデータを取得
            var animation_data = animationData.GetAnimationData(target, animation_name);

            Debug.Log($"スチルアクション：{target} : {animation_name} => layer: {animation_data.layerIdx}, state: {animation_data.stateName}");
            // Plays the state on the entry's layer with its cross-fade time. No layer weight is
            // changed.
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
