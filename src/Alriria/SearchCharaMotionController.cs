/*
 * Plays the search character's animations and voices. It picks wait, walk, event walk or run
 * states, applies eye and lip poses from game data, switches the light layer, moves the light-arm
 * float and forwards voice calls to a MotionVoiceController. It keeps exactly one pending
 * completion: ChangeMotionAnimation records the layer, state and callback, and
 * OnAnimatorStateFinish fires and clears that record when the animator reports a matching finished
 * state. A newer request overwrites any earlier pending callback, so only the latest
 * ChangeMotionAnimation call can complete through this path.
 */
using DG.Tweening;
using NaughtyAttributes;
using Cymemex.Framework;
using Cymemex.Utils;
using System;
using System.Linq;
using UnityEngine;

namespace Alriria
{
    /// <summary>
    /// 調査パートの自キャラ制御ポート
    /// </summary>
    public class SearchCharaMotionController : BaseCharaMotionController, IPosable, IAnimatorStateEventReceiver
    {
        #region FIELD
        /// <summary>
        /// ChangeLightAngle writes this parameter through a tween, and OnReceiveLightAngleRate
        /// writes it directly.
        /// </summary>
        private readonly string LIGHT_ARM_MOTION_PARAM_NAME = "UpDownRate";     // ライト腕の上げ下げアニメーション先パラメータ名

        private readonly string WAIT_ANIMATION_LABEL = "Wait";                  // 待機状態アニメーションのラベル
        private readonly string WALK_ANIMATION_LABEL = "Walk";                  // 歩行状態アニメーションのラベル
        /// <summary>
        /// StartWalk keeps this label when it was the previous motion, so a special walk continues
        /// across later walk requests.
        /// </summary>
        private readonly string EVENT_WALK_ANIMATION_LABEL = "EventWalk";       // 歩行状態アニメーションのラベル
        private readonly string RUN_ANIMATION_LABEL = "Run";                    // 走行モードアニメーションのラベル

        AnimationFinishActionData oneShotAnimationCallback;         // 1回きりアニメーションの終了時処理データ

        MotionVoiceController motionVoiceCtrl;                      // モーション音声コントローラ
        #endregion

        /// <summary>
        /// 初期化前処理
        /// </summary>
        protected override void Awake()
        {
            oneShotAnimationCallback = new AnimationFinishActionData();

            base.Awake();

            motionVoiceCtrl = GetComponent<MotionVoiceController>();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            // 終了時コールバック初期化
            oneShotAnimationCallback.Clear();

            // The pending callback is dropped before base initialization, so a callback registered
            // earlier cannot fire afterwards.
            base.Initialize();
        }

        /// <summary>
        /// ライトのオンオフ
        /// </summary>
        /// <param name="is_on">ライトがオンか</param>
        public void SetUsingLightAnimation(bool is_on)
        {
            // ライト状態を切り替えるレイヤー番号
            var LAYER_ID_OF_LIGHT = 1;

            // ライトの状態変更
            var lightUporDownName =
                (is_on ? Chara_Search_01_01Define.LIGHTUPDOWN_STATE.LightUpDown : Chara_Search_01_01Define.LIGHTUPDOWN_STATE.Empty)
                .ToString();

            // ここでライト状態の変更をリクエストしている。
            animatorCtrlList.First(x => x.gameObject.activeInHierarchy)
                .StartAnimation(LAYER_ID_OF_LIGHT, lightUporDownName, 0.25f);
        }

        /// <summary>
        /// 指定した目標状態のアニメーションを再生開始
        /// </summary>
        /// <param name="layer_id">レイヤーID</param>
        /// <param name="animation_name">アニメーション状態名</param>
        /// <param name="cross_fade_duration">クロスフェードにかける時間</param>
        /// <param name="complete_callback">状態アニメーション終了時コールバック</param>
        public override void ChangeMotionAnimation(int layer_id, string animation_name, float cross_fade_duration, Action complete_callback = null)
        {
            // Overwrites any earlier pending callback, then hands the same callback to the base
            // class as well.
            oneShotAnimationCallback.SetUp(layer_id, animation_name, complete_callback);
            base.ChangeMotionAnimation(layer_id, animation_name, cross_fade_duration, complete_callback);
        }

        /// <summary>
        /// 待機モーションの再生開始
        /// </summary>
        public override void StartWait()
        {
            ChangeCurrentMotionAnimation(WAIT_ANIMATION_LABEL, 0.25f);
        }

        /// <summary>
        /// Same as StartWait but switches with zero cross-fade.
        /// </summary>
        public void StartWaitNoCrossFade()
        {
            ChangeCurrentMotionAnimation(WAIT_ANIMATION_LABEL, 0);
        }

