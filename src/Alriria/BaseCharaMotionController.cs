/*
 * Drives a character built from SearchCharaAnimatorController children, one per motion state, and
 * shows only the children whose MotionState matches CurrentMotionState. Awake collects those
 * children and the default focus point. Initialize hands this object to each child.
 * ChangeMotionState switches which children are active. Animation, speed, fade, scale and move
 * requests then go to the first child matching the current state. Subclasses supply wait, walk and
 * run, and may override the voice and animator-state hooks, which do nothing here.
 */
using System;
using System.Linq;
using UnityEngine;
using Cymemex.Framework;
using Cymemex.Utils;

namespace Alriria
{
    /// <summary>
    /// キャラクターの演出制御の基底
    /// </summary>
    public abstract class BaseCharaMotionController : MonoBehaviour, IPosable, IAnimatorStateEventReceiver
    {
        // アニメーションの基底となるレイヤー番号
        protected const int ANIMATION_BASE_LAYER_ID = 0;

        // 現在の動作状態
        public GameDefine.SEARCH_CHARA_MOTION_STATE CurrentMotionState { get; protected set; }

        // 各状態のモーションコントローラー
        protected SearchCharaAnimatorController[] animatorCtrlList;

        // アニメーション前の状態
        protected string preMotionName;

        // デフォルトの視点位置
        protected Transform defaultFocusTarget;
        /// <summary>
        /// Looked up with transform.Find in Awake, which matches this name among direct children;
        /// if no such child exists, defaultFocusTarget stays null.
        /// </summary>
        protected readonly string DEFAULT_FOCUS_OBJ_NAME = "FocusPoint";

        #region Unity

        protected virtual void Awake()
        {
            // 各動作状態ごとのコントローラ取得
            animatorCtrlList = GetComponentsInChildren<SearchCharaAnimatorController>(true);

            defaultFocusTarget = transform.Find(DEFAULT_FOCUS_OBJ_NAME);
        }

        #endregion

        #region Public method

        public virtual void Initialize()
        {
            // 各状態でモーションコントローラを初期化
            foreach (SearchCharaAnimatorController ctrl in animatorCtrlList)
            {
                // animatorCtrlList is filled in Awake, so this must run after Awake; every
                // controller is initialized, whatever its state.
                ctrl.Initialize(this);
            }
        }

        // 現在のアニメーション再生速度を更新する
        public void ChangeAnimationSpeed(float new_speed)
        {
            // If no controller matches the current state, the null-conditional makes this a no-op;
            // if several match, only the first in child order is changed.
            animatorCtrlList.FirstOrDefault(x => x.MotionState == CurrentMotionState)?.ChangeAnimationSpeed(new_speed);
        }

        // 待機する
        public abstract void StartWait();

        // 指定位置へ向けて歩く
        public abstract void StartWalk(Action complete_callback = null);

        // 指定位置へ向けて走る
        public abstract void StartRun();

        // アニメーションをまとめて変更する
        public void ChangeMotion(GameDefine.SEARCH_CHARA_MOTION_STATE new_motion_state,
                                  int layer,
                                  string animation_name,
                                  float cross_fade_duration,
                                  Action complete_callback)
        {
            // The state switch comes first so that the animation below is started on the
            // controller that has just been activated.
            ChangeMotionState(new_motion_state);
            ChangeMotionAnimation(layer, animation_name, cross_fade_duration, complete_callback);
        }

        // モーションの内容を変更する
        public void ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE new_motion_state)
        {
            // 更新
            CurrentMotionState = new_motion_state;

            // 各状態ごとのGameObject設定
            foreach (SearchCharaAnimatorController ctrl in animatorCtrlList)
            {
                // For example, after switching to FRONT only FRONT controllers stay active;
                // leftover effects are reset on every controller, active or not.
                ctrl.SetActive(ctrl.MotionState == CurrentMotionState);

                // 残りのエフェクトがあればクリアしておく
                ctrl.ResetLeftoverEffect();
            }
        }

        // 指定カーソル方向に応じて認識する状態を変更する
        public void ChangeMotionStateByDirection(GameDefine.SEARCH_CHARA_DIRECTION direction)
        {
            // 指定カーソル方向に応じて変更
            GameDefine.SEARCH_CHARA_MOTION_STATE motion_state = GameDefine.SEARCH_CHARA_MOTION_STATE.SIDE;

            // SIDE is the default, so any direction not listed below also maps to SIDE; LEFT and
            // RIGHT both give SIDE, FRONT gives FRONT and BACK gives BACK.
            switch (direction)
            {
                case GameDefine.SEARCH_CHARA_DIRECTION.LEFT:
                case GameDefine.SEARCH_CHARA_DIRECTION.RIGHT:
                    motion_state = GameDefine.SEARCH_CHARA_MOTION_STATE.SIDE;
                    break;

                case GameDefine.SEARCH_CHARA_DIRECTION.FRONT:
                    motion_state = GameDefine.SEARCH_CHARA_MOTION_STATE.FRONT;
                    break;

                case GameDefine.SEARCH_CHARA_DIRECTION.BACK:
                    motion_state = GameDefine.SEARCH_CHARA_MOTION_STATE.BACK;
                    break;
            }

            // 状態の変更
            ChangeMotionState(motion_state);
        }

