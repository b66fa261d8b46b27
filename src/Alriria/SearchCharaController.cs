/*
 * Drives the player character in the search part by routing operation-controller input,
 * handy-light reports and two collider contact streams into its handlers. Each handler checks the
 * Can* flags of the current actionTask before acting. State changes never edit a task in place:
 * each hide, outgoing, incoming, run-away or inventory step asks the TaskFactory for a new task.
 * It also reads the light on/off state before the swap and reapplies it through SetLightActivation
 * afterwards, so the light survives the swap. Awake must run before Initialize, because Initialize
 * uses the factory and the default back-light radius that Awake stores.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Malee;
using System;
using NaughtyAttributes;
using DG.Tweening;
using Cymemex.Framework;
using Cymemex.Utils;

namespace Alriria
{
    /// <summary>
    /// 調査パート用キャラクターコントローラ
    /// </summary>
    public class SearchCharaController : BaseSearchCharaController, IPosable, IPlayerStatusGetter
    {
        private const float DEFAULT_CHANGE_POSE_DURATION = 0.05f;       // 表情を変更するトゥイーンの既定再生時間

        /// <summary>
        /// Passed as the duration to PlayAction of the MOVETO_BACK or MOVETO_FRONT task in
        /// StartOutgoingMove.
        /// </summary>
        private const float OUTGOING_DURATION = 0.5f;                   // この値だけ遅らせて移動処理を行う

        /// <summary>
        /// StartHiding applies this outer radius to the back light, and StartCancelHide and
        /// Initialize restore the radius captured in Awake.
        /// </summary>
        private const float CHARA_LIGHT_RADIUS_FOR_HIDING = 9f;         // 隠れる処理に入ったときのキャラ背後照明半径値

        #region INSPECTOR PARAMETER
        /// <summary>
        /// Its contacts fill bodyInteractableTargetList through OnNotifyBodyContactEvent. That list
        /// supplies the move targets for OnNotifyIntoAction and the hiding places for
        /// StartPreHiding.
        /// </summary>
        [SerializeField][CustomLabel("体用当たり判定")] private InteractionColliderController bodyInteractionCtrl;         // 体部インタラクト判定コントローラ
        /// <summary>
        /// Its contacts set searchableTarget through OnNotifySearchContactEvent. It is enabled only
        /// while a light is lit and operable, as SetCollidable and SetLightActivation enforce.
        /// </summary>
        [SerializeField][CustomLabel("調査用当たり判定")] private InteractionColliderController searchInteractionCtrl;     // 視線部インタラクト判定コントローラ
        [SerializeField][CustomLabel("メニュー表示位置")] private Transform menuPopPosition;     // メニュー表示位置

        /// <summary>
        /// GetCurrentHandyLightCtrl looks entries up by the current motion state. When no entry
        /// matches, IsLightOn reads false and the null-conditional light calls are skipped.
        /// </summary>
        [SerializeField] private List<HandyLightAssignData> handyLightAssignDataList;       // 機能別ハンディライトコントローラ配列

        [SerializeField] private UnityEngine.Experimental.Rendering.Universal.Light2D globalCharaLight;    // キャラ背後照明
        #endregion

        private CharaOperationController operationCtrl;             // プレイヤー操作コントローラ
        private QuestionMarkController questionMarkCtrl;            // ハテナマークコントローラ
        private UseItemMarkController useItemMarkCtrl;              // 輪のマークコントローラ

        /// <summary>
        /// Resolved once in Awake. StartHiding uses it only for front hiding, while back hiding and
        /// StartCancelHide use initialSortingId.
        /// </summary>
        private int sortingIdOfFrontHide;                           // 前面に隠れているときのレイヤーID

        /// <summary>
        /// OnNotifySearchContactEvent sets and clears it, OnNotifyActivation activates it, and
        /// StartOutgoingMove clears it so that no stale target can be activated during the move.
        /// </summary>
        private IActivatable searchableTarget;                      // 調査可能な対象

        /// <summary>
        /// Update tolerates null here, but SetDirection and the input handlers dereference it
        /// directly. They therefore rely on Initialize having set the WALK task.
        /// </summary>
        private BaseTask actionTask;                                // 実行中のアクションタスク
        private TaskFactory taskFactory;                            // 処置に応じたタスク配布工場

        /// <summary>
        /// StartPreHiding fills this and StartHiding applies it, so the pre-hide step must come
        /// first.
        /// </summary>
        private float hidePositionX;                                // 隠れた直後に一瞬移動するX座標
        /// <summary>
        /// Chosen as the first body contact whose type matches the hide direction, or else the
        /// first contact of any type. An empty contact list makes First throw, and StartCancelHide
        /// later plays Close on the same object.
        /// </summary>
        private IActivatable hidingPlace;                           // 隠ている場所

        /// <summary>
        /// GetMovingState picks RUN instead of WALK while this is on. It also hides the question
        /// mark and blocks search targeting.
        /// </summary>
        private bool isRunAwayMode;                                 // 逃走モードのオンオフ

        /// <summary>
        /// True from the start of StartPreHiding until the end of StartCancelHide. During that span
        /// SetRunAwayMode records the mode but leaves the hide task in place.
        /// </summary>
        private bool isHiding;                                      // 隠れているか

        /// <summary>
        /// Captured in Awake before anything changes it, so that Initialize and StartCancelHide can
        /// undo the fixed hiding radius.
        /// </summary>
        private float globalCharaLightDefaultRaduis;                // 背後照明の初期の半径

        #region PROPERTY
        /// <summary>
        /// True only when a light entry matches the current motion state and that light reports
        /// itself active.
        /// </summary>
        public override bool IsLightOn 
        { 
            get
            {
                var ctrl = GetCurrentHandyLightCtrl();
                return ctrl != null && ctrl.LightActivation;
            }
        }

        public override bool IsMoving 
        { 
            get
            {
                // Any non-zero input counts as moving. For example, (0.01, 0) has sqrMagnitude
                // 0.0001, which gives true.
                return operationCtrl.MoveVector.sqrMagnitude != 0;
            }
        }

        /// <summary>
        /// ウェイポイント利用中か
        /// </summary>
        public bool IsWaypointMode 
        {
            get
            {
                return operationCtrl.IsWaypointMode;
            }
        }
        #endregion

        /// <summary>
        /// イニシャライズ処理
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // These components are dereferenced later without null checks, so the operation
            // controller must be on this object and both marks must be in its children.
            operationCtrl = GetComponent<CharaOperationController>();
            questionMarkCtrl = GetComponentInChildren<QuestionMarkController>();
            useItemMarkCtrl = GetComponentInChildren<UseItemMarkController>();

            // 移動制御ClassにAssetBundleから読み込んだ値をセットする
            operationCtrl.SetCharaParameter(charaParam);

            // 移動制御Classのコールバックを登録
            operationCtrl.NotifyActivate = OnNotifyActivation;
            // Every input event from the operation controller lands in one of the OnNotify
            // handlers below. Each handler consults actionTask before acting.
            operationCtrl.NotifyCancel = OnNotifyCancel;
            operationCtrl.NotifyIntoAction = OnNotifyIntoAction;
            operationCtrl.NotifyChangeDirection = OnNotifyChangeDirection;
            operationCtrl.NotifyMoveRate = OnNotifyMove;
            operationCtrl.NotifyChangeChara = OnNotifyChangeChara;
            operationCtrl.NotifyLightOnOff = OnNotifyLightOnOff;
            operationCtrl.NotifyOpenMenu = OnNotifyOpenMenu;
            operationCtrl.NotifyRequestReturnToTitle = OnNotifyRequestReturnToTitle;
            operationCtrl.NotifyFinishUseWaypoint = OnNotifyFinishUseWaypoint;

            // ハンディライトコントローラのコールバック登録
            foreach (var data in handyLightAssignDataList)
            {
                // Each light reports target distance for the question mark and its angle rate for
                // the arm animation. The cast requires motionCtrl to be a
                // SearchCharaMotionController.
                data.ctrl.NotifyInteractableTarget = OnNotifyInteractableTarget;
                data.ctrl.SendLightAngleRate = ((SearchCharaMotionController)motionCtrl).OnReceiveLightAngleRate;
            }

            // IneractionColliderControllerのコールバック登録
            bodyInteractionCtrl.SetCallback(OnNotifyBodyContactEvent);
            searchInteractionCtrl.SetCallback(OnNotifySearchContactEvent);

            // 隠れる状態の略記用
            sortingIdOfFrontHide = SortingLayer.NameToID("FrontHide");

            // 状態遷移ファクトリ初期化
            taskFactory = new TaskFactory(motionCtrl, operationCtrl, this);

            // 背後照明半径初期化
            globalCharaLightDefaultRaduis = globalCharaLight.pointLightOuterRadius;
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public override void Initialize()
        {
            // ベースクラス初期化
            base.Initialize();

            // 操作コントローラ初期化
            operationCtrl.Initialize();

            // ハンディライトコントローラ初期化
            foreach (var data in handyLightAssignDataList)
            {
                data.ctrl.Initialize();
            }

            // インタラクト判定コントローラ初期化
            bodyInteractionCtrl.Initialize("ReactBody");
            searchInteractionCtrl.Initialize("ReactLight");

            // ハテナマークコントローラ初期化
            questionMarkCtrl.Initialize();

            // 調査可能な対象を初期化
            searchableTarget = null;

            // 逃走モードを無効化
            isRunAwayMode = false;

            // 隠れていない扱いにする
            isHiding = false;

            // 状態をデフォルト歩行に戻す
            actionTask = taskFactory.GetTask(TaskFactory.STATE.WALK);

            // 背後照明半径値を戻す
            globalCharaLight.pointLightOuterRadius = globalCharaLightDefaultRaduis;
        }

        /// <summary>
        /// 毎フレーム処理
        /// </summary>
        private void Update()
        {
            // 現在のアクションタスクアップデート処理
            actionTask?.Update();
        }

        /// <summary>
        /// プレイヤー操作可別のオンオフ
        /// </summary>
        /// <param name="is_on">有効にするか</param>
        public override void SetOperatable(bool is_on)
        {
            // Only the light matching the current motion receives the flag, so lights tied to
            // other motion states keep their previous operable state.
            operationCtrl.SetOperatable(is_on);

            // ハンディライト操作可否設定
            GetCurrentHandyLightCtrl()?.SetOperatable(is_on);

            // ランダム音声描画可否設定
            motionCtrl.SetActionVoicePlayable(is_on);
        }

        /// <summary>
        /// 当たり判定制御
        /// </summary>
        /// <param name="is_on">有効にするか</param>
        public override void SetCollidable(bool is_on)
        {
            bodyInteractionCtrl.SetEnable(is_on);
            // The search collider is enabled only if collisions are on and a light is lit. For
            // example, is_on true with the light off still disables it.
            var is_enable = is_on & IsLightOn;
            searchInteractionCtrl.SetEnable(is_enable);
            searchInteractionCtrl.SetDetectable(is_enable);
        }

        /// <summary>
        /// 横方向の変更処理
        /// </summary>
        /// <param name="is_left">左を向くか</param>
        public override void SetDirection(bool is_left)
        {
            // When the task forbids turning, the body, marks and light all keep their current
            // facing, which keeps them consistent with each other.
            if (!actionTask.CanChangeDirection) return;

            base.SetDirection(is_left);

            // ハテナマークの方向変更
            questionMarkCtrl.FlipX(is_left);

            // 輪のマークの方向変更
            useItemMarkCtrl.FlipX(is_left);

            // ハンディライトの方向変更
            GetCurrentHandyLightCtrl()?.ChangeDirection(is_left);
        }

        /// <summary>
        /// メニュー表示位置の取得
        /// </summary>
        /// <returns></returns>
        public Vector3 GetMenuPosition()
        {
            return menuPopPosition.position;
        }

        /// <summary>
        /// ウェイポイントが左向きか
        /// </summary>
        /// <returns>左向きのウェイポイントか</returns>
        public bool IsWaypointDirLeft()
        {
            return operationCtrl.IsWaypointDirLeft();
        }

        /// <summary>
        /// ウェイポイントリストの配列を取得
        /// </summary>
        /// <returns></returns>
        public Vector2[] GetWaypointList()
        {
            return operationCtrl.GetWaypointList();
        }

        /// <summary>
        /// ウェイポイントのインデックスを取得
        /// </summary>
        /// <returns>使用中のウェイポイントのインデックス値</returns>
        public int GetWaypointIdx()
        {
            return operationCtrl.GetCurrentWaypointIdx();
        }

        /// <summary>
        /// Returns the value that SetWaypointData accepts as sorting_order.
        /// </summary>
        public int GetSortingOrder()
        {
            return sortingGroup.sortingOrder;
        }

        /// <summary>
        /// Ends any active waypoint run and restarts at the given index, then sets the sorting
        /// order directly. BeginUseWaypoint, by contrast, passes -1 as the index and leaves the
        /// order to the base class.
        /// </summary>
        public void SetWaypointData(Vector2[] waypoint_list, bool is_left_dir, int waypoint_idx, int sorting_order)
        {
            // ウェイポイント利用中なら一旦解除
            operationCtrl.FinishWaypointMode();

            // 移動制御コントローラにウェイポイント設定を送る
            operationCtrl.BeginUseWayPoint(waypoint_list, is_left_dir, waypoint_idx);

            // ソートオーダーの設定
            sortingGroup.sortingOrder = sorting_order;
        }

        /// <summary>
        /// ウェイポイント使用を強制終了する
        /// </summary>
        public void ForceFinishWaypointMode()
        {
            operationCtrl.FinishWaypointMode();
        }

        /// <summary>
        /// 逃走モードのオンオフ切り替え
        /// </summary>
        /// <param name="is_on">逃走モードにするか</param>
        public override void SetRunAwayMode(bool is_on)
        {
            // The flag is stored even while hiding, so StartCancelHide later picks RUN or WALK
            // from the latest value. When not hiding, a fresh RUN or WALK task replaces the
            // current one and receives the absolute horizontal input at once. The immediate call
            // means the change of gait applies mid-move without waiting for the next move event.
            if (isRunAwayMode != is_on)
            {
                // 逃走モードの切り替え
                isRunAwayMode = is_on;
            }

            // 隠れていたら状態を変更しない
            if (isHiding)
            {
                return;
            }

            // 現在のタスクを逃走用に変更
            actionTask = taskFactory.GetTask(GetMovingState());

            // 移動ルーチン開始
            actionTask.ProcMove(Mathf.Abs(operationCtrl.MoveVector.x));
        }

        /// <summary>
        /// 現在の移動状態から状態番号を返す
        /// </summary>
        /// <returns>現在の移動状態</returns>
        private TaskFactory.STATE GetMovingState()
        {
            return isRunAwayMode ? TaskFactory.STATE.RUN : TaskFactory.STATE.WALK;
        }

        /// <summary>
        /// ライトのオンオフ切り替え
        /// </summary>
        /// <param name="is_on">ON/OFF</param>
        /// <param name="is_operatable">操作できるか</param>
        public override void SetLightActivation(bool is_on, bool is_operatable)
        {
            // When the task forbids light changes, nothing changes, not even the motion layer. The
            // search collider follows both flags: is_on true with is_operatable false lights the
            // lamp but keeps detection off.
            if (actionTask.CanLightOnOff)
            {
                // モーションのライト状態を変更
                ((SearchCharaMotionController)motionCtrl).SetUsingLightAnimation(is_on);

                // ハンディライトのオンオフ切り替え
                GetCurrentHandyLightCtrl()?.ChangeTurnOnorOff(is_on, is_operatable);

                // 当たり判定処理のデータを更新
                searchInteractionCtrl.SetEnable(is_on & is_operatable);
                searchInteractionCtrl.SetDetectable(is_on & is_operatable);
            }
        }

        /// <summary>
        /// ライトの点滅
        /// </summary>
        /// <param name="complete_callback">点滅終了時処理</param>
        public void BlinkLight(Action complete_callback)
        {
            // The callback goes to Blink when blinking is allowed and a light matches. Otherwise
            // it is invoked here at once, so callers always get it through one of the two paths.
            var handy_light_ctrl = GetCurrentHandyLightCtrl();

            if (actionTask.CanLightOnOff && handy_light_ctrl != null)
            {
                handy_light_ctrl.Blink(complete_callback);
            }
            else
            {
                complete_callback?.Invoke();
            }
        }

        /// <summary>
        /// スクリプトの命令でハンディライトの角度を変更する
        /// </summary>
        /// <param name="rate">角度の割合</param>
        public override void ChangeLightAngleByScript(float rate)
        {
            // This forces the angle even when the task forbids light changes. The arm animation is
            // tweened whether or not a light matched.
            GetCurrentHandyLightCtrl()?.ForceChangeAngle(rate);

            // ライト腕の上げ下げアニメーションを変更
            ((SearchCharaMotionController)motionCtrl).ChangeLightAngle(rate);
        }

        /// <summary>
        /// インベントリを開くときの移動処理開始
        /// </summary>
        /// <param name="finish_callback">終了処理</param>
        public override void StartOpenInventoryMotion(Action finish_callback)
        {
            // アイテム使用マークを非表示にする
            useItemMarkCtrl.SetEnable(false);

            // The finish callback runs right after this task swap, not after any animation.
            actionTask = taskFactory.GetTask(TaskFactory.STATE.OPEN_INVENTORY);

            // 終了時処理 
            finish_callback?.Invoke();
        }

        /// <summary>
        /// Resultから戻ったときのインベントリを閉じるときの処理
        /// </summary>
        /// <param name="use_item">アイテム使用ありか</param>
        /// <param name="finish_callback">終了処理</param>
        public override void StartCloseInventoryMotion(bool use_item, Action finish_callback)
        {
            // The ring mark is shown only when an item was chosen. Passing false makes it scale
            // out.
            useItemMarkCtrl.SetEnable(use_item);

            // The light state is read before the WALK task replaces the inventory task. It is
            // reapplied with is_operatable false, so search detection stays off after closing.
            var is_on = IsLightOn;

            actionTask = taskFactory.GetTask(TaskFactory.STATE.WALK);

            SetLightActivation(is_on, false);

            // 終了時処理          
            finish_callback?.Invoke();
        }

        /// <summary>
        /// 前後移動開始処理
        /// </summary>
        /// <param name="is_back">後ろへ下がるか</param>
        /// <param name="is_keep_side">前後を供に向く</param>
        /// <param name="finish_callback">終了時処理</param>
        public override void StartOutgoingMove(bool is_back, bool is_keep_side, Action finish_callback)
        {
            // 一旦入れ替わり可能オブジェクトリストを掃除
            bodyInteractableTargetList.Clear();
            // Body contacts and the search target are dropped here. The collider callbacks must
            // report contacts again before any target can be used.
            searchableTarget = null;

            // 状態の保持
            var is_on = IsLightOn;

            // 状態の切り替え
            actionTask = taskFactory.GetTask(is_back ? TaskFactory.STATE.MOVETO_BACK : TaskFactory.STATE.MOVETO_FRONT);

            // 振り向きモーションを取らない
            if (is_keep_side)
            {
                // The factory was just asked for the matching STATE, so each cast picks the right
                // task class. Passing Direction keeps the current facing.
                if (is_back)
                {
                    ((MoveToBackTask)actionTask).SetKeepSideMotion(Direction);
                }
                else
                {
                    ((MoveToFrontTask)actionTask).SetKeepSideMotion(Direction);
                }
            }

            // 逃走モードか
            if (!is_back)
            {
                ((MoveToFrontTask)actionTask).SetRunAway(isRunAwayMode);
            }

            // ライトの状態を反映する
            SetLightActivation(is_on, false);

            // 移動処理開始
            actionTask.PlayAction(OUTGOING_DURATION, () =>
            {
                // The wrapper lets finish_callback be null.
                finish_callback?.Invoke();
            });
        }

        /// <summary>
        /// 入替オブジェクト到達時の移動処理開始
        /// </summary>
        /// <param name="is_left">左向きか</param>
        /// <param name="finish_callback">終了時処理</param>
        public override void StartIncomingMove(bool is_left, Action finish_callback)
        {
            // 状態の保持
            var is_on = IsLightOn;

            // 状態の切り替え
            actionTask = taskFactory.GetTask(GetMovingState());

            // 向きを設定
            SetDirection(is_left);

            // ライトの状態を反映する
            SetLightActivation(is_on, false);

            // 終了時処理
            finish_callback?.Invoke();
        }

        /// <summary>
        /// 隠れる前の処理を開始
        /// </summary>
        /// <param name="is_back">後ろのレイヤーへ移動するか</param>
        /// <param name="finish_callback">終了時処理</param>
        public override void StartPreHiding(bool is_back, Action finish_callback)
        {
            // 隠れている扱いにする
            isHiding = true;

            // 拾う対象のリストから隠れる場所を選ぶ
            hidingPlace = bodyInteractableTargetList.FirstOrDefault(x => x.GetActivateType() == (is_back ? GameDefine.ACTIVATE_TYPE.HIDE_BACK : GameDefine.ACTIVATE_TYPE.HIDE_FRONT)) ?? bodyInteractableTargetList.First();

            // 隠れた直後に一瞬移動するX座標
            hidePositionX = hidingPlace.GetPosition().x;

            // 体部インタラクト判定を無効化
            bodyInteractionCtrl.SetEnable(false);

            // 照明の状態を保存
            var is_on = IsLightOn;

            // 状態の切り替え
            actionTask = taskFactory.GetTask(is_back ? TaskFactory.STATE.HIDE_BACK : TaskFactory.STATE.HIDE_FRONT);

            // ライトの状態を変更
            SetLightActivation(is_on, false);

            // 隠れる演出を開始
            actionTask.PlayPreAction(0.15f, () =>
            {
                // 入り口が開く時の効果音再生
                if (is_back)
                {
                    // Only back hiding plays this sound. Front hiding opens the place silently.
                    Core.I.Sound.PlaySe("SE_051");
                }

                // 状態別のアニメーション再生
                hidingPlace.PlayAnimation("Open");

                // 終了時処理があれば実行
                finish_callback?.Invoke();
            });
        }

        /// <summary>
        /// 隠れる
        /// </summary>
        /// <param name="is_back">後ろのレイヤーへ移動するか</param>
        /// <param name="complete_callback">終了時処理</param>
        public override void StartHiding(bool is_back, Action complete_callback)
        {
            // 一瞬指定X座標へ移動する
            transform.SetLocalPositionX(hidePositionX);

            // 照明の状態を保存
            var is_on = IsLightOn;

            // Back hiding keeps the initial layer, and front hiding switches to the FrontHide
            // layer. OnNotifyCancel later compares against initialSortingId to tell the two apart.
            sortingGroup.sortingLayerID = is_back ? initialSortingId : sortingIdOfFrontHide;

            // 移動処理開始
            actionTask.PlayAction(0.25f, () =>
            {
                // 逃走モードなら呼吸音を再生
                if(isRunAwayMode)
                {
                    // The breathing voice plays only in run-away mode, and StartCancelHide stops
                    // it with StopActionVoice.
                    motionCtrl.PlayActionVoice(GameDefine.SEARCH_CHARA_ACTION_VOICE.BREATH_HIDING);
                }

                // 終了時処理
                complete_callback?.Invoke();
            });

            // ライトの状態を反映する
            SetLightActivation(is_on, true);

            // 背後照明半径値を隠れた状態にする
            globalCharaLight.pointLightOuterRadius = CHARA_LIGHT_RADIUS_FOR_HIDING;
        }

        /// <summary>
        /// 隠れる取消の前半モーションを開始
        /// </summary>
        /// <param name="is_back">後ろから表れるか</param>
        /// <param name="complete_callback">隠れる場所を開き切ったときの処理</param>
        public override void StartPreCancelHide(bool is_back, Action complete_callback)
        {
            // 照明の状態を保存
            var is_on = IsLightOn;

            // 後移動モーション開始
            actionTask.PlayAfterAction(0.25f, complete_callback);

            // ライトの状態を反映する
            SetLightActivation(is_on, false);
        }

        /// <summary>
        /// 隠れる取り消す
        /// </summary>
        /// <param name="is_back">後ろから表れるか</param>
        /// <param name="complete_callback">終了時処理</param>
        public override void StartCancelHide(bool is_back, Action complete_callback)
        {
            // 照明の状態を保存
            var is_on = IsLightOn;

            // Both hide directions return to the initial layer here.
            sortingGroup.sortingLayerID = initialSortingId;

            // 状態の切り替え
            actionTask = taskFactory.GetTask(GetMovingState());

            // ライトの状態を反映する
            SetLightActivation(is_on, true);

            // 背後照明半径値を戻す
            globalCharaLight.pointLightOuterRadius = globalCharaLightDefaultRaduis;

            // SE再生
            if (is_back)
            {
                // Only back hiding plays this closing sound, matching the opening sound in
                // StartPreHiding.
                Core.I.Sound.PlaySe("SE_052");
            }

            // 行動音声を停止
            motionCtrl.StopActionVoice();

            // 隠れる場所のアニメーション再生
            hidingPlace.PlayAnimation("Close");

            // 隠れていない扱いにする
            isHiding = false;

            // 終了時処理があれば実行
            complete_callback?.Invoke();
        }

        /// <summary>
        /// 強制的な横方向の移動処理を行う
        /// </summary>
        /// <param name="motion_name">向きを合わせるアニメーション状態名</param>
        /// <param name="pos_x">移動する目標のX座標値</param>
        /// <param name="duration">移動にかける時間</param>
        /// <param name="complete_callback">移動終了したときの処理</param>
        public override void ForceMove(string motion_name, float pos_x, float duration, Action complete_callback)
        {
            // 向きを変更
            var is_left = transform.localPosition.x > pos_x;

            // The pose data's isFlipX inverts the facing. For example, a target to the left
            // (is_left true) with a flipped pose gives true ^ true = false, so the character faces
            // right while sliding left. The task can still refuse the turn.
            var motion_data = Core.I.App.gameDataModel.GetSearchCharaPoseData(motion_name);

            SetDirection(is_left ^ motion_data.isFlipX);

            // 移動中のアニメーションを指定
            motionCtrl.PlayMotionFromPoseName(motion_name);

            // トゥイーンインスタンスが残っていたら完了させて削除する
            if(forceMoveTween != null)
            {
                // Kill(true) completes the old tween first, so its OnComplete snaps to the old
                // target, starts the wait motion and fires the old callback before the new move
                // begins.
                forceMoveTween.Kill(true);
            }

            // 移動開始
            forceMoveTween = transform.DOLocalMoveX(pos_x, duration).SetEase(Ease.Linear).OnComplete(() =>
            {
                // トゥイーンインタスタンスの終了を見せたらnullにしておく
                forceMoveTween = null;

                // 誤差でめり込まないように調整
                transform.SetLocalPositionX(pos_x);

                // 移動後待機モーション再生
                motionCtrl.StartWait();

                // 終了時コールバック呼び出し
                complete_callback?.Invoke();
            });
        }

        /// <summary>
        /// アイテム使用不能へ制御を強制して輪のマークを非表示にする
        /// </summary>
        public void DisableUseItemMark()
        {
            // The mark is hidden through its scale-out path, which also clears its IsActive flag
            // at once.
            useItemMarkCtrl.SetEnable(false);
        }

        #region HANDY LIGHT CONTROLl

        /// <summary>
        /// 現在のモーションに応じたハンディライトコントローラ
        /// </summary>
        /// <returns>ハンディライトコントローラ</returns>
        private HandyLightController GetCurrentHandyLightCtrl()
        {
            var current_motion = motionCtrl.CurrentMotionState;

            // 配置前の可能性があるため見つからない場合はnull
            return handyLightAssignDataList.Find(x => x.motionState == current_motion)?.ctrl;
        }
        #endregion


        #region SAVE LOAD
        /// <summary>
        /// 中断再開で使用するためのキャラ情報を取得
        /// </summary>
        /// <returns>中断再開で使用するためのキャラ情報</returns>
        public PlayerCharaInfo GetInfoForSaveData()
        {
            GetCurrentPosition();
            // Captures the facing, the light state and the position for restoring the character on
            // resume.
            return new PlayerCharaInfo()
            {
                Direction = Direction,
                IsLightOn = IsLightOn,
                PosX = GetCurrentPosition().x,
                PosY = GetCurrentPosition().y,
            };
        }
        #endregion

        /// <summary>
        /// 交互に喋る処理を再生
        /// </summary>
        public void PlayTakeTurnsVoice()
        {
            // The integer Range excludes 10000, so it yields 0 to 9999: 5000 even and 5000 odd
            // values, for an even split between the two voices.
            var voice_type = UnityEngine.Random.Range(0, 10000) % 2 == 0 ?
                GameDefine.SEARCH_CHARA_ACTION_VOICE.TAKE_TURNS_1 : GameDefine.SEARCH_CHARA_ACTION_VOICE.TAKE_TURNS_2;
            motionCtrl.PlayActionVoice(voice_type);
        }

        /// <summary>
        /// 絶叫音声を再生
        /// </summary>
        public void PlayDesperateVoice()
        {
            motionCtrl.PlayActionVoice(GameDefine.SEARCH_CHARA_ACTION_VOICE.DESPERATE);
        }

        /// <summary>
        /// アクションループボイスを停止
        /// </summary>
        public void StopActionVoice()
        {
            motionCtrl.StopActionVoice();
        }


        #region NOTIFY SIGNOTURE
        /// <summary>
        /// 体の接触判定の接触コールバック
        /// </summary>
        /// <param name="is_contacted">接触状態か</param>
        /// <param name="target">反応対象</param>
        private void OnNotifyBodyContactEvent(bool is_contacted, IActivatable target)
        {
            // Targets are compared by reference. Entering ignores duplicates and leaving ignores
            // unknown targets, so repeated trigger events keep the list free of duplicates.
            bool is_containts = bodyInteractableTargetList.Any(x => x == target);

            if (is_contacted)
            {
                if (is_containts) return;

                bodyInteractableTargetList.Add(target);

                Debug.Log($"[{target.GetName()}] 体に接触しました");
            }
            else
            {
                if (!is_containts) return;

                bodyInteractableTargetList.Remove(target);

                Debug.Log($"[{target.GetName()}] 体との接触から外れました");
            }
        }

        /// <summary>
        /// 左右移動コールバック
        /// </summary>
        /// <param name="is_left"></param>
        private void OnNotifyChangeDirection(bool is_left)
        {
            SetDirection(is_left);
        }

        /// <summary>
        /// The current task decides how the rate is applied.
        /// </summary>
        private void OnNotifyMove(float move_rate)
        {
            // 操作領域の依存度で移動処理を細かく分ける
            actionTask.ProcMove(move_rate);
        }

        /// <summary>
        /// メニュー決定入力コールバック
        /// </summary>
        private void OnNotifyActivation()
        {
            // Activation needs both a focused search target and a task that allows it.
            if (searchableTarget != null && actionTask.CanActivateAction)
            {
                searchableTarget.Activate(false);
            }
        }

        /// <summary>
        /// メニュー取消入力コールバック
        /// </summary>
        private void OnNotifyCancel()
        {
            if (actionTask.CanCancalAction)
            {
                // The second argument is true whenever the layer is still the initial one, which
                // includes back hiding, because StartHiding uses the FrontHide layer only for
                // front hiding.
                NotifyChangeHideMode?.Invoke(false, sortingGroup.sortingLayerID == initialSortingId);
            }

            // 輪のアイコンが出ていたら非表示にしてアイテム使用を取り消す
            if (useItemMarkCtrl.IsActive)
            {
                // A pending item use is cancelled even when the task refused the cancel.
                DisableUseItemMark();
                Core.I.App.ResetUseItem();
            }
        }

        /// <summary>
        /// メニュー行動入力コールバック
        /// </summary>
        /// <param name="goto_back">メニュー行動方向が背景側か</param>
        private void OnNotifyIntoAction(bool goto_back)
        {
            // 移動対象オブジェクトか判定
            var step_dir = goto_back ? GameDefine.ACTIVATE_TYPE.INTO_BACK : GameDefine.ACTIVATE_TYPE.INTO_FRONT;
            // INTO_BACK or INTO_FRONT contacts take priority. Hiding is offered only when no such
            // contact exists in the requested direction.
            var target = bodyInteractableTargetList.Find(x => x.GetActivateType() == step_dir);

            // 移動
            if (target != null)
            {
                // 輪のアイコンが出ていたら非表示にしてアイテム使用を取り消す
                if (useItemMarkCtrl.IsActive)
                {
                    DisableUseItemMark();
                    Core.I.App.ResetUseItem();
                }

                target.Activate(false);
            }
            else
            {
                // 隠れる
                var hide_dir = goto_back ? GameDefine.ACTIVATE_TYPE.HIDE_BACK : GameDefine.ACTIVATE_TYPE.HIDE_FRONT;
                // This only notifies listeners that a hide is requested. No state changes in this
                // method.
                if (bodyInteractableTargetList.Any(x => x.GetActivateType() == hide_dir))
                {
                    NotifyChangeHideMode?.Invoke(true, goto_back);
                }
            }
        }

        /// <summary>
        /// インタラクト対象との距離コールバック
        /// </summary>
        /// <param name="have_target">対象を持っているか</param>
        /// <param name="distance">対象との距離</param>
        /// <param name="distance_max">対象との距離の最大値</param>
        private void OnNotifyInteractableTarget(bool have_target, float distance, float distance_max)
        {
            // ?マークの表示 = インタラクト対象を持った状態 and 操作可能 and 逃げモードでない
            questionMarkCtrl.OnNotifyInteractableTarget
                (have_target && operationCtrl.IsOperatable && !isRunAwayMode, distance, distance_max);
        }

        /// <summary>
        /// 表情の接触判定の接触コールバック
        /// </summary>
        /// <param name="is_contacted">接触状態か</param>
        /// <param name="target">反応対象</param>
        private void OnNotifySearchContactEvent(bool is_contacted, IActivatable target)
        {
            // The detected flag follows raw contact, but targeting also needs operability and
            // run-away mode off. Otherwise the target loses focus and is cleared only if it was
            // the current one.
            questionMarkCtrl.SetDetected(is_contacted);
            if (is_contacted && operationCtrl.IsOperatable && !isRunAwayMode)
            {
                if (target != searchableTarget)
                {
                    // Only one target is focused at a time: the previous target is unfocused
                    // before the new one takes over.
                    searchableTarget?.Focus(false);
                }
                target.Focus(true);
                searchableTarget = target;

                Debug.Log($"[{target.GetName()}] 調査可能です");
            }
            else
            {
                target.Focus(false);
                if (target == searchableTarget)
                {
                    searchableTarget = null;
                }

                Debug.Log($"[{target.GetName()}] 調査不可能になりました");
            }
        }

        /// <summary>
        /// キャラチェンジコールバック
        /// </summary>
        private void OnNotifyChangeChara()
        {
            // チェンジ可能な状態か調べる
            if (actionTask.CanChangeChara)
            {
                // クリアして操作可能状態へ変更
                NotifyChangeChara?.Invoke();
            }
        }

        /// <summary>
        /// ライトのオンオフの入力に応じたライトコントロールコールバック
        /// </summary>
        private void OnNotifyLightOnOff()
        {
            // Toggles from the current state. With is_operatable true, the search collider follows
            // the new light state.
            SetLightActivation(!IsLightOn, true);
        }

        /// <summary>
        /// メニュー表示コールバック
        /// </summary>
        private void OnNotifyOpenMenu()
        {
            // メニュー表示可能な状態か調べる
            if (actionTask.CanOpenMenu)
            {
                NotifyOpenMenu?.Invoke();
            }
        }

        /// <summary>
        /// 終了メニュー表示処理呼び出しコールバック
        /// </summary>
        private void OnNotifyRequestReturnToTitle()
        {
            // タイトルへ戻るメニュー表示可能な状態か調べる
            if (actionTask.CanCallPauseMenu)
            {
                NotifyRequestReturnToTitle?.Invoke();
            }
        }

        /// <summary>
        /// ウェイポイント利用終了コールバック
        /// </summary>
        private void OnNotifyFinishUseWaypoint()
        {
            FinishUseWaypoint();
            Debug.Log("ウェイポイントの利用終了しました.");
        }
        #endregion

        #region INTERFACE IPausable
        /// <summary>
        /// 調査シーン表示この場合は移動制御処理を無効にしてポップアップを表示する
        /// </summary>
        public override void Pause()
        {
            base.Pause();

            // 操作ロックをかける
            operationCtrl.Pause();

            // ハンディライトをポーズモードにする
            GetCurrentHandyLightCtrl()?.Pause();
        }

        /// <summary>
        /// 調査シーン再開ポーズ解除時は元の状態に戻す
        /// </summary>
        public override void Resume()
        {
            base.Resume();

            // 操作ロック解除
            operationCtrl.Resume();

            // ハンディライトを非ポーズモードにする
            GetCurrentHandyLightCtrl()?.Resume();
        }
        #endregion

        /// <summary>
        /// 隠れているかチェック
        /// </summary>
        /// <returns>隠れているか</returns>
        public bool CheckNowHiding()
        {
            return isHiding;
        }

        /// <summary>
        /// 逃走中かチェック
        /// </summary>
        /// <returns>逃走中か</returns>
        public bool CheckNowRunAway()
        {
            return isRunAwayMode;
        }

        /// <summary>
        /// 操作可能かチェック
        /// </summary>
        /// <returns>操作が可能か</returns>
        public bool CheckOperatable()
        {
            return operationCtrl.IsOperatable;
        }

        /// <summary>
        /// ウェイポイントの使用開始
        /// </summary>
        /// <param name="waypoint_list">ウェイポイントで利用するパスリスト</param>
        /// <param name="is_left_dir">左向きか</param>
        /// <param name="sorting_order">開始するパスのソートオーダー値</param>
        public override void BeginUseWaypoint(Vector2[] waypoint_list, bool is_left_dir, int sorting_order)
        {
            // ウェイポイント利用可能で開始に成功した場合は内部の制御処理も行う
            if (operationCtrl.BeginUseWayPoint(waypoint_list, is_left_dir, -1))
            {
                // Base waypoint handling, including the sorting order, runs only when the
                // operation controller accepts the path. The -1 passed above is the start index.
                base.BeginUseWaypoint(waypoint_list, is_left_dir, sorting_order);
            }
        }

        /// <summary>
        /// キャラの移動量
        /// </summary>
        /// <returns>移動ベクトル</returns>
        public override Vector2 GetMoveVector()
        {
            return operationCtrl.MoveVector;
        }

        #region CLASS STRUCT
        /// <summary>
        /// 状態に応じたハンディライトの機能を振り分けるためのデータ
        /// </summary>
        [System.Serializable]
        private class HandyLightAssignData
        {
            /// <summary>
            /// Lookup key for GetCurrentHandyLightCtrl. When several entries share a state, Find
            /// returns only the first.
            /// </summary>
            [CustomLabel("紐づくモーション")] public GameDefine.SEARCH_CHARA_MOTION_STATE motionState;
            [CustomLabel("ライトコンポーネント")] public HandyLightController ctrl;
        }
        #endregion
    }
}