        /// <summary>
        /// 歩行モーションの再生開始
        /// </summary>
        public override void StartWalk(Action complete_callback = null)
        {
            // 前の状態が特別歩行なら特別歩行にする
            var next_animation_label =
                (preMotionName.Equals(EVENT_WALK_ANIMATION_LABEL)) ?
                    EVENT_WALK_ANIMATION_LABEL : WALK_ANIMATION_LABEL;

            ChangeCurrentMotionAnimation
                (next_animation_label, 0.25f, complete_callback);
        }

        /// <summary>
        /// 走行モーションの待機モーションの再生開始
        /// </summary>
        public override void StartRun()
        {
            ChangeCurrentMotionAnimation(RUN_ANIMATION_LABEL, 0.25f);
        }

        /// <summary>
        /// 表情の目の変更
        /// </summary>
        /// <param name="pose_name">表情の名前</param>
        public void ChangeEye(string pose_name)
        {
            // Eye poses go straight to the matching animator and register no completion, so they
            // leave any pending callback untouched.
            var animator_ctrl = animatorCtrlList
                .FirstOrDefault(x => x.MotionState == CurrentMotionState);
            
            var motion_data = Core.I.App.gameDataModel.GetSearchCharaEyePoseData(pose_name);
            animator_ctrl.StartAnimation(motion_data.layer, motion_data.animationName, motion_data.blendTime);
        }
        
        /// <summary>
        /// Plays the look-around eye data, then returns to the normal eye data once the animator
        /// reports that the look-around state finished.
        /// </summary>
        public void PlayLookAround()
        {
            var data_model = Core.I.App.gameDataModel;

            var motion_data = data_model.GetSearchCharaEyePoseData("見回す");
            var eye_open_data = data_model.GetSearchCharaEyePoseData("通常");

            ChangeMotionAnimation(motion_data.layer, motion_data.animationName, motion_data.blendTime,
                () =>
                {
                    // This runs from ProcCallback after the record was cleared, so setting up this
                    // second animation survives that clear.
                    ChangeMotionAnimation(eye_open_data.layer, eye_open_data.animationName, eye_open_data.blendTime, null);
                });
        }
        
        /// <summary>
        /// Unlike ChangeEye, this goes through ChangeMotionAnimation, so it replaces any pending
        /// completion with a null callback.
        /// </summary>
        public void PlayScaredEye()
        {            
            var motion_data = Core.I.App.gameDataModel.GetSearchCharaEyePoseData("恐怖");
            ChangeMotionAnimation(motion_data.layer, motion_data.animationName, motion_data.blendTime);
        }
        

        /// <summary>
        /// 表情の口の変更
        /// </summary>
        /// <param name="pose_name">表情の名前</param>
        public void ChangeLip(string pose_name)
        {
            // Lip poses also bypass the completion record and go straight to the matching
            // animator.
            var animator_ctrl = animatorCtrlList
                .FirstOrDefault(x => x.MotionState == CurrentMotionState);
            
            var motion_data = Core.I.App.gameDataModel.GetSearchCharaLipPoseData(pose_name);
            animator_ctrl.StartAnimation(motion_data.layer, motion_data.animationName, motion_data.blendTime);
        }

        #region LIGHT ARM
        /// <summary>
        /// ライト腕の高さ変更
        /// </summary>
        /// <param name="to">現在のキャラの状態</param>
        public void ChangeLightAngle(float to)
        {
            var target = animatorCtrlList.First(x => x.MotionState == CurrentMotionState);

            if (target != null)
            {
                // The tween starts from the parameter's present value and runs for 0.25 s toward
                // the target, for example from 0.2 up to 0.8.
                float angle = target.GetFloatValue(LIGHT_ARM_MOTION_PARAM_NAME);

                DOTween.To(() => angle, (float val) =>
                {
                    // アニメーションのFloatパラメータを書き換える
                    angle = val;
                    // Each tween step writes to the animator captured at call time, even if the
                    // motion state changes while the tween runs.
                    target.SetFloatValue(LIGHT_ARM_MOTION_PARAM_NAME, angle);
                }, to, 0.25f);
            }
        }
        #endregion


        #region AUIDO API
        /// <summary>
        /// 行動音声のループボイスの再生可否
        /// </summary>
        /// <param name="is_on">再生可否</param>
        public override void SetActionVoicePlayable(bool is_on)
        {
            // 状態がOFFのときの音声を有効にする
            motionVoiceCtrl.SetRepeatable(is_on);
        }

        /// <summary>
        /// 行動音声を再生
        /// </summary>
        /// <param name="type">再生するボイスの行動タイプ</param>
        public override void PlayActionVoice(GameDefine.SEARCH_CHARA_ACTION_VOICE type)
        {
            // 指定した行動タイプに当たる音声を再生
            motionVoiceCtrl.PlayVoice(type);
        }

