/*
 * Runs an enemy along x toward a target and handles a hidden pause before a map change. Update
 * steers toward chaseTarget each frame. Once StartPrepareForMoveMap has stopped and hidden the
 * enemy, Update instead counts down a duration and fires the start callback once. Preparation ends
 * through AbortPrepareForMoveMap, or through FinishMoveMap, which ChangeVisible calls when the
 * enemy is shown after that callback has fired. Both paths restore the pose played in Initialize
 * and invoke the finalizer, so SetMoveMapFinalizer must be called first. SetMyTransform and
 * SetChaseTarget must be called before Update can move anything.
 */
using Cymemex.Utils; // IPosable

namespace Alriria
{
	using UnityEngine;
	
	/// <summary>
	/// 敵キャラクターの行動：追跡
	/// </summary>
	public class EnemyChaseTask : EnemyBaseTask
	{
		private const float ATTACK_START_DISTANCE = 2.5f;	// 実際に攻撃判定が出る距離（本当は「追跡対象の当たり判定」から「敵キャラの子の当たり判定」でないといけない）

		private Transform myTransform;
		private Transform chaseTarget;

		// マップ移動準備開始・終了検知
		private System.Action NotifyStartMoveMap;
		/// <summary>
		/// Seconds left before the start callback. It fires on the first Update that finds the
		/// value already negative, so a duration of 0 fires on the second Update after preparation
		/// begins.
		/// </summary>
		private float readyToMoveMapDuration;
		public bool IsReadyToMoveMap { get; private set; }	// 移動準備中か

		// マップ移動フラグ終了コールバック
		private System.Action FinalizeMoveMap;
		

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EnemyChaseTask(EnemyCharaMotionController motion_ctrl, EnemyOperationController operation_ctrl, EnemyLightUpController lightup_ctrl)
			: base(motion_ctrl, operation_ctrl, lightup_ctrl)
		{
			CanChangeToSearch = true;
			CanAttack = true;
			
			IsReadyToMoveMap = false;
			readyToMoveMapDuration = 0f;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			IsPause = false;
			IsReadyToMoveMap = false;
			
			motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.SIDE);
			operationCtrl.ChangeMoveSpeed(CharacterParameter.MOVE_STATE.RUN);
			motionCtrl.PlayMotionFromPoseName("横：追跡");
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			// A null chaseTarget keeps the task idle. myTransform must also be set, or the move
			// branch throws.
			if (chaseTarget == null || IsPause) { return; }

			if (IsReadyToMoveMap)
			{
				if(NotifyStartMoveMap != null)
				{
					if (readyToMoveMapDuration < 0f)
					{
						Debug.Log($"<color=cyan>敵キャラ：追跡タスク：マップ移動：開始通知</color>");
						// Nulling the callback after the call stops it from firing again. It also
						// tells ChangeVisible that the start notice has gone out.
						NotifyStartMoveMap();
						NotifyStartMoveMap = null;
					}
					readyToMoveMapDuration -= Time.deltaTime;
				}
			}
			else
			{
				// Equal x positions move the enemy right.
				operationCtrl.Move(chaseTarget.position.x < myTransform.position.x);
			}
		}

		/// <summary>
		/// 表示切り替え
		/// </summary>
		/// <param name="is_show"></param>
		public override void ChangeVisible(bool is_show)
		{
			// The finalizer runs only when preparation is active, the start notice has been sent,
			// and the enemy is being shown. Showing it earlier just fades it in.
			if (IsReadyToMoveMap && NotifyStartMoveMap == null && is_show) 
			{
				FinishMoveMap();
			}
			base.ChangeVisible(is_show);
		}
		
		/// <summary>
		/// ポーズ
		/// </summary>
		public override void Pause()
		{
			IsPause = true;
			motionCtrl.Pause();
		}

		/// <summary>
		/// ポーズ解除
		/// </summary>
		public override void Resume()
		{
			IsPause = false;
			motionCtrl.Resume();
		}

		/// <summary>
		/// 自身のTransform取得
		/// </summary>
		/// <param name="my_transform"></param>
		public void SetMyTransform(Transform my_transform) { myTransform = my_transform; }

		/// <summary>
		/// 追跡対象設定
		/// </summary>
		/// <param name="target"></param>
		public void SetChaseTarget(Transform target) { chaseTarget = target; }

		/// <summary>
		/// マップ遷移フラグ終了コールバック設定
		/// </summary>
		/// <param name="finalizer"></param>
		public void SetMoveMapFinalizer(System.Action finalizer) { FinalizeMoveMap = finalizer; }

		/// <summary>
		/// マップ移動準備
		/// </summary>
		/// <param name="ready_to_move_map_duration"></param>
		/// <param name="start_move_map_callback"></param>
		public void StartPrepareForMoveMap(float ready_to_move_map_duration, System.Action start_move_map_callback)
		{
			Debug.Log($"1t: <color=cyan>敵キャラ：追跡タスク：マップ移動準備：開始</color>");
			motionCtrl.StartWait();
			operationCtrl.StopMove();
			// The duration is set together with the callback. A later StartPrepareForMoveMap
			// overwrites both and restarts the countdown.
			NotifyStartMoveMap = start_move_map_callback;
			IsReadyToMoveMap = true;
			readyToMoveMapDuration = ready_to_move_map_duration;
			
			// 追跡対象が見えない状態にする
			motionCtrl.StartFade(false, 0f);
		}
		
		/// <summary>
		/// マップ移動準備破棄
		/// </summary>
		/// <param name="complete_callback"></param>
		public void AbortPrepareForMoveMap(System.Action complete_callback)
		{
			Debug.Log($"2-1t: <color=cyan>敵キャラ：追跡タスク：マップ移動準破棄</color>");
			NotifyStartMoveMap = null;
			readyToMoveMapDuration = 0f;
			motionCtrl.PlayMotionFromPoseName("横：追跡");
			
			IsReadyToMoveMap = false;
			
			// 追跡対象が見える状態にする
			motionCtrl.StartFade(true, 0f);
			complete_callback?.Invoke();
			
			Debug.Log($"2a: <color=red>プレイヤー追跡：攻撃開始当たり判定有効化</color>");
			// FinalizeMoveMap is called without a null check, and the same holds in FinishMoveMap.
			FinalizeMoveMap();
		}
		
		/// <summary>
		/// マップ移動完了
		/// </summary>
		public void FinishMoveMap()
		{
			IsReadyToMoveMap = false;
			motionCtrl.PlayMotionFromPoseName("横：追跡");
			
			// マップ移動フラグ終了
			Debug.Log($"6b: <color=red>攻撃用当たり判定ON</color>");
			FinalizeMoveMap();
		}

	}
}
