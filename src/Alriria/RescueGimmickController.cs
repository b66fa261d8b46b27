/*
 * Runs a timed rescue scene with animated stills, a looping voice, and a scenario that starts once
 * the world time limit reaches a configured point. Initialize uses gimmick_param to decide whether
 * this is a first play. Play stores the time-limit interface, starts its count on a first play,
 * and starts the voice. LateUpdate then checks that interface every frame and starts the timeout
 * scenario once.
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
    /// "bg_016-plateform-normal" からはじまる
    /// ギミックを制御
    /// </summary>
    public class RescueGimmickController : BaseGimmickController, IAnimatorStateEventReceiver
    {
        /// <summary>
        /// startTime is the threshold compared with the world time limit, and scenarioLabel is the
        /// scenario played when that threshold is reached.
        /// </summary>
        [SerializeField]
        private TimeLimitEvent timeLimitEvent;
        [SerializeField, CustomLabel("アニメーションデータ")]
        private GimmickAnimationData animationData;

        private StillAnimatorController stillAnimatorCtrl = null;
        private IWorldTimeLimit worldTimeLimitInterface = null;
        private bool isFirstPlay = false;   //< 初回プレイかどうか = 初回時は制限時間カウント開始させる


        #region ライフサイクル
        protected override void Awake()
        {
            // MonoBehaviour初期化
            base.Awake();

            // スチル再生用アニメーションコントローラを取得
            stillAnimatorCtrl = GetComponentInChildren<StillAnimatorController>();
        }

        /// <summary>
        /// Runs every frame but does nothing until Play has stored an interface. For example, with
        /// startTime 30, a reading of 29 keeps waiting and a reading of 30 fires.
        /// </summary>
        private void LateUpdate()
        {
            if (worldTimeLimitInterface == null) return;

            // 制限時間内にクリアできれていない
            if (worldTimeLimitInterface.GetWorldTimeLimit() >= timeLimitEvent.startTime)
            {
                // 起動中は複数回発火しないように、制限時間の参照を破棄しておく
                worldTimeLimitInterface = null;

                // 専用のシナリオを開始する
                PlayScenario(timeLimitEvent.scenarioLabel);
            }
        }
        #endregion

        #region 他クラス通知メソッド
        /// <summary>
        /// For example, gimmick_param 1 marks a first play, while 0 or a negative value does not,
        /// so Play then leaves the count alone.
        /// </summary>
        public override void Initialize(int gimmick_param)
        {
            // 基底クラスの初期化処理
            base.Initialize(gimmick_param);

            // スチル再生用アニメコンの初期化
            stillAnimatorCtrl.Initialize(this);

            // 初回プレイかどうか
            isFirstPlay = gimmick_param > 0;
        }

        /// <summary>
        /// In still-view mode this returns before storing the interface, so the timeout never fires
        /// and no voice starts. A later Play call after a timeout stores the new interface and arms
        /// LateUpdate again.
        /// </summary>
        public override void Play(IWorldTimeLimit world_timelimit_interface)
        {
            // エクストラ用なら何もしない
            if (extraMode == GameDefine.EXTRA_MODE.STILL_VIEW) return;

            // 時制限情報を格納
            worldTimeLimitInterface = world_timelimit_interface;
            // 初回時は制限時間カウントを開始させる
            if (isFirstPlay)
            {
                worldTimeLimitInterface?.StartWorldTimeLimitCount();
            }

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
        /// The timeout scenario also goes through this override, so the voice pauses for it too. On
        /// completion the voice restarts before the caller's callback runs.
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
            // Starts the looked-up state on its layer with its cross-fade time.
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