        /// <summary>
        /// 再生中の音声を停止
        /// </summary>
        public override void StopActionVoice()
        {
            motionVoiceCtrl.StopVoice();
        }
        #endregion


        /// <summary>
        /// システム処理へ角度の情報を送る
        /// </summary>
        /// <param name="rate">角度の情報</param>
        public void OnReceiveLightAngleRate(float rate)
        {
            // Sets the rate at once without tweening. The handy lights' angle reports arrive here.
            animatorCtrlList
                .First(x => x.MotionState == CurrentMotionState)?
                .SetFloatValue(LIGHT_ARM_MOTION_PARAM_NAME, rate);
        }

        #region INTERFACE IPausable
        /// <summary>
        /// 調査シーン表示この場合は移動制御処理を無効にしてポップアップを表示する
        /// </summary>
        public override void Pause()
        {
            base.Pause();

            motionVoiceCtrl.Pause();
        }

        /// <summary>
        /// 調査シーン再開ポーズ解除時は元の状態に戻す
        /// </summary>
        public override void Resume()
        {
            base.Resume();

            motionVoiceCtrl.Resume();
        }
        #endregion

        #region INTERFACE ISTATEMOTIONRECEIVER
        /// <summary>
        /// アニメーションのステート終了時のフック
        /// </summary>
        /// <param name="layer_idx">終了したステートのレイヤー番号</param>
        /// <param name="state_id">終了したステートのID</param>
        public override void OnAnimatorStateFinish(int layer_idx, int state_id)
        {
            // 1度だけ再生するアニメーションに紐づくコールバックの処理
            oneShotAnimationCallback.ProcCallback(layer_idx, state_id);
        }
        #endregion

        /// <summary>
        /// Holds at most one pending completion: the layer and state to wait for and the action to
        /// run.
        /// </summary>
        private class AnimationFinishActionData
        {
            /// <summary>
            /// 終了状態アニメーションのレイヤーハッシュ番号
            /// </summary>
            int layerIdx;

            /// <summary>
            /// 終了時処理
            /// </summary>
            Action callback;

            /// <summary>
            /// 終了時処理状態アニメーションIDハッシュ番号
            /// 外部から呼び出したモーションがこの状態に移行したときに終了処理が呼び出される
            /// </summary>
            int stateId;

            /// <summary>
            /// データの初期化
            /// </summary>
            public void Clear()
            {
                // -1 marks no pending state. A match then needs the animator to report -1 as the
                // state ID.
                stateId = -1;
                callback = null;
            }

            /// <summary>
            /// 情報の設定
            /// </summary>
            /// <param name="layer_idx">終了状態アニメーションのレイヤーハッシュ番号</param>
            /// <param name="state_name">終了状態</param>
            /// <param name="complete_callback">終了時処理</param>
            public void SetUp(int layer_idx, string state_name, Action complete_callback)
            {
                layerIdx = layer_idx;
                callback = complete_callback;

                // 目の状態であれば目のステートハッシュを使う
                if (Enum.IsDefined(typeof(Chara_Search_01_01Define.EYE_STATE), state_name))
                {
                    // Eye names are checked first, so a name defined in both enums resolves to its
                    // eye value.
                    stateId = (int)Enum.Parse<Chara_Search_01_01Define.EYE_STATE>(state_name);
                    return;
                }

                // 引数がリストになければ処理を終了
                if (!Enum.IsDefined(typeof(Chara_Search_01_01Define.BASE_LAYER_STATE), state_name))
                {
                    // A name in neither enum leaves nothing to match, yet the callback set above
                    // stays stored until it is replaced or cleared.
                    stateId = -1;
                    return;
                }

                // 引数から終了条件アニメーションのステートハッシュを算出
                Chara_Search_01_01Define.BASE_LAYER_STATE state;
                Enum.TryParse(state_name, out state);
                
                // The enum's numeric value serves as the state ID that the animator reports on
                // finish.
                stateId = (int)state;
            }

            /// <summary>
            /// 終了時処理の実行処理
            /// </summary>
            /// <param name="layer_idx">終了したステートのレイヤーハッシュ番号</param>
            /// <param name="state_id">終了したステートのハッシュ番号</param>
            public void ProcCallback(int layer_idx, int state_id)
            {
                // 現在のステートからの終了時処理で発生番号が等しい場合 ここで終了検知を行い実行する
                if (layerIdx == layer_idx && stateId == state_id)
                {
                    // The callback is copied before Clear so that it can register a new animation
                    // without that registration being wiped, which PlayLookAround depends on.
                    var finished_callback = callback;

                    // 終了を検知したらデータをクリアする
                    Clear();

                    finished_callback?.Invoke();
                }
            }
        }
    }
}