        // モーションを変更する
        public virtual void ChangeMotionAnimation(
            int layer_id,
            string animation_name,
            float cross_fade_duration,
            Action complete_callback = null)
        {
            // Only the first controller of the current state plays the animation; preMotionName is
            // recorded even when no controller matched.
            animatorCtrlList.FirstOrDefault(x => x.MotionState == CurrentMotionState)?.StartAnimation(layer_id, animation_name, cross_fade_duration);

            // 別のコントローラにまたがってアニメーションする場合も
            // 事前にアニメーション状態を記録しておく
            preMotionName = animation_name;
        }

        // 現在表示中のモーションを変更する
        public void ChangeCurrentMotionAnimation(string animation_state_name, float cross_fade_duration = 0.25f, Action complete_callback = null)
        {
            // Always plays on layer 0 (ANIMATION_BASE_LAYER_ID), so callers pick only the state
            // name and the blend time.
            ChangeMotionAnimation(ANIMATION_BASE_LAYER_ID, animation_state_name, cross_fade_duration, complete_callback);
        }

        // ポーズ名から対応するモーションを流す
        public void PlayMotionFromPoseName(string pose_name, Action complete_callback = null)
        {
            // A null or empty pose name plays nothing, but still runs the callback at once so that
            // callers waiting on it carry on.
            if (string.IsNullOrEmpty(pose_name))
            {
                complete_callback?.Invoke();
                return;
            }

            // ポーズ名から対応するモーションを流す
            GameDataModel.SearchCharaMotionData motion_data = SingletonMonoBehaviour<Core>.I.App.gameDataModel.GetSearchCharaPoseData(pose_name);
            // The pose data supplies the layer, the animation name and the blend time used as the
            // cross-fade duration.
            ChangeMotionAnimation(motion_data.layer, motion_data.animationName, motion_data.blendTime, complete_callback);
        }

        // 指定時間かけてフェード
        public void StartFade(bool fade_in, float duration, Action complete_callback = null)
        {
            // These three forwarding calls have no null check, so a controller for
            // CurrentMotionState must exist when they are called.
            animatorCtrlList.FirstOrDefault(x => x.MotionState == CurrentMotionState).StartFade(fade_in, duration, complete_callback);
        }

        // 指定時間かけて変形
        public void StartScale(float scale_rate, float duration, Action complete_callback)
        {
            animatorCtrlList.FirstOrDefault(x => x.MotionState == CurrentMotionState).StartScale(scale_rate, duration, complete_callback);
        }

        // 指定時間かけて移動
        public void StartMovement(Vector2 to, float duration, Action complete_callback)
        {
            animatorCtrlList.FirstOrDefault(x => x.MotionState == CurrentMotionState).StartMovement(to, duration, complete_callback);
        }

        // キャラクターの頭位置
        public Transform GetBoneForFocus()
        {
            var ctrl = animatorCtrlList.FirstOrDefault(x => x.MotionState == CurrentMotionState);
            // Falls back to the FocusPoint child when no controller matches the state or the
            // matching one has no focus bone; the fallback may itself be null.
            if (ctrl == null || ctrl.BoneForFocus == null)
            {
                return defaultFocusTarget;
            }

            return ctrl.BoneForFocus;
        }

        // アクションボイスの制御
        public virtual void SetActionVoicePlayable(bool is_on) {}
        /// <summary>
        /// Voice hooks are empty here; subclasses override them.
        /// </summary>
        public virtual void PlayActionVoice(GameDefine.SEARCH_CHARA_ACTION_VOICE type) {}
        public virtual void StopActionVoice() {}

        /// <summary>
        /// Pauses every controller, not only the active one; Resume below mirrors this.
        /// </summary>
        public virtual void Pause()
        {
            foreach(SearchCharaAnimatorController ctrl in animatorCtrlList)
            {
                ctrl.Pause();
            }
        }

        public virtual void Resume()
        {
            foreach(SearchCharaAnimatorController ctrl in animatorCtrlList)
            {
                ctrl.Resume();
            }
        }

        /// <summary>
        /// IAnimatorStateEventReceiver callbacks, left empty for subclasses to override.
        /// </summary>
        public virtual void OnAnimatorStateEnter(int layer_idx, int state_id) {}
        public virtual void OnAnimatorStateUpdate(int layer_idx, int state_id, int frame_count) {}
        public virtual void OnAnimatorStateFinish(int layer_idx, int state_id) {}
        public virtual void OnAnimatorStateExit(int layer_idx, int state_id) {}

        #endregion
    }
}
