using Cymemex.Utils; // IPosable

namespace Alriria
{
	using UnityEngine;
	
	/// <summary>
	/// 敵キャラクターの行動ベース
	/// </summary>
	public abstract class EnemyBaseTask : IPosable
	{
		/// <summary>
		/// Shared by every task of one enemy. A task holds the controllers it is given and does not
		/// create them.
		/// </summary>
		protected EnemyCharaMotionController motionCtrl;
		protected EnemyOperationController operationCtrl;
		protected EnemyLightUpController lightUpCtrl;

		/// <summary>
		/// ポーズ状態か
		/// </summary>
		public bool IsPause { get; protected set; }
		/// <summary>
		/// 追跡に遷移可能か
		/// </summary>
		public bool CanChangeToChase { get; protected set; }
		/// <summary>
		/// 索敵に遷移可能か
		/// </summary>
		public bool CanChangeToSearch { get; protected set; }
		/// <summary>
		/// 攻撃可能か
		/// </summary>
		public bool CanAttack { get; protected set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EnemyBaseTask(EnemyCharaMotionController motion_ctrl, EnemyOperationController operation_ctrl, EnemyLightUpController lightup_ctrl)
		{
			motionCtrl = motion_ctrl;
			operationCtrl = operation_ctrl;
			lightUpCtrl = lightup_ctrl;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public abstract void Initialize();
		
		/// <summary>
		/// 更新
		/// </summary>
		public virtual void Update() { }

		/// <summary>
		/// 移動処理
		/// </summary>
		/// <param name="move_rate"></param>
		public virtual void ProcMove(float move_rate) { }

		/// <summary>
		/// 実行前処理
		/// </summary>
		/// <param name="duration">遷移時間</param>
		public virtual void PlayPreAction(float duration = 0f, System.Action complete_callback = null)
		{
			// The base Play* methods complete immediately, so a task that overrides none of them
			// still advances through pre, main and post.
			complete_callback?.Invoke();
		}

		/// <summary>
		/// 実行中処理
		/// </summary>
		/// <param name="duration">実行時間（未使用）</param>
		public virtual void PlayAction(float duration, System.Action complete_callback = null)
		{
			complete_callback?.Invoke();
		}

		/// <summary>
		/// 実行後処理
		/// </summary>
		/// <param name="duration">遷移時間（未使用）</param>
		public virtual void PlayAfterAction(float duration, System.Action complete_callback = null)
		{
			complete_callback?.Invoke();
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public virtual void ClearnUp() {}

		/// <summary>
		/// 表示切り替え
		/// </summary>
		/// <param name="is_show"></param>
		public virtual void ChangeVisible(bool is_show)
		{
			// Visibility changes instantly here, with a zero-duration fade and no callback.
			motionCtrl.StartFade(is_show, 0f, null);
		}


		/// <summary>
		/// ポーズ
		/// </summary>
		public abstract void Pause();

		/// <summary>
		/// ポーズ解除
		/// </summary>
		public abstract void Resume();
	}
}
