/*
 * Timed gimmick. After Play, LateUpdate adds elapsed time and, once it reaches the startTime of
 * the next TimeLimitEvent, fires that event. Firing pauses the timer, applies the damage strength,
 * reserves the next voice entry and plays the event's scenario. The scenario's finish callback
 * resumes the timer. The PlayScenario override stops the voice during any scenario and restarts it
 * afterwards. ChangeTimeLimitState lets outside code restart or jump the timer, and still-view
 * mode freezes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Cymemex.Framework;
using Cymemex.Framework.Scenario;
using Cymemex.Utils;

namespace Alriria{
    public class TimeLimitGimmickController : BaseGimmickController, IAnimatorStateEventReceiver{
        /// <summary>
        /// イベント・発生時間一覧
        /// </summary>
        [SerializeField]
        private List<TimeLimitEvent> timeLimitEventList;

        [SerializeField, CustomLabel("アニメーションデータ")]
        private GimmickAnimationData animationData;

        int timeLimitEventIdx;


        StillAnimatorController stillAnimatorCtrl;
        DamageEffectController damageEffCtrl;

        /// <summary>
        /// Counts elapsed seconds upward from 0, not time remaining.
        /// </summary>
        float timeLimit;

        bool isProcTimeLimit;

        bool isPauseTimeLimit;

        protected override void Awake(){
            base.Awake();

            stillAnimatorCtrl = GetComponentInChildren<StillAnimatorController>();

            // ダメージ演出のコントローラを取得
            damageEffCtrl = GetComponentInChildren<DamageEffectController>();
        }

        void LateUpdate(){
            // 制限時間が経過しているかのチェック
            if(!isProcTimeLimit){
                return;
            }
            if(extraMode == GameDefine.EXTRA_MODE.STILL_VIEW){
                return;
            }
            if(isPauseTimeLimit){
                return;
            }
            // Once the list is used up, processing turns off.
            if(timeLimitEventIdx >= timeLimitEventList.Count){
                isProcTimeLimit = false;
                return;
            }

            timeLimit += Time.deltaTime;

            // 制限時間のイベントの開始時間を超えているか判定
            if(timeLimit >= timeLimitEventList[timeLimitEventIdx].startTime){
                // The timer stays paused until the scenario's finish callback clears this flag.
                isPauseTimeLimit = true;
                
                // ダメージ演出を再生
                damageEffCtrl?.SetDamageStrength(timeLimitEventList[timeLimitEventIdx].damageRate);

                // シナリオを再生
                voiceCtrl?.ChangeDataIdx(timeLimitEventIdx+1);
                // Event k reserves voice entry k+1, so entry 0 plays before the first event.
                // PlayScenario stops the voice, and its restart after the scenario loads the old
                // entry, sees the reservation and switches.
                PlayScenario(timeLimitEventList[timeLimitEventIdx].scenarioLabel, false, ()=>{
                    isPauseTimeLimit = false;
                });

                // At most one event fires per frame.
                timeLimitEventIdx++;
                if(timeLimitEventIdx >= timeLimitEventList.Count){
                    isProcTimeLimit = false;
                }
            }
        }


        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize(int gimmick_param){
            // 自身に関する処理を初期化
            base.Initialize(gimmick_param);

            // Registers this gimmick as the receiver for every StateController on the child still
            // animator.
            stillAnimatorCtrl.Initialize(this);

            // ダメージ演出の初期化
            damageEffCtrl?.Initialize();

            // Resets the timer and event index without starting them; Play starts processing.
            timeLimit = 0f;
            timeLimitEventIdx = 0;
            isProcTimeLimit = false;
            isPauseTimeLimit = false;
        }

        public override void Play(IWorldTimeLimit world_timelimit_interface){
            isProcTimeLimit = true;
            voiceCtrl?.StartPlayVoice();
        }

        public override void Finish(){
            voiceCtrl?.StopVoice();
            base.Finish();
        }

        public override bool DoCancel(){
            voiceCtrl?.StopVoice();
            return base.DoCancel();
        }

        // アニメーション再生
        public override void PlayStillAction(GameDefine.ACTOR target, string animation_name){
            // Resolves the actor and animation name to a layer, state and cross-fade time.
            var data = animationData.GetAnimationData(target, animation_name);
            Debug.Log($"スチルアクション：{target} : {animation_name} => layer: {data.layerIdx}, state: {data.stateName}");
            stillAnimatorCtrl.StartAnimation(data.layerIdx, data.stateName, data.crossFadeTime);
        }

        public override void ChangeStill(string target, string animation_name){
        }

        public override void ChangeTimeLimitState(GameDefine.TIMELIMIT_STATE timelimit_state, float new_time){
            Debug.Log($"スチルギミック：制限時間状態変更 => {timelimit_state} : new_time = {new_time}");

            switch(timelimit_state){
                // STOP restarts the elapsed time from 0 but keeps the event index. Example: after
                // event 1 has fired, event 2's startTime is measured from now.
                case GameDefine.TIMELIMIT_STATE.STOP:
                    // 次の制限時間開始
                    timeLimit = 0f;                 // 経過時間のリセット
                    isProcTimeLimit = true;
                    break;

                case GameDefine.TIMELIMIT_STATE.CHANGE_TIME:
                    // 指定した時間に遷移する場合
                    timeLimit = new_time;           // 指定時間に設定
                    // Skips every remaining event whose startTime is at or before the new time.
                    // Example: startTimes [10, 20, 30], index 0 and new_time 25 give index 2, so
                    // the event at 30 fires next. Processing is left in its current on/off state.
                    for(int i=timeLimitEventIdx; i<timeLimitEventList.Count; i++){
                        if(timeLimitEventList[i].startTime <= timeLimit){
                            timeLimitEventIdx++;
                        }
                    }

                    voiceCtrl?.ChangeDataIdx(timeLimitEventIdx+1);

                    break;

                // Any other state stops the timer.
                default:
                    isProcTimeLimit = false;
                    break;
            }

        }

        /// <summary>
        /// The voice is silent while the scenario plays. When it ends, the voice restarts before
        /// the caller's callback runs.
        /// </summary>
        protected override void PlayScenario(string scenario_label, bool is_force_play, Action finish_callback){
			voiceCtrl?.StopVoice();
            base.PlayScenario(scenario_label, is_force_play, ()=>{
                // 再生終了後のケアコード
                voiceCtrl?.StartPlayVoice();
                
                finish_callback?.Invoke();

            });
        }

        public override void Pause(){
            base.Pause();

            // Sets the same isPauseTimeLimit flag that LateUpdate sets while an event scenario
            // plays.
            isPauseTimeLimit = true;
        }

        public override void Resume(){
            base.Resume();

            isPauseTimeLimit = false;
        }


		#region アニメーション状態通知
		/// <summary>
		/// ステートに入った初回のアップデート開始
		/// </summary>
		public void OnAnimatorStateEnter(int layer_idx, int state_id){
		}

		/// <summary>
		/// ステートの更新中
		/// </summary>
		public void OnAnimatorStateUpdate(int layer_idx, int state_id, int frame_count){
		}

		/// <summary>
		/// ステート更新終了（未終了のアニメーションは呼ばれない）
		/// </summary>
		public void OnAnimatorStateFinish(int layer_idx, int state_id){
		}

		/// <summary>
		/// ステート終了
		/// </summary>
		public void OnAnimatorStateExit(int layer_idx, int state_id){
		}
		#endregion
    }
}
