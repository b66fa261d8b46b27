using Cymemex.Utils; // IPosable

namespace Alriria
{
	using UnityEngine;
	
	/// <summary>
	/// 敵キャラクターの行動：攻撃
	/// </summary>
	public class EnemyAttackTask : EnemyBaseTask
	{
		public const float GAP_DURATION_OF_AFTER_ATTACK = 0.5f;	// 攻撃終了後、次のタスクに遷移するまでの時間

		// 攻撃終了コールバック
		private System.Action FinalizeAttack;
		
		// 狂犬モード中か
		private bool isCrazyMode;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EnemyAttackTask(EnemyCharaMotionController motion_ctrl, EnemyOperationController operation_ctrl, EnemyLightUpController lightup_ctrl)
			: base(motion_ctrl, operation_ctrl, lightup_ctrl)
		{
			CanChangeToChase = true;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			motionCtrl.StartWait();
			operationCtrl.StopMove();
			// Stops movement and switches to the side-view motion before any attack pose plays.
			motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.SIDE);
		}

		/// <summary>
		/// 実行前処理
		/// </summary>
		/// <param name="duration">遷移時間</param>
		public override void PlayPreAction(float duration, System.Action complete_callback = null)
		{
			Debug.Log($"敵キャラ：攻撃前動作実行");
			motionCtrl.PlayMotionFromPoseName("横：追跡：停止", complete_callback);
		}

		/// <summary>
		/// 実行中処理
		/// </summary>
		/// <param name="duration">実行時間（未使用）</param>
		public override void PlayAction(float duration, System.Action complete_callback = null)
		{
			Debug.Log($"敵キャラ：攻撃中動作実行");
			if (isCrazyMode)
			{
				motionCtrl.PlayMotionFromPoseName("横：攻撃２", complete_callback);
			}
			else
			{
				motionCtrl.PlayMotionFromPoseName("横：攻撃１", complete_callback);
			}
		}

		/// <summary>
		/// 実行後処理
		/// </summary>
		/// <param name="duration">遷移時間（未使用）</param>
		public override void PlayAfterAction(float duration, System.Action complete_callback = null)
		{
			Debug.Log($"敵キャラ：攻撃中動作後処理");
			if (isCrazyMode)
			{
				// Crazy mode skips the withdraw pose and completes immediately.
				complete_callback?.Invoke();
			}
			else
			{
				motionCtrl.PlayMotionFromPoseName("横：引き抜き", complete_callback);	
			}
		}

		/// <summary>
		/// 表示切り替え
		/// </summary>
		/// <param name="is_show"></param>
		public override void ChangeVisible(bool is_show)
		{
			if (!is_show)
			{
				// Called without a null check, so SetFinalizer must be called before the enemy is
				// hidden while attacking.
				FinalizeAttack();	// 攻撃終了コールバック
			}
			// Runs after the finalizer, so the fade is applied once the attack has ended.
			base.ChangeVisible(is_show);
		}
		
		/// <summary>
		/// ポーズ
		/// </summary>
		public override void Pause()
		{
			motionCtrl.Pause();
		}

		/// <summary>
		/// ポーズ解除
		/// </summary>
		public override void Resume()
		{
			motionCtrl.Resume();
		}

		/// <summary>
		/// 狂犬モード設定
		/// </summary>
		/// <param name="is_on"></param>
		public void SetCrazyMode(bool is_on)
		{
			isCrazyMode = is_on;
		}

		/// <summary>
		/// 終了コールバック設定
		/// </summary>
		/// <param name="finalizer"></param>
		public void SetFinalizer(System.Action finalizer)
		{
			FinalizeAttack = finalizer;
		}
	}
}
