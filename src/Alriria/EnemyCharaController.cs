/*
 * Drives one enemy character through a state machine of behaviour tasks: waiting, ambushing in a
 * map, looking in, appearing, patrolling, chasing, attacking, searching and dropping its head.
 * Each Start method cleans up the current EnemyBaseTask, takes the task for the new state from
 * EnemyTaskFactory, configures it and switches the hit-check senders and colliders for that state.
 * Hit-check callbacks registered in Awake feed player contact back into these transitions, but
 * only while the operation controller reports the character operable. The enemy tracks which
 * ambush map it is in by index and compares that map's name with the player's map to keep
 * IsStaySameMap current. Multi-step sequences (appear, attack, map move) run as a single coroutine
 * held in taskCoroutine, which is aborted on each major transition and suspended by Pause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Cymemex.Framework;

namespace Alriria
{
    /// <summary>
    /// Enemy controller built on BaseSearchCharaController; motionCtrl, charaParam, actor and
    /// forceMoveTween used below come from that base. Outside code is expected to call Initialize,
    /// RegistPlayerStatusGetter and SetChaseTarget before the state methods, since several of them
    /// dereference the chase target and status getter directly.
    /// </summary>
    public class EnemyCharaController : BaseSearchCharaController
    {
        /// プレイヤータグ
        private const string DETECT_TARGET_TAG = "Player";
        /// 警戒SEループ再生時間
        private const float CAUTION_SE_PLAY_DURATION = 3f;


        /// <summary>
        /// 出現　ターゲットイベントトリガ対象
        /// </summary>
        [SerializeField]
        [CustomLabel("出現トリガー用当たり判定")]
        private HitCheckSender appearTriggerCtrl;

        /// <summary>
        /// 巡回　ターゲットイベントトリガ対象
        /// </summary>
        [SerializeField]
        [CustomLabel("プレイヤー検知用当たり判定")]
        private HitCheckSender playerDetectorCtrl;

        /// <summary>攻撃開始用当たり判定</summary>
        [SerializeField]
        [CustomLabel("攻撃開始用当たり判定")]
        private HitCheckSender attackBeginInteractionCtrl;

        /// <summary>攻撃用当たり判定</summary>
        [SerializeField]
        [CustomLabel("攻撃用当たり判定")]
        private HitCheckSender attackInteractionCtrl;

        /// <summary>
        /// パーツ　頭
        /// </summary>
        [SerializeField]
        [CustomLabel("落ちる頭オブジェクト")]
        private GameObject dropHead;

        /// <summary>プレイヤー押出用コライダ</summary>
        [SerializeField]
        [CustomLabel("プレイヤー押出用コライダ")]
        private Collider2D playerPushCollider;

        /// <summary>
        /// プレイヤー通せんぼ用コライダ
        /// </summary>
        [SerializeField]
        [CustomLabel("プレイヤー通せんぼ用コライダ")]
        private Collider2D playerBlockCollider;

        /// <summary>
        /// 準備時間
        /// </summary>
        [SerializeField]
        [CustomLabel("追跡時のマップ移動準備時間")]
        private float readyToMoveMapDuration = 2f;

        /// <summary>追跡中にプレイヤーが隠れた時にブロックする有効距離</summary>
        [SerializeField]
        [CustomLabel("プレイヤー隠れ不可距離")]
        private float blockPlayerHidingRange = 2f;


        /// <summary>動作制御</summary>
        private EnemyOperationController operationCtrl = null;

        /// <summary>ライトアップ制御</summary>
        private EnemyLightUpController lightUpCtrl = null;

        /// <summary>実行中の行動タスクインスタンス</summary>
        private EnemyBaseTask actionTask = null;

        /// <summary>行動タスクインスタンスのファクトリ</summary>
        private EnemyTaskFactory taskFactory = null;

        /// <summary>現在の状態</summary>
        private EnemyTaskFactory.STATE currentState;

        /// <summary>追跡先</summary>
        private Transform ChaseTarget = null;

        /// <summary>現在待ち伏せている地点のインデックス</summary>
        private int currentAmbushPointIdx = 0;
        
        /// <summary>プレイヤーがいるマップ</summary>
        private string playerStayedMapName = string.Empty;

        /// <summary>プレイヤーがいるマップに移動するタイミングでの出現座標</summary>
        private Vector2 appearPosForMoveMap = Vector2.zero;


        /// <summary>狂乱モードか</summary>
        private bool isCrazyMode = false;



        /// <summary>プレイヤーを攻撃可能か</summary>
        private bool isAttackHittable = true;

        /// <summary>
        /// 近づいた時に立って出現するモーションのコールバック
        /// </summary>
        public Action NotifyPlayerTouchAppearTrigger = null;

        /// <summary>
        /// 巡回中のプレイヤーへ気付いた際のコールバック通知　プレイヤー検知通知
        /// </summary>
        public Action NotifyPlayerDetect = null;

        /// <summary>
        /// 移動をトリガーに開始した衝突判定にプレイヤーが当たった時に呼ばれる
        /// </summary>
        public Action NotifyAttackHit = null;

        /// <summary>
        /// プレイヤーを見失った
        /// </summary>
        public Action NotifyGiveUpSeekPlayer = null;

        /// <summary>
        /// プレイヤーが居るマップに移動した
        /// </summary>
        public Action NotifyGotoPlayerStayedMap = null;

        /// <summary>キャラクターのID</summary>
        public GameDefine.ACTOR Actor 
        { 
            get
            {
                return  actor;
            }
        }

        /// <summary>敵キャラがプレイヤーと同じマップにいるかどうか</summary>
        public bool IsStaySameMap { get; private set; } = false;


        /// <summary>警戒SE再生用の AudioSource</summary>
        private AudioSource audioSource = null;

        /// <summary>潜伏先リスト</summary>
        List<Transform> availableAmbushPoint = null;

        /// <summary>
        /// Read by GotoNextMap and FinalizeAttack without a null check, so it must be registered
        /// through RegistPlayerStatusGetter before the enemy can leave ambush or finish an attack.
        /// </summary>
        IPlayerStatusGetter playerStatusGetter = null;
        
        /// <summary>
        /// タスク動作用のコルーチン
        /// </summary>
        IEnumerator taskCoroutine;


        /// <summary>
        /// Wiring only; state is reset again in Initialize. The hit-check senders, the
        /// EnemyOperationController and a child AudioSource must all exist on the prefab, because
        /// each is used right after being fetched.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // ライトアップ制御の取得
            lightUpCtrl = GetComponentInChildren<EnemyLightUpController>(true);

            // 動作制御の生成
            operationCtrl = GetComponent<EnemyOperationController>();
            // The operation controller reports direction changes and move rates back here;
            // OnNotifyMove forwards the rate to whichever task is current.
            operationCtrl.SetCharaParameter(charaParam);
            operationCtrl.NotifyChangeDirection = OnNotifyChangeDirection;
            operationCtrl.NotifyMoveRate = OnNotifyMove;

            // イベントトリガ対象を指定
            appearTriggerCtrl.SetCallback(OnNotifyPlayerTouchAppearTrigger);
            // Each sender is limited to colliders tagged "Player", so only the player raises these
            // callbacks.
            appearTriggerCtrl.SetAllowCollisionTag(new string[] { DETECT_TARGET_TAG });

            // 有効な衝突通知
            playerDetectorCtrl.SetCallback(OnNotifyPlayerDetect);
            playerDetectorCtrl.SetAllowCollisionTag(new string[] { DETECT_TARGET_TAG });

            // 有効な衝突通知：攻撃開始用
            attackBeginInteractionCtrl.SetCallback(OnNotifyBeginAttack);
            attackBeginInteractionCtrl.SetAllowCollisionTag(new string[] { DETECT_TARGET_TAG });

            // 有効な衝突通知
            attackInteractionCtrl.SetCallback(OnNotifyAttackHit);
            attackInteractionCtrl.SetAllowCollisionTag(new string[] { DETECT_TARGET_TAG });

            // マップ変更関連の初期化
            currentAmbushPointIdx = 0;
            // The ambush index, player map name and move-map appear position describe where the
            // enemy is; until SetMapInfoOfPlayerStay runs, the player map name is empty and
            // IsStaySameMap stays false.
            playerStayedMapName = string.Empty;
            appearPosForMoveMap = Vector2.zero;

            // AI状態生成器の生成
            taskFactory = new EnemyTaskFactory(
                motionCtrl,
                operationCtrl,
                lightUpCtrl);

            // 初期状態はゲーム開始時のまま
            currentState = EnemyTaskFactory.STATE.WAIT;

            // False until map information arrives, which keeps SetVisible and OnNotifyAttackHit
            // inactive at start-up.
            IsStaySameMap = false;

            // 警戒SE再生用の AudioSource を取得
            audioSource = GetComponentInChildren<AudioSource>();

            // Seグループのミキサーを使用するようにしておく
            audioSource.outputAudioMixerGroup = Core.I.Sound.GetTargetAudioMixerGroup("Se");
        }
    
        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            // Returns the enemy to its start state: every trigger and collider off, WAIT task
            // installed, head hidden, map tracking cleared and any running sequence coroutine
            // stopped.
            base.Initialize();

            operationCtrl.Initialize();

            currentAmbushPointIdx = 0;

            // 状態変更に必要なトリガーを無効化
            appearTriggerCtrl.SetEnable(false);
            // All four hit checks start disabled; each state method turns on only the ones its
            // state needs.
            playerDetectorCtrl.SetEnable(false);
            // Turns off the attack-begin trigger together with the block collider.
            SetAttackableAndBlockable(false);
            playerPushCollider.enabled = false;
            playerBlockCollider.enabled = false;
            isAttackHittable = true;

            // The WAIT task is taken from the factory without calling ClearnUp on the previous
            // task, unlike the Start methods.
            currentState = EnemyTaskFactory.STATE.WAIT;
            actionTask = taskFactory.GetTask(currentState);

            // 首落としを表示しない状態に
            dropHead.SetActive(false);

            playerStayedMapName = string.Empty;
            IsStaySameMap = false;

            appearPosForMoveMap = Vector2.zero;

            // Done last so a sequence left over from before re-initialisation cannot keep changing
            // state.
            AbortTaskCoroutine();
        }

        /// <summary>
        /// プレイヤーステータス情報の IF の設定
        /// </summary>
        /// <param name="getter_interface"> IPlayerStatusGetter </param>
        public void RegistPlayerStatusGetter(IPlayerStatusGetter getter_interface)
        {
            // The getter supplies the player's operable and hiding status used by GotoNextMap and
            // FinalizeAttack.
            playerStatusGetter = getter_interface;
        }

        /// <summary>
        /// 毎フレーム更新
        /// </summary>
        private void Update()
        {
            // When the operation controller reports the character not operable, the current task
            // gets no Update calls, so its per-frame behaviour halts.
            if (operationCtrl.IsOperatable == false)
            {
                // キャラクター動作可能時のみ更新
                return;
            }

            // 現在のタスクで動作させる
            actionTask?.Update();
        }

        /// <summary>向きの切り替え</summary>
        /// <note>オーバーライド</note>
        public override void SetDirection(bool is_left)
        {
            base.SetDirection(is_left);
        }

        /// <summary>アクティブ状態を切り替える</summary>
        public override void SetActive(bool is_on)
        {
            // Cleans up the current task only when deactivating; activating leaves the task as it
            // is.
            if (is_on == false)
            {
                actionTask.ClearnUp();
            }

            base.SetActive(is_on);
        }

        /// <summary>狂乱モードのセット</summary>
        public void SetCrazyMode(bool is_on)
        {
            // Read by ProcAttack when an attack begins, both to configure the attack task and to
            // choose between the two hit-window timings; also written to save data.
            isCrazyMode = is_on;
        }

        /// <summary>
        /// 追跡先を設定する
        /// </summary>
        /// <param name="target">追跡先</param>
        public void SetChaseTarget(Transform target)
        {
            // Stored for the state methods to use later; when already chasing, the running chase
            // task is retargeted at once.
            ChaseTarget = target;

            // 追跡中なら設定
            if (currentState == EnemyTaskFactory.STATE.CHASE)
            {
                ((EnemyChaseTask)actionTask).SetChaseTarget(ChaseTarget);
            }
        }


        /// <summary>
        /// 待ち伏せ地点のインデックスを設定する
        /// </summary>
        /// <param name="ambush_point_idx">待ち伏せ地点のインデックス</param>
        public void SetAmbushPointIdx(int ambush_point_idx)
        {
            // When ambushing, the running ambush task gets the stay time for the new index from
            // the game data model.
            currentAmbushPointIdx = ambush_point_idx;

            // 敵エネミーがアンバッシュ中ならアンバッシュ時間を更新する
            if(currentState == EnemyTaskFactory.STATE.AMBUSH)
            {
                ((EnemyAmbushTask)actionTask).SetStayTime(Core.I.App.gameDataModel.GetEnemyAmbushingTime(currentAmbushPointIdx));
            }
        }

        /// <summary>
        /// エネミーが現在待ち伏せているマップ名を設定する
        /// </summary>
        /// <param name="map_name"></param>
        public void SetAppearMapName(string map_name)
        {
            // Converts a map name into the ambush point index through the game data model, then
            // applies it through SetAmbushPointIdx.
            SetAmbushPointIdx(Core.I.App.gameDataModel.GetEnemyAmbushPointIdx(map_name));
        }

        /// <summary>動作可能かを設定する</summary>
        public override void SetOperatable(bool is_on)
        {
            // Only the move lock of the operation controller is changed here; Update and the hit
            // callbacks check IsOperatable on that same controller.
            Debug.Log($"敵キャラ動作設定: {is_on}");
            operationCtrl.SetDisableMove(! is_on);
        }

        /// <summary>is_visible の状態を設定する</summary>
        public void SetVisible(bool is_visible)
        {
            // Visibility changes go to the current task only while the enemy shares the player's
            // map; otherwise the call does nothing.
            Debug.Log($"敵キャラクター表示変更：[同室 = {IsStaySameMap}], [State = {currentState}]");
            if (IsStaySameMap == false)
            {
                // プレイヤーと同じマップでなければ何もしない
                return;
            }

            // 現在のタスクで動作させる
            actionTask.ChangeVisible(is_visible);
        }

        /// <summary>攻撃可能かを設定する</summary>
        public void SetAttackHitable(bool is_on)
        {
            // Checked when the attack hit window opens in ProcAttack and again in
            // OnNotifyAttackHit, so turning it off blocks the hit either way.
            isAttackHittable = is_on;
        }

        /// <summary>エネミーが隠れる場所を更新する</summary>
        private void UpdateAmbushPosition()
        {
            // リストの中からランダムに配置場所を更新する
            int randomIds = UnityEngine.Random.Range(0, availableAmbushPoint.Count);
            // Random.Range with ints excludes the upper bound, so the index lies in [0, Count).
            // With three pop points it picks 0, 1 or 2. The list comes from
            // UpdatePlayerStayMapInfo and needs at least one entry, since a count of zero gives
            // index 0 on an empty list.
            transform.position = availableAmbushPoint[randomIds].position;
        }

        /// <summary>
        /// 実行中タスクのコルーチンを破棄する
        /// </summary>
        private void AbortTaskCoroutine()
        {
            // Stopping and nulling the reference also prevents Resume from restarting it later.
            if (taskCoroutine != null)
            {
                Debug.Log("敵キャラクター：タスクコルーチン破棄");
                StopCoroutine(taskCoroutine);
                taskCoroutine = null;
            }
        }



        /// <summary>プレイヤー滞在マップの情報を設定する</summary>
         public void SetMapInfoOfPlayerStay(IMapInfomation map_infomation, Vector2 player_appear_pos, bool is_chasable_map)
        {
            // プレイヤー滞在マップ情報の更新
            UpdatePlayerStayMapInfo(map_infomation);

            // 状態に関わらずリセット
            audioSource.Stop();

            // 待ち伏せ中の場合は判定を切り替えて終了
            if (currentState == EnemyTaskFactory.STATE.AMBUSH)
            {
                // プレイヤーと同室の場合は出現トリガーを有効に
                appearTriggerCtrl.SetEnable(IsStaySameMap);
                // While ambushing the state is kept; only the appear trigger is switched on or off
                // to match whether the enemy is now in the player's map.
                return;
            }

            // 追跡可能なマップの場合
            if (is_chasable_map)
            {
                // 追跡中もしくは攻撃中なら移動準備へ
                if(currentState == EnemyTaskFactory.STATE.CHASE || currentState == EnemyTaskFactory.STATE.ATTACK)
                {
                    // A chasing or attacking enemy in a chasable map follows the player by
                    // preparing a map move instead of returning to ambush.
                    ReadyToMoveMapWherePlayerIs(player_appear_pos);
                    return;
                }
            }


            // 同じマップなら出現位置を更新
            if (IsStaySameMap)
            {
                // In every other case the enemy returns to ambush, and when the player's map is
                // its own it first jumps to a random pop point in that map.
                UpdateAmbushPosition();
            }
            
            // 待ち伏せ状態へ
            StartAmbush(true);
        }
    
        /// <summary>
        /// プレイヤーの居るマップ名を修正して
        /// プレイヤーと同範囲にいるかを判定しておく。
        /// </summary>
        public void UpdatePlayerStayMapInfo(IMapInfomation player_stayed_map_info)
        {
            // 現在いるマップ名
            string currentmap_name = Core.I.App.gameDataModel.GetEnemyAmbushingMapName(currentAmbushPointIdx);

            // Compares the enemy's ambush map name with the player's map name; the enemy's name is
            // looked up from the current index, so the index must already be up to date.
            playerStayedMapName = player_stayed_map_info.GetMapName();    // プレイヤーがいるマップ
            // Replaces the pop point list with the one for the player's map, which
            // UpdateAmbushPosition picks from.
            IsStaySameMap = currentmap_name.Equals(playerStayedMapName);

            // 出る場所リストの更新
            availableAmbushPoint = player_stayed_map_info.GetPopPositionList();
        }


        /// <summary>イベント再生の関係での移動アニメーションの再生</summary>
        public override void ForceMove(string motion_name, float pos_x, float duration, Action complete_callback)
        {
            // 向きを合わせる
            bool is_left = transform.localPosition.x > pos_x;
            // Faces left when the target x is smaller than the current local x; with local x 4 and
            // pos_x 1 the enemy faces left.
            SetDirection(is_left);
            // The motion plays for the whole tween; only the walking pose name is switched back to
            // the wait motion when the move ends.
            motionCtrl.PlayMotionFromPoseName(motion_name);

            // 既存のツインがあったら止める
            if (forceMoveTween != null)
            {
                // Kill(true) completes the old tween before killing it, so its OnComplete runs:
                // the enemy snaps to the old target and the old callback is invoked before the new
                // move starts.
                forceMoveTween.Kill(true);
            }

            // Moves only the local x at constant speed; y is left alone.
            forceMoveTween = 
                transform.DOLocalMoveX(pos_x, duration)
                    .SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        // Cleared first so a later ForceMove does not try to kill a finished
                        // tween.
                        forceMoveTween = null;

                        // 歩きモーションの場合は待機モーションに戻す
                        if(motion_name.Equals("横：歩き"))
                        {
                            // Exact string match; any other motion name keeps playing after the
                            // move.
                            motionCtrl.StartWait();
                        }

                        // 強制移動後に明確な行動を予測できないので固定位置に移動
                        transform.SetLocalPositionX(pos_x);


                        // Called after the position is snapped, so callers see the final x.
                        complete_callback?.Invoke();
                    });
        }
    
        /// <summary>
        ///  次の待ち伏せマップへ移動する
        /// </summary>
        public void GotoNextMap()
        {
            // 待ち伏せるマップの更新
            currentAmbushPointIdx = Core.I.App.gameDataModel.GetNextAmbushPointIdx(currentAmbushPointIdx);

            // 現在いるマップ名
            string currentmap_name  = Core.I.App.gameDataModel.GetEnemyAmbushingMapName(currentAmbushPointIdx);
            // Recomputed after the index advances, using the player map name stored by
            // UpdatePlayerStayMapInfo.
            IsStaySameMap = currentmap_name.Equals(playerStayedMapName);

            // 出現位置の更新
            if(IsStaySameMap)
            {
                // Jumps to a random pop point only when the new ambush map is the player's map.
                UpdateAmbushPosition();
            }

            // GotoNextMap is the hand-off used by the ambush task when its stay time ends and by
            // the patrol task when its fade-out ends, so ambush and patrol alternate between maps.
            Debug.Log($"<color=yellow>Enemy::GotoNextMap()：同一マップ？ = {IsStaySameMap}, プレイヤー操作可能？ = {playerStatusGetter.CheckOperatable()}</color>");
            // The enemy enters patrol only when it reached the player's map and the player can be
            // controlled; NotifyGotoPlayerStayedMap is invoked without a null check and must be
            // assigned. Otherwise it goes straight back to ambush and waits out the next stay
            // time.
            if (IsStaySameMap && playerStatusGetter.CheckOperatable())
            {
                // プレイヤーが現在居て操作可能なら通知
                NotifyGotoPlayerStayedMap.Invoke();
                // 巡回状態に切り替え
                StartPatrol();

                // フェードイン
                motionCtrl.StartFade(true, 0.5f);
            }
            else
            {
                // プレイヤー出現マップに来ていない　or 他イベント進行中　なら待機を再度実行
                StartAmbush(true);
            }
        }

        /// <summary>
        /// セーブデータ用の情報構造体を返す
        /// </summary>
        public EnemyCharaInfo GetInfoForSaveData()
        {
            // 位置の取得
            Vector2 pos_vec = GetCurrentPosition();

            // 保存データ用の情報を返す
            return new EnemyCharaInfo()    
            {
                Actor = actor,
                Direction = Direction,
                PosX = pos_vec.x,
                PosY = pos_vec.y,
                AmBushPointIdx = currentAmbushPointIdx,
                IsCrayMode = isCrazyMode,
            };
        }

        /// <summary>警戒音を鳴らす</summary>
        public void PlayCautionSound()
        {
            // Assigns the cached clip for this key to the enemy's own AudioSource;
            // SetMapInfoOfPlayerStay stops it on every map change.
            audioSource.clip = Core.I.AudioClipCacher.GetAudioClipCache("SE_010");
            audioSource.Play();
        }

        /// <summary>プレイヤーの隠れ場所をブロックできる距離にいるかを判定</summary>
        public bool CheckCanBlockPlayerHide()
        {
            // Compares horizontal distance only. With a range of 2, target x 3.5 and enemy x 2.0
            // the gap is 1.5, so blocking is allowed; a missing chase target or a different map
            // always returns false.
            return 
                ChaseTarget != null &&
                IsStaySameMap &&
                Mathf.Abs(ChaseTarget.position.x - transform.position.x) < blockPlayerHidingRange;
        }

        /// <summary>プレイヤーの隠れ場所ブロック用判定の切り替え</summary>
        private void SetAttackableAndBlockable(bool is_on)
        {
            // The attack-begin trigger and the block collider are always switched together here;
            // StartAttack is the one place that separates them.
            attackBeginInteractionCtrl.SetEnable(is_on);
            playerBlockCollider.enabled = is_on;
        }      
        
        

        /// <summary>マップ移動の終了</summary>
        private void FinalizeMoveMap()
        {
            // Registered with the chase task as its map-move finalizer. It turns the attack
            // trigger and blocking back on after ReadyToMoveMapWherePlayerIs turned them off, and
            // turns the push collider off.
            SetAttackableAndBlockable(true);
            playerPushCollider.enabled = false;
        }

        /// <summary>攻撃を終了</summary>
        private void FinalizeAttack()
        {
            // プレイヤーが隠れているならサーチに変化
            if (playerStatusGetter.CheckNowHiding())
            {
                // A hiding player sends the enemy to search directly through StartSearch, which
                // skips the CanChangeToSearch check done by ReadyToSearch.
                StartSearch();
            }
            else
            {
                // Otherwise chase resumes, subject to StartChase's own CanChangeToChase check.
                StartChase();
            }
        }



        /// <summary>
        /// 保有するタスクの停止
        /// </summary>
        public override void Pause()
        {
            // The task and any running sequence are suspended together so their timings stay in
            // step.
            base.Pause();

            // 現在のタスクを一時停止する
            actionTask?.Pause();

            // StopCoroutine keeps the enumerator in taskCoroutine, so Resume continues the same
            // sequence from the yield where it stopped. The time-based waits only add
            // Time.deltaTime while running, so paused time does not count.
            if (taskCoroutine != null)
            {
                Debug.Log("敵キャラ：タスク一時停止");
                StopCoroutine(taskCoroutine);
            }
        }

        /// <summary>
        /// 保有するタスクの再開
        /// </summary>
        public override void Resume()
        {
            // Mirror of Pause: restarts the stored enumerator only if a sequence was still in
            // progress.
            base.Resume();

            // 現在のタスクを再開する
            actionTask?.Resume();

            if (taskCoroutine != null)
            {
                Debug.Log("敵キャラ：タスク再開");
                // Restarts the same enumerator; the sequence is not re-created from the beginning.
                StartCoroutine(taskCoroutine);
            }
        }

        /// <summary>出現状態の開始</summary>
        public void StartAppear(Action complete_callback)
        {
            // The previous state is captured before switching, because it decides both how the
            // appear task plays and whether a coroutine is needed.
            Debug.Log($"敵キャラ：出現開始: from {actionTask}");

            // 遷移元の状態
            EnemyTaskFactory.STATE from_state = currentState;

            // 判定を無効化
            appearTriggerCtrl.SetEnable(false);
            // Every attack-related check is closed so contact during the appear motion cannot
            // start or land an attack.
            SetAttackableAndBlockable(false);
            attackInteractionCtrl.SetEnable(false);

            // 出現状態に変更
            currentState = EnemyTaskFactory.STATE.APPEAR;
            // The old task must be cleaned up before the factory task for the new state replaces
            // it; every Start method follows this order.
            actionTask.ClearnUp();
            actionTask = taskFactory.GetTask(currentState);
            EnemyAppearTask appear_task = actionTask as EnemyAppearTask;
            // ChaseTarget must be set, since its x position tells the appear task on which side
            // the target stands.
            appear_task.SetCaller(from_state);
            appear_task.SetIsTargetInTheLeftOrRight(ChaseTarget.position.x < transform.position.x);
            // Clears any earlier sequence before this one may start and take the taskCoroutine
            // slot.
            AbortTaskCoroutine();

            //出現音
            Core.I.Sound.PlaySe("SE_017");

            // Only an appearance from LOOKINTO plays the full sequence; from any other state the
            // callback fires at once while the APPEAR task is installed.
            if(from_state == EnemyTaskFactory.STATE.LOOKINTO)
            {
                // 覗き込みモードからの遷移
                taskCoroutine = ProcAppear(appear_task, complete_callback);
                // Stored in taskCoroutine so Pause, Resume and later transitions can stop or
                // continue it.
                StartCoroutine(taskCoroutine);
            }
            else
            {
                // 即終了
                complete_callback?.Invoke();
            }
        }

        /// <summary>
        /// 出現状態のタスク遷移用
        /// </summary>
        /// <param name="appear_task">出現タスクのインスタンス</param>
        /// <param name="complete_callback">出現完了コールバック</param>
        /// <returns></returns>
        private IEnumerator ProcAppear(EnemyAppearTask appear_task, Action complete_callback)
        {
            // 直前アクション
            bool is_pre_action_finish = false;    // 完了通知
            // Pre-action, action and after-action each run to their completion callbacks before
            // the next starts, waiting one frame per check.
            appear_task.PlayPreAction(0f, () =>
            {
                is_pre_action_finish = true;
            });
            while (is_pre_action_finish == false)
            {
                yield return null;
            }

            //声
            audioSource.clip = Core.I.AudioClipCacher.GetAudioClipCache("91013");
            // Plays the voice clip for this key between the pre-action and the main action.
            audioSource.Play();

            // 起動アクション
            bool is_action_finish = false;    // 完了通知
            appear_task.PlayAction(0f, () =>
            {
                is_action_finish = true;
            });
            while (is_action_finish == false)
            {
                yield return null;
            }

            // 起動後アクション
            bool is_after_action_finish = false;    // 完了通知
            appear_task.PlayAfterAction(0f, () =>
            {
                is_after_action_finish = true;
            });
            while (is_after_action_finish == false)
            {
                yield return null;
            }

            // 2秒停止
            float wait_time = 0f;
            // Holds for about two seconds of unpaused time, rounded up to the next frame, before
            // the light is turned off.
            while (wait_time < 2f)
            {
                wait_time += Time.deltaTime;
                yield return null;
            }

            // ライトオフ
            appear_task.LightUpOff();

            // コルーチンの開放
            if (taskCoroutine != null)
            {
                // Nulled before the callback so a transition made by the callback does not stop
                // this finished coroutine.
                taskCoroutine = null;
            }

            // Callers normally move on to the next state from here, for example chasing.
            complete_callback?.Invoke();
        }

        /// <summary>待ち伏せ状態の開始</summary>
        public void StartAmbush(bool is_immediate = false)
        {
            // is_immediate is passed on to the ambush task's pre-action.
            Debug.Log($"敵キャラ：待ち伏せ開始: from {actionTask} / プレイヤーと同じマップ = {IsStaySameMap} / 即実行 = {is_immediate}");

            // Any appear, attack or map-move sequence is dropped because ambush replaces it.
            AbortTaskCoroutine();

            // 検知用判定を無効化
            playerDetectorCtrl.SetEnable(false);

            // 攻撃可能状態を解除
            SetAttackableAndBlockable(false);
            // Detection and all attack checks are turned off for the duration of the ambush.
            attackInteractionCtrl.SetEnable(false);

            // 待ち伏せ状態に変更
            currentState = EnemyTaskFactory.STATE.AMBUSH;
            // Outgoing task cleaned up before the ambush task replaces it.
            actionTask.ClearnUp();
            actionTask = taskFactory.GetTask(currentState);
            EnemyAmbushTask ambush_task = actionTask as EnemyAmbushTask;
            // The stay time depends on the current ambush point index; SetAmbushPointIdx can
            // update it while ambushing.
            ambush_task.SetStayTime(Core.I.App.gameDataModel.GetEnemyAmbushingTime(currentAmbushPointIdx));
            // When the stay time ends the ambush task calls GotoNextMap, which either starts
            // patrol or starts another ambush.
            ambush_task.NotifyGoToNextMap = GotoNextMap;
            // The appear trigger opens only after the pre-action completes and only if the enemy
            // is in the player's map, so a player elsewhere cannot trigger it.
            ambush_task.PlayPreAction(0f, is_immediate, () =>
            {
                // プレイヤーと同室の場合は出現トリガーを有効に
                appearTriggerCtrl.SetEnable(IsStaySameMap);
            });
        }

        /// <summary>覗き込み状態の開始</summary>
        /// <note>巡回から切り替える際に無駄なモーションがかからないようにここで実行しておく</note>
        public void StartLookInto()
        {
            // The appear trigger is opened here; when the player touches it, listeners of
            // NotifyPlayerTouchAppearTrigger can call StartAppear, which then sees LOOKINTO as its
            // previous state and plays the full appear sequence.
            Debug.Log($"敵キャラ：覗き込み開始: from {actionTask}");
            // 覗き込み状態に変更
            appearTriggerCtrl.SetEnable(true);    // 有効にして出現状態への移行準備を行う

            // 安全のため攻撃無効化
            SetAttackableAndBlockable(false);
            // Attack checks are switched off whatever state the enemy came from.
            attackInteractionCtrl.SetEnable(false);

            // No coroutine is aborted here, unlike most other Start methods.
            currentState = EnemyTaskFactory.STATE.LOOKINTO;
            actionTask.ClearnUp();
            actionTask = taskFactory.GetTask(currentState);
            // Plays the look-in task's pre-action with its default arguments.
            actionTask.PlayPreAction();
        }

        /// <summary>巡回状態の開始</summary>
        public void StartPatrol()
        {
            // ChaseTarget must be set; the log line and the facing check below both read it.
            Debug.Log($"敵キャラ：巡回開始 [{ChaseTarget.gameObject.name}]: from {actionTask}");

            // 巡回状態に変更
            currentState = EnemyTaskFactory.STATE.PATROL;
            // Outgoing task cleaned up before the patrol task replaces it.
            actionTask.ClearnUp();
            actionTask = taskFactory.GetTask(EnemyTaskFactory.STATE.PATROL);

            // Faces the target at the start of patrol: a target at x 1 and an enemy at x 3 makes
            // it face left.
            SetDirection(ChaseTarget.position.x < transform.position.x);
            EnemyPatrolTask patrol_task = actionTask as EnemyPatrolTask;
            // The patrol task moves this transform toward the chase target. On arrival it closes
            // the detector; after its fade-out it calls GotoNextMap.
            patrol_task.SetMyTransform(transform);
            patrol_task.SetMoveTarget(ChaseTarget);

            // 目標位置到達で検知終了
            patrol_task.NotifyReachTargetPoint = () =>
            {
                // 検知用判定を無効化
                playerDetectorCtrl.SetEnable(false);
            };

            // フェードアウト終了 → 次マップに移動する
            patrol_task.NotifyCompleteFadeOut = GotoNextMap;

            // 検知用判定を有効化
            playerDetectorCtrl.SetEnable(true);

            // その他な判定無効化
            appearTriggerCtrl.SetEnable(false);

            // 攻撃判定を無効化する
            SetAttackableAndBlockable(false);
        }

        /// <summary>発見時の開始前演出</summary>
        public void StartPreDetection()
        {
            // The detector is closed first so a single detection drives one pre-action, then the
            // current task's pre-action plays.
            playerDetectorCtrl.SetEnable(false); // 無効

            // 直前アクションの再生
            actionTask.PlayPreAction(0f);
        }

        /// <summary>プレイヤーまっすぐ見て発見モードへの移行</summary>
        public void StartDetection(Action complete_callback)
        {
            // 出現モードへの移行
            StartAppear(complete_callback);
        }

        /// <summary>追跡状態の開始</summary>
        public void StartChase()
        {
            // タスクに移行不可
            if (actionTask.CanChangeToChase == false)
            {
                // The current task can refuse the switch; the enemy then stays in its current
                // state and none of the setup below runs.
                Debug.Log($"敵キャラ：追跡モードへの変更不可: {actionTask}");
                return;
            }

            Debug.Log($"敵キャラ：追跡開始 [{ChaseTarget.gameObject.name}]: from {actionTask}");
            // Appear, attack or map-move sequences are dropped, except that
            // ReadyToMoveMapWherePlayerIs starts a new one right after this call.
            AbortTaskCoroutine();// タスク終了と同時に消す

            // 判定の状態をリセット
            playerDetectorCtrl.SetEnable(false);
            // Detector and attack hit window are closed; the attack-begin trigger is reopened at
            // the end of this method.
            attackInteractionCtrl.SetEnable(false);

            // 追跡状態に変更
            currentState = EnemyTaskFactory.STATE.CHASE;
            // Outgoing task cleaned up before the chase task replaces it.
            actionTask.ClearnUp();
            actionTask = taskFactory.GetTask(currentState);

            // 追跡対象の方向に向く
            SetDirection(ChaseTarget.position.x < transform.position.x);

            // 自身の Transform を教えておく
            EnemyChaseTask chase_task = actionTask as EnemyChaseTask;
            // The chase task gets this transform, the target and FinalizeMoveMap, which it calls
            // when a map move completes.
            chase_task.SetMyTransform(transform);

            // 追跡対象を教えておく
            chase_task.SetChaseTarget(ChaseTarget);

            // マップ移動終了時のフローの実行
            chase_task.SetMoveMapFinalizer(FinalizeMoveMap);

            // プレイヤーの隠れ場所ブロック用判定を有効にしておく
            SetAttackableAndBlockable(true);
        }

        /// <summary>攻撃状態の開始</summary>
        private void StartAttack()
        {
            // タスクに移行不可
            if (actionTask.CanAttack == false)
            {
                // The current task can refuse; the attack-begin contact is then ignored and
                // nothing changes.
                Debug.Log($"敵キャラ：攻撃モードへの変更不可: {actionTask}");
                return;
            }

            // Any earlier sequence must be gone before ProcAttack takes the taskCoroutine slot.
            AbortTaskCoroutine();// タスク終了と同時に消す

            // 判定状態の変更
            attackBeginInteractionCtrl.SetEnable(false);
            // The attack-begin trigger closes so the attack cannot restart itself, while the block
            // collider stays on during the attack.
            playerBlockCollider.enabled = true;

            // Logged before the switch, so the log shows the previous task.
            Debug.Log($"敵キャラ：攻撃開始: from {actionTask}");

            // 攻撃状態に変更
            currentState = EnemyTaskFactory.STATE.ATTACK;
            actionTask.ClearnUp();
            // Outgoing task cleaned up before the attack task replaces it.
            actionTask = taskFactory.GetTask(currentState);

            // 攻撃の進行はコルーチン内で扱う
            taskCoroutine = ProcAttack(actionTask as EnemyAttackTask);
            // The attack sequence and its hit windows are timed in ProcAttack; when it runs to the
            // end it calls FinalizeAttack.
            StartCoroutine(taskCoroutine);
        }

        /// <summary>
        /// 攻撃状態のタスク遷移用
        /// </summary>
        /// <param name="action_task">攻撃タスクのインスタンス</param>
        /// <returns></returns>
        private IEnumerator ProcAttack(EnemyAttackTask action_task)
        {
            // Logs whether hits are allowed at the time the sequence begins.
            Debug.Log($"敵キャラ：攻撃判定開始：{isAttackHittable}");

            // The attack task receives the crazy-mode flag and FinalizeAttack as its finalizer.
            action_task.SetCrazyMode(isCrazyMode);
            action_task.SetFinalizer(FinalizeAttack);

            // 直前アクション
            bool is_pre_action_finish = false;    // 完了通知
            // The main action starts only after the pre-action has reported completion.
            action_task.PlayPreAction(0f, () =>
            {
                is_pre_action_finish = true;
            });
            while (is_pre_action_finish == false)
            {
                yield return null;
            }

            // 起動アクション
            bool is_action_finish = false;    // 完了通知
            // The action runs on its own; the timed hit windows below are counted from this call
            // while it plays.
            action_task.PlayAction(0f, () =>
            {
                is_action_finish = true;
            });

            // 攻撃用判定の更新
            if (isCrazyMode)
            {
                // 狂乱モードなら
                // 首振り（1回目）待機
                float wait_time = 0f;
                // Crazy mode opens two hit windows measured from the action start: the first at
                // about 0.7 s, closing at about 0.8 s; the second at about 0.8 + 1.2 = 2.0 s,
                // closing at about 2.1 s. Each wait can overrun by up to one frame.
                while (wait_time < 0.7f)
                {
                    wait_time += Time.deltaTime;
                    yield return null;
                }

                // 首振り判定発生
                Debug.Log($"敵キャラ：攻撃判定発生：振り下げ：{isAttackHittable}");
                // When hits are currently not allowed, the window stays closed even though the
                // timing runs.
                attackInteractionCtrl.SetEnable(isAttackHittable);

                // 首振り判定消去待機
                wait_time = 0f;
                while (wait_time < 0.1f)
                {
                    wait_time += Time.deltaTime;
                    yield return null;
                }

                // 首振り判定消去
                Debug.Log($"敵キャラ：攻撃判定消失：振り下げ：{isAttackHittable}");
                // The window lasts only about 0.1 s, so a hit needs player contact during that
                // time.
                attackInteractionCtrl.SetEnable(false);

                // 首振り（2回目）待機
                wait_time = 0f;
                // Gap before the upward swing.
                while (wait_time < 1.2f)
                {
                    wait_time += Time.deltaTime;
                    yield return null;
                }

                // 首振り判定発生
                Debug.Log($"敵キャラ：攻撃判定発生：振り上げ：{isAttackHittable}");
                attackInteractionCtrl.SetEnable(isAttackHittable);

                // 首振り判定消去待機
                wait_time = 0f;
                while (wait_time < 0.1f)
                {
                    wait_time += Time.deltaTime;
                    yield return null;
                }

                // 首振り判定消去
                Debug.Log($"敵キャラ：攻撃判定消失：振り上げ：{isAttackHittable}");
                attackInteractionCtrl.SetEnable(false);
                // After the last window the attack-begin trigger and block collider are closed as
                // well, so no new attack starts before the task finishes.
                SetAttackableAndBlockable(false);

                // Waits for the action itself to report completion, which may come after the timed
                // windows.
                while (is_action_finish == false)
                {
                    yield return null;
                }
            }
            else
            {
                // 通常なら一定経過後に首狩り判定を出して攻撃終了

                // 首振り判定発生まで待機
                float wait_time = 0f;
                // Normal mode opens a single window at about 1.1 s after the action starts and
                // closes it at about 1.2 s.
                while (wait_time < 1.1f)
                {
                    wait_time += Time.deltaTime;
                    yield return null;
                }

                // 首振り判定発生
                Debug.Log($"敵キャラ：攻撃判定発生：{isAttackHittable}");
                // Opens only when hits are currently allowed.
                attackInteractionCtrl.SetEnable(isAttackHittable);

                // 首振り判定消去待機
                wait_time = 0f;
                while (wait_time < 0.1f)
                {
                    wait_time += Time.deltaTime;
                    yield return null;
                }

                // 首振り判定消去
                Debug.Log($"敵キャラ：攻撃判定消失：{isAttackHittable}");
                attackInteractionCtrl.SetEnable(false);
                // Attack-begin trigger and block collider are closed along with the hit window.
                SetAttackableAndBlockable(false);

                // Waits for the action to complete before the grace period starts.
                while (is_action_finish == false)
                {
                    yield return null;
                }
                // 攻撃回避操作猶予時間
                wait_time = 0f;
                // About 0.5 s more in which the player can still react before the after-action
                // plays.
                while (wait_time < 0.5f)
                {
                    wait_time += Time.deltaTime;
                    yield return null;
                }
            }

            // 起動後アクション
            bool is_after_action_finish = false;    // 完了通知
            // Both modes end with the after-action, waited on like the other steps.
            action_task.PlayAfterAction(0f, () =>
            {
                is_after_action_finish = true;
            });
            while (is_after_action_finish == false)
            {
                yield return null;
            }

            // コルーチンの開放
            if (taskCoroutine != null)
            {
                // Nulled before FinalizeAttack so the transition it makes does not stop this
                // finished coroutine.
                taskCoroutine = null;
            }
            // Chooses search or chase according to whether the player is hiding.
            FinalizeAttack();
        }

        /// <summary>
        /// プレイヤー捜索モードへの移行準備を行い
        /// 捜索を開始する
        /// </summary>
        public void ReadyToSearch()
        {
            // タスクに移行不可
            if (actionTask.CanChangeToSearch == false)
            {
                // The current task can refuse; no state changes in that case.
                Debug.Log($"敵キャラ：捜索モードへの変更不可: {actionTask}");
                return;
            }

            // Attack checks close before any teleport so the enemy cannot attack during the jump.
            Debug.Log($"敵キャラ：捜索開始: from {actionTask} : 同室 = {IsStaySameMap}");

            // 攻撃判定を無効化
            SetAttackableAndBlockable(false);
            attackInteractionCtrl.SetEnable(false);

            // 違うマップに居る場合は瞬間移動後に探しはじめる
            if (IsStaySameMap == false)
            {
                // An enemy in another map is moved next to the player's map entry point and made
                // opaque at once before searching.
                UpdatePositionToPlayerPosition();
                // 不透明にしておく
                motionCtrl.StartFade(true, 0f);
            }

            // StartSearch itself does not check CanChangeToSearch; that check was done above.
            StartSearch();

        }

        /// <summary>プレイヤー捜索モードの開始</summary>
        private void StartSearch()
        {
            // Also reached from FinalizeAttack, which calls it without the CanChangeToSearch
            // check.
            Debug.Log("プレイヤー捜索モード開始.");
            // Clears any sequence, including a map move started for a chase.
            AbortTaskCoroutine();

            // プレイヤー押し出し用のコライダを無効に.
            playerPushCollider.enabled = false;

            // 捜索状態に変更
            currentState = EnemyTaskFactory.STATE.SEARCH;
            // Outgoing task cleaned up before the search task replaces it.
            actionTask.ClearnUp();
            actionTask = taskFactory.GetTask(currentState);

            // 自身の Transform を教えておく
            EnemySearchTask search_task = actionTask as EnemySearchTask;
            // The search task gets this transform, the chase target and NotifyGiveUpSeekPlayer to
            // call when it gives up.
            search_task.SetMyTransform(transform);

            // 追跡対象を教えておく
            search_task.SetChaseTarget(ChaseTarget, NotifyGiveUpSeekPlayer);
        }


        /// <summary>
        /// プレイヤーがいるマップへの移動準備を追跡タスクに指示する
        /// </summary>
        /// <param name="appear_pos_for_move_map">出現地点</param>
        private void ReadyToMoveMapWherePlayerIs(Vector2 appear_pos_for_move_map)
        {
            // 出現位置を求めておく
            appearPosForMoveMap = appear_pos_for_move_map;

            // StartChase runs first so WaitingMoveMap finds a chase task as the current task.
            AbortTaskCoroutine();
            // 追跡状態へ
            StartChase();

            // StartChase turned the attack-begin trigger and block collider on; they stay off
            // during the move until FinalizeMoveMap reopens them.
            SetAttackableAndBlockable(false);
            // プレイヤーがいるマップへの移動準備を実施する.
            taskCoroutine = WaitingMoveMap();
            // The map move runs as the current sequence, so Pause, Resume and later transitions
            // affect it.
            StartCoroutine(taskCoroutine);
        }

        /// <summary>
        /// マップ移動前の待ち
        /// </summary>
        /// <note>
        /// 移動準備が完了したらプレイヤーのいるマップへ移動
        /// </note>
        private IEnumerator WaitingMoveMap()
        {
            // Expects the chase task installed by ReadyToMoveMapWherePlayerIs.
            EnemyChaseTask task = actionTask as EnemyChaseTask;

            // 状況によって準備進行 or 終了
            if (task.IsReadyToMoveMap && IsStaySameMap)
            {
                // When a move is already being prepared and the player has come back into the
                // enemy's map, the preparation is cancelled and no move happens.
                Debug.Log("1a: <color=red>プレイヤー追跡：プレイヤーが同じマップに来たので準備を破棄</color>");

                // プレイヤーと同じマップにいるので進行中の移動準備を終了
                bool is_finish = false;
                // Waits for the chase task to confirm the cancel before ending.
                task.AbortPrepareForMoveMap(() =>
                {
                    is_finish = true;
                });

                // 終了待ち
                while (is_finish == false)
                {
                    yield return null;
                }
                // プレイヤーと同じマップにいるので完了
                yield break;
            }


            // Otherwise, including the case of the same map with nothing being prepared, the
            // preparation runs.
            Debug.Log($"1b: <color=red>プレイヤー追跡：プレイヤーが別マップに居るので移動準備を実行：{task.IsReadyToMoveMap} / {IsStaySameMap}</color>");

            // プレイヤーと異なるマップにいるので準備を実行
            playerPushCollider.enabled = false;
            bool is_start = false;
            // readyToMoveMapDuration is passed to the chase task; the callback signals that the
            // move motion has started.
            task.StartPrepareForMoveMap(readyToMoveMapDuration, () =>
            {
                is_start = true;
            });

            // 移動モーション開始まで待機
            while (is_start == false)
            {
                yield return null;
            }

            Debug.Log("2b: <color=red>座標更新</color>");
            // Teleports next to the stored appear position and updates the ambush index and
            // IsStaySameMap for the player's map.
            UpdatePositionToPlayerPosition();
            
            Debug.Log("3b: <color=red>マップ移動後フェード</color>");
            bool is_fade_finish = false;
            // Fades in over one second and waits for the fade to finish.
            motionCtrl.StartFade(true, 1f, () =>
            {
                is_fade_finish = true;
            });

            // フェード終了まで待機
            while (is_fade_finish == false)
            {
                yield return null;
            }

            // Logs the state after the fade; it may have changed while this coroutine waited.
            Debug.Log($"4b: <color=red>マップ移動完了：{currentState}</color>");

            // 次は再び追跡なので押し出しコライダは無効に.
            playerPushCollider.enabled = false;

            // 追跡モードでなければ完了
            if (currentState != EnemyTaskFactory.STATE.CHASE)
            {
                // If another transition replaced chase during the move, the move ends without
                // finishing the chase task's map move.
                yield break;
            }

            // FinishMoveMap on the chase task completes the move, and the chase task's finalizer
            // is FinalizeMoveMap.
            Debug.Log("5b: <color=red>追跡モード開始</color>");

            // プレイヤーと同じマップにいるのでマップ移動完了
            task.FinishMoveMap();
        }
    
        /// <summary>プレイヤーがいるマップの情報を元に位置を更新する</summary>
        private void UpdatePositionToPlayerPosition()
        {
            // 敵キャラの現在マップ情報の更新
            currentAmbushPointIdx = Core.I.App.gameDataModel.GetEnemyAmbushPointIdx(playerStayedMapName);

            // 移動後を合わせる
            string currentmap_name = Core.I.App.gameDataModel.GetEnemyAmbushingMapName(currentAmbushPointIdx);
            //  今いるマップの名前がプレイヤーのいるマップの名前と同じであるかを判定
            IsStaySameMap = currentmap_name.Equals(playerStayedMapName);

            // プレイヤー横
            bool is_left = 
                ChaseTarget.position.x < appearPosForMoveMap.x;
            // Adopts the player's map as the enemy's ambush map, then places the enemy 0.1 units
            // past the appear point on the side away from the player, facing the player. With
            // appear x 5 and player x 3, is_left is true, so the enemy goes to x 5.1 and faces
            // left.
            transform.position = 
                        appearPosForMoveMap +
                        new Vector2(
                            is_left ? 0.1f : -0.1f,  // 出現地点から少しずらした位置に置く
                            0f);

            // 押し出し用コライダの有効化
            playerPushCollider.enabled = true;

            // Facing follows the same side test used for the offset.
            SetDirection(is_left);

            // Logs the new position together with both map names for the same-map check.
            Debug.Log($"2b: <color=red>座標更新：{transform.position}：同一マップ = {IsStaySameMap}：e[{currentmap_name}] / p[{playerStayedMapName}]</color>");
        }

        /// <summary>首落とし状態の開始</summary>
        public void StartDropHead()
        {
            // 首落としに変更
            currentState = EnemyTaskFactory.STATE.NECK_DROP;
            // No coroutine is aborted and no hit checks change here.
            actionTask.ClearnUp();
            actionTask = taskFactory.GetTask(currentState);

            // セットアップしておく
            EnemyNeckDropTask neckdrop_task = actionTask as EnemyNeckDropTask;
            // The neck-drop task gets the head object and this transform to work with.
            neckdrop_task.SetUp(dropHead, transform);

            // When the action ends the head is hidden and reattached at this enemy's local origin,
            // matching the hidden state Initialize sets.
            actionTask.PlayAction(0f, () =>
            {
                dropHead.SetActive(false);
                dropHead.transform.SetParent(transform);
                dropHead.transform.SetLocalPosition(0f, 0f);
            });
        }

        /// <summary>移動通知</summary>
        private void OnNotifyMove(float move_rate)
        {
            // Every move-rate report from the operation controller goes to the current task.
            actionTask.ProcMove(move_rate);
        }

        /// <summary>向き変更通知</summary>
        private void OnNotifyChangeDirection(bool is_left)
        {
            // Direction changes from the operation controller use the same SetDirection path as
            // the state methods.
            SetDirection(is_left);
        }

        /// <summary>
        /// 当たり判定：プレイヤーが出現トリガーに触れた際に呼ばれる
        /// </summary>
        private void OnNotifyPlayerTouchAppearTrigger()
        {
            // 動作中のみ検知
            if (operationCtrl.IsOperatable)
            {
                Debug.Log($"プレイヤーが出現トリガーに触れました: from {currentState}");
                // Invoked without a null check, so a listener must be assigned before the appear
                // trigger can fire while the character is operable.
                NotifyPlayerTouchAppearTrigger.Invoke();
            }
        }

        /// <summary>
        /// 当たり判定：プレイヤーを検知した際に呼ばれる
        /// </summary>
        private void OnNotifyPlayerDetect()
        {
            // 動作中のみ検知
            if (operationCtrl.IsOperatable)
            {
                // The detection is passed outward; listeners decide the next state, for example
                // through StartPreDetection.
                NotifyPlayerDetect.Invoke();
            }
        }

        /// <summary>
        /// 当たり判定：攻撃開始
        /// </summary>
        private void OnNotifyBeginAttack()
        {
            // 動作中のみ検知
            if (operationCtrl.IsOperatable)
            {
                // Starting an attack is handled here; StartAttack still checks CanAttack on the
                // current task.
                StartAttack();
            }
        }

        /// <summary>
        /// 当たり判定：攻撃モーション中
        /// </summary>
        private void OnNotifyAttackHit()
        {
            // 動作中かつ攻撃可能で同じマップにいる場合のみ通知
            if(operationCtrl.IsOperatable 
                && isAttackHittable
                && IsStaySameMap)
            {
                // A hit counts only while the character is operable, hits are allowed and the
                // enemy is in the player's map, so a hit-window contact from another map is
                // ignored.
                NotifyAttackHit?.Invoke();
            }
        }
    }
}
