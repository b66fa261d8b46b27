/*
 * Runs an enemy toward a target's side, then has it give up. SetChaseTarget stores the target and
 * the give-up callback, and fixes the direction, so SetMyTransform must come first. Update moves
 * that way until the x gap is within LOST_PLAYER_DISTANCE, then drops the target, blocks the
 * switch to chase, and starts a 0.75 s afterglow. During the afterglow the enemy keeps moving.
 * After it, the enemy stops, plays two poses in turn, notifies the give-up, walks and fades out
 * over 0.5 s.
 */
using Cymemex.Utils; // IPosable

namespace Alriria
{
	using UnityEngine;
	
	/// <summary>
	/// 敵キャラクターの行動：索敵
	/// </summary>
	public class EnemySearchTask : EnemyBaseTask
	{
		private const float LOST_PLAYER_DISTANCE = 0.5f;
		private const float LOST_PLAYER_AFTERGLOW_DURATION = 0.75f;
		private const float FADEOUT_DURATION_FOR_GIVEUP = 0.5f;

		private Transform myTransform;
		private Transform chaseTarget;
		
		private bool isLeftDirForSeek;

		private float afterglowTime;

		private System.Action NotifyGiveUpSeek;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EnemySearchTask(EnemyCharaMotionController motion_ctrl, EnemyOperationController operation_ctrl, EnemyLightUpController lightup_ctrl)
			: base(motion_ctrl, operation_ctrl, lightup_ctrl)
		{
			CanChangeToChase = true;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			CanChangeToChase = true;
			motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.SIDE);
			motionCtrl.PlayMotionFromPoseName("横：追跡");
			afterglowTime = 0f;
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			if (IsPause) { return; }

			if (chaseTarget != null)
			{
				Searching();
			}
			else if (afterglowTime > 0f)
			{
				AfterGlow();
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
		/// 索敵処理
		/// </summary>
		private void Searching()
		{
			// Only x is compared. For example, own x 3.0 and target x 3.4 gives 0.4 ≤ 0.5, so the
			// target counts as reached.
			if (Mathf.Abs(myTransform.position.x - chaseTarget.position.x) <= LOST_PLAYER_DISTANCE)
			{
				// Chase stays blocked until the next Initialize sets it true again.
				CanChangeToChase = false;
				chaseTarget = null;
				afterglowTime = LOST_PLAYER_AFTERGLOW_DURATION;
			}
			else
			{
				operationCtrl.Move(isLeftDirForSeek);
			}
		}

		/// <summary>
		/// 残光処理
		/// </summary>
		private void AfterGlow()
		{
			afterglowTime -= Time.deltaTime;
			// This branch runs once: afterglowTime is now ≤ 0 and chaseTarget is null, so Update
			// stops calling AfterGlow.
			if(afterglowTime <= 0f)
			{
				motionCtrl.StartWait();
				operationCtrl.StopMove();
				motionCtrl.PlayMotionFromPoseName("横：追跡：停止", () => {
					motionCtrl.PlayMotionFromPoseName("横：見渡す", () => {
						NotifyGiveUpSeek?.Invoke();
						motionCtrl.StartWalk();
						motionCtrl.StartFade(false, FADEOUT_DURATION_FOR_GIVEUP);
					});
				});
			}
			else
			{
				operationCtrl.Move(isLeftDirForSeek);
			}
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
		public void SetChaseTarget(Transform target, System.Action giveup_seek_callback)
		{
			chaseTarget = target;
			NotifyGiveUpSeek = giveup_seek_callback;
			// The direction is fixed here and never updated while searching.
			isLeftDirForSeek = (chaseTarget.position.x < myTransform.position.x);
		}
	}
}
