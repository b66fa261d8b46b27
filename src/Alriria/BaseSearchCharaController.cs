/*
 * Abstract base for a searchable character. It holds the actor and parameter assets set in the
 * inspector and, in Awake, finds a child motion controller and this object's SortingGroup. Motion,
 * eye, lip, fade and direction requests are forwarded to that motion controller. Most motion entry
 * points are virtual stubs that call their finish callback at once, so callback chains keep going
 * when a subclass does not override them. Sorting order is shifted for front/back layering and
 * waypoint use, and FinishUseWaypoint puts it back to the value read in Awake.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Rendering;
using Cymemex.Utils;

namespace Alriria {

    public abstract class BaseSearchCharaController : MonoBehaviour, IPosable, IUseWaypoint
    {
        // デリゲート.
        public System.Action NotifyChangeChara;
        public System.Action<bool, bool> NotifyChangeHideMode;
        public System.Action NotifyOpenMenu;
        public System.Action NotifyRequestReturnToTitle;

        //-----------------------------.
        // 抽象メソッド.
        //-----------------------------.
        // 操作可能状態変更.
        public abstract void SetOperatable(bool is_on);
        // ムービー演出用の強制移動.
        public abstract void ForceMove(string motion_name, float pos_x, float duration, System.Action complete_callback);

        //-----------------------------.
        // Serialize Field.
        //-----------------------------.
        // 担当キャラ.
        [SerializeField, CustomLabel("担当キャラ")] protected GameDefine.ACTOR actor = GameDefine.ACTOR.NONE;
        // キャラクターパラメータ.
        [SerializeField, CustomLabel("キャラクターパラメータ")] protected CharacterParameter charaParam = null;

        // 仮想プロパティ.
        public virtual bool IsLightOn => false;
        /// <summary>
        /// Defaults for subclasses that have no light or movement of their own.
        /// </summary>
        public virtual bool IsMoving => false;

        // プロパティ.
        public GameDefine.SEARCH_CHARA_DIRECTION Direction { get; protected set; } = GameDefine.SEARCH_CHARA_DIRECTION.LEFT;
        /// <summary>
        /// Requires the motion controller found in Awake; it is null if no child has one.
        /// </summary>
        public Transform CameraFocusPoint => motionCtrl.GetBoneForFocus();
        public GameDefine.SEARCH_CHARA_MOTION_STATE MotionState => motionCtrl.CurrentMotionState;

        // モーション管理クラス.
        protected BaseCharaMotionController motionCtrl = null;

        // 前景の表示優先度変更用.
        protected SortingGroup sortingGroup = null;
        protected int initialSortingId = 0;
        /// <summary>
        /// Captured in Awake and restored by FinishUseWaypoint, undoing both BeginUseWaypoint and
        /// any unpaired ChangeFrontMost calls.
        /// </summary>
        int initialSortingOrder = 0;

        /// <summary>
        /// Emptied by Initialize and ResetBodyInteractableTarget; StartInteract only acts on its
        /// first entry.
        /// </summary>
        protected List<IActivatable> bodyInteractableTargetList = null;

        /// <summary>
        /// Set and cleared by Pause and Resume for subclasses to read.
        /// </summary>
        protected bool isPausing = false;

        // ムービー演出用.
        protected Tween forceMoveTween = null;

        /// <summary>
        /// Subclasses overriding this must call base, or the list and the controller references
        /// stay null.
        /// </summary>
        protected virtual void Awake()
        {
            this.bodyInteractableTargetList = new List<IActivatable>();

            // Passing true also finds a controller on an inactive child.
            motionCtrl = GetComponentInChildren<BaseCharaMotionController>(true);

            // The SortingGroup must be on this same GameObject, or the next line throws.
            sortingGroup = GetComponent<SortingGroup>();
            initialSortingId = sortingGroup.sortingLayerID;
            initialSortingOrder = sortingGroup.sortingOrder;
        }

        protected virtual void LateUpdate()
        {
            // 位置Yの補正で、早すぎる落下を防ぐ(プレイヤーを画面外へ飛ばしたあたり).
            // プレイヤーのプリハブはY=0にポジションを置いているが、それでも-106を下回る.
            if (transform.position.y < -100.0f)
            {
                // The check and reset use world position, so this also catches a fall caused by a
                // moving parent.
                transform.SetPositionY(0.0f);
            }
        }

        /// <summary>
        /// Motion is reset before the interaction list is cleared.
        /// </summary>
        public virtual void Initialize()
        {
            motionCtrl.Initialize();

            this.ResetBodyInteractableTarget();
        }

        public virtual void SetActive(bool is_on)
        {
            // Deactivating the GameObject also stops its Update and LateUpdate calls, including
            // the fall guard above.
            this.gameObject.SetActive(is_on);
        }

        /// <summary>
        /// Empty hook for subclasses that own colliders.
        /// </summary>
        public virtual void SetCollidable(bool is_on)
        {
        }

        public void ResetBodyInteractableTarget()
        {
            this.bodyInteractableTargetList.Clear();
        }

        // 見た目の前後関係変更.
        public void ChangeFrontMost(bool is_on)
        {
            // A relative step, so calls must be paired. Example: order 5, then true gives 6, then
            // false gives 5 again. Two true calls raise it by 2.
            sortingGroup.sortingOrder += is_on ? +1 : -1;
        }

        public void ChangeMotionStateByDirection(GameDefine.SEARCH_CHARA_DIRECTION direction)
        {
            // Direction is stored before the motion change so readers see it at once.
            Direction = direction;

            motionCtrl.ChangeMotionStateByDirection(direction);
        }

        // モーションのオフセット値の変更.
        public void SetOffsetY(float offset_y)
        {
            // A zero duration applies the y offset immediately, with no callback.
            this.motionCtrl.StartMovement(new Vector2(0.0f, offset_y), 0.0f, null);
        }

        // モーション変更.
        public void ChangeMotion(GameDefine.SEARCH_CHARA_MOTION_STATE new_state, int layer, string animation_name, float cross_fade_duration, System.Action complete_callback = null)
        {
            motionCtrl.ChangeMotion(new_state, layer, animation_name, cross_fade_duration, complete_callback);
        }

        // 目ポーズ変更.
        public void ChangeEye(string pose_name)
        {
            (this.motionCtrl as SearchCharaMotionController).ChangeEye(pose_name);
        }

        // 口ポーズ変更.
        public void ChangeLip(string pose_name)
        {
            (this.motionCtrl as SearchCharaMotionController).ChangeLip(pose_name);
        }

        // 向き変更：時点のみをセットする.
        public virtual void SetDirection(bool is_left)
        {
            // Sets Direction only; no motion state change happens here, unlike
            // ChangeMotionStateByDirection.
            Direction = is_left ? GameDefine.SEARCH_CHARA_DIRECTION.LEFT : GameDefine.SEARCH_CHARA_DIRECTION.RIGHT;

            // Mirrors by local x scale: -1 for left, 1 for right.
            transform.SetLocalScaleX(is_left ? -1 : 1);
        }

        public void SetInitialPosition(Vector2 new_position)
        {
            // The Vector2 converts with z set to 0.
            transform.position = new_position;
        }

        public Vector2 GetCurrentPosition()
        {
            // The conversion to Vector2 drops z.
            return transform.position;
        }

        public virtual void SetRunAwayMode(bool is_on)
        {
        }

        public virtual void SetLightActivation(bool is_on, bool is_operatable)
        {
        }

        // ライトのアングルを変更(スクリプトで変更する時に呼び出すメソッド).
        public virtual void ChangeLightAngleByScript(float rate)
        {
        }

        // アイテム取得処理を開始.
        public void StartInteract()
        {
            // FirstOrDefault gives null on an empty list, so nothing happens then; only the first
            // target is activated.
            bodyInteractableTargetList.FirstOrDefault()?.Activate(false);
        }

        /// <summary>
        /// Restores the sort order captured in Awake.
        /// </summary>
        protected void FinishUseWaypoint()
        {
            this.sortingGroup.sortingOrder = initialSortingOrder;
        }

        //--------------.
        // モーション：インベントリアイテム開く.
        public virtual void StartOpenInventoryMotion(System.Action finish_callback)
        {
            // Default: no motion, so the callback runs synchronously before this returns.
            finish_callback?.Invoke();
        }

        // モーション：インベントリアイテム閉じる.
        public virtual void StartCloseInventoryMotion(bool use_item, System.Action finish_callback)
        {
            finish_callback?.Invoke();
        }

        //--------------.
        // モーション：奥 or 手前 への移動.
        public virtual void StartOutgoingMove(bool is_back, bool is_keep_side, System.Action finish_callback)
        {
            // Same immediate default; is_back and is_keep_side are unused unless a subclass
            // overrides this.
            finish_callback?.Invoke();
        }

        //--------------.
        // モーション：奥 or 手前 からの移動.
        public virtual void StartIncomingMove(bool is_left, System.Action finish_callback)
        {
            finish_callback?.Invoke();
        }

        //--------------.
        // モーション：奥 or 手前 へ隠れる動作に移行
        public virtual void StartPreHiding(bool is_back, System.Action finish_callback)
        {
            finish_callback?.Invoke();
        }

        //--------------.
        // モーション：奥 or 手前 へ隠れる.
        public virtual void StartHiding(bool is_back, System.Action finish_callback)
        {
            finish_callback?.Invoke();
        }

        //--------------.
        // モーション：奥 or 手前 から顔を出す動作に移行
        public virtual void StartPreCancelHide(bool is_back, System.Action finish_callback)
        {
            finish_callback?.Invoke();
        }

        //--------------.
        // モーション：奥 or 手前 から顔を出す.
        public virtual void StartCancelHide(bool is_back, System.Action finish_callback)
        {
            finish_callback?.Invoke();
        }

        //--------------.
        // モーション：フェードイン・アウト.
        public void StartFade(bool fade_in, System.Action finish_callback = null)
        {
            // Fade time is fixed at 0.25 s. Wrapping the callback gives the motion controller a
            // non-null delegate even when the caller passes null.
            motionCtrl.StartFade(fade_in, 0.25f, () => finish_callback?.Invoke());
        }

        /// <summary>
        /// Overrides should call base so both the flag and the motion controller pause.
        /// </summary>
        public virtual void Pause()
        {
            isPausing = true;
            motionCtrl.Pause();
        }

        public virtual void Resume()
        {
            isPausing = false;
            motionCtrl.Resume();
        }

        //--------------.
        // IUseWaypoint IF.
        //--------------.
        public virtual void BeginUseWaypoint(Vector2[] waypoint_list, bool is_left_dir, int sorting_order)
        {
            // The base only sets the sort order absolutely; the list and direction are for
            // subclasses.
            sortingGroup.sortingOrder = sorting_order;
        }

        public virtual Vector2 GetMoveVector()
        {
            // Zero means no movement for characters without an operation controller.
            return Vector2.zero;
        }
    }
}
