/*
 * Walks an enemy toward a target point, then fades it out while it keeps walking. SetMoveTarget
 * fixes the direction once from x positions, so SetMyTransform must come first. Update moves that
 * way each frame until the enemy is within REACH_TARGET_DISTANCE, then fires
 * NotifyReachTargetPoint and enters fade-out mode. In that mode it keeps moving until the 3 s fade
 * callback stops it and fires NotifyCompleteFadeOut. ChangeVisible(true) during fade-out ends it
 * at once with the same stop-and-notify steps.
 */
using Cymemex.Utils; // IPosable

namespace Alriria
{
	using UnityEngine;
	
	/// <summary>
	/// 敵キャラクターの行動：巡回
	/// </summary>
	public class EnemyPatrolTask : EnemyBaseTask
	{
		private const float FADE_DURATION = 0.5f;
		private const float REACH_TARGET_DISTANCE = 0.5f;
		private const float FADE_OUT_DURATION = 3f;
		
		private Transform myTransform;
		private Transform moveTarget;
		
		private bool isFadeoutMode = false;
		private bool isDirLeft = false;

		public System.Action NotifyReachTargetPoint;
		public System.Action NotifyCompleteFadeOut;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EnemyPatrolTask(EnemyCharaMotionController motion_ctrl, EnemyOperationController operation_ctrl, EnemyLightUpController lightup_ctrl)
			: base(motion_ctrl, operation_ctrl, lightup_ctrl)
		{
			CanChangeToChase = true;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			Debug.Log($"敵キャラ：巡回");
			IsPause = false;
			isFadeoutMode = false;
			
			motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.SIDE);
			operationCtrl.ChangeMoveSpeed(CharacterParameter.MOVE_STATE.WALK);
			motionCtrl.StartWalk();
		}

		/// <summary>
		/// 実行前処理
		/// </summary>
		/// <param name="duration">遷移時間</param>
		public override void PlayPreAction(float duration, System.Action complete_callback = null)
		{
			// 移動せず待機モーション
			motionCtrl.StartWait();
			// Clearing moveTarget makes Update idle until SetMoveTarget is called again.
			operationCtrl.StopMove();

			// 移動目標設定をクリア
			moveTarget = null;
			
			complete_callback?.Invoke();
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			// Nothing moves while paused, or when there is no target and no fade-out.
			if (IsPause || (moveTarget == null && !isFadeoutMode)) { return; }


			if (isFadeoutMode)
			{
				// During fade-out the enemy keeps walking in the stored direction for the whole
				// fade.
				operationCtrl.Move(isDirLeft);
			}
			else if (Vector3.Distance(myTransform.position, moveTarget.position) <= REACH_TARGET_DISTANCE)
			{
				// 目標地点に到達
				NotifyReachTargetPoint?.Invoke();

				// 移動目標設定クリア
				moveTarget = null;

				// 自身をフェードアウトさせる
				isFadeoutMode = true;
				// moveTarget is cleared and the mode set before the fade starts, so later Updates
				// take the fade-out branch and never fire NotifyReachTargetPoint twice.
				motionCtrl.StartFade(false, FADE_OUT_DURATION, 
				() =>
				{
					isFadeoutMode = false;
					// 移動せず待機モーション
					motionCtrl.StartWait();
					operationCtrl.StopMove();

					NotifyCompleteFadeOut?.Invoke();
				});
			}
			else
			{
				// The direction is not recomputed, while arrival is tested by 3D distance. An
				// enemy that passes the target without coming within 0.5 keeps walking away.
				operationCtrl.Move(isDirLeft);
			}
		}

		/// <summary>
		/// 表示切り替え
		/// </summary>
		/// <param name="is_show"></param>
		public override void ChangeVisible(bool is_show)
		{
			// フェードアウトモード時のフェードインツール（ほぼバグ用）
			if(isFadeoutMode && is_show)
			{
				// A zero-duration fade hides the enemy at once, instead of showing it.
				motionCtrl.StartFade(false, 0f);
				isFadeoutMode = false;

				// 移動せず待機モーション
				motionCtrl.StartWait();
				operationCtrl.StopMove();

				NotifyCompleteFadeOut?.Invoke();
			}
			else
			{
				base.ChangeVisible(is_show);
			}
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
		/// 移動目標設定
		/// </summary>
		/// <param name="move_target"></param>
		public void SetMoveTarget(Transform move_target) { moveTarget = move_target; isDirLeft = (moveTarget.position.x < myTransform.position.x); }
	}
}
