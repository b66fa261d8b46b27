using Cymemex.Utils; // IPosable

namespace Alriria
{
	using UnityEngine;
	
	/// <summary>
	/// 敵キャラクターの行動：武器をおろす（鉈）
	/// </summary>
	public class EnemyLowerWeaponTask : EnemyBaseTask
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EnemyLowerWeaponTask(EnemyCharaMotionController motion_ctrl, EnemyOperationController operation_ctrl, EnemyLightUpController lightup_ctrl)
			: base(motion_ctrl, operation_ctrl, lightup_ctrl) { }

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			// Uses the side view for the machete pose.
			motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.SIDE);
		}

		/// <summary>
		/// 実行中処理
		/// </summary>
		/// <param name="duration">実行時間（未使用）</param>
		public override void PlayAction(float duration, System.Action complete_callback = null)
		{
			// The lowering motion takes the whole main phase; completion waits for the animation
			// callback.
			motionCtrl.PlayMotionFromPoseName("横：鉈を下ろす", complete_callback);
		}

		/// <summary>
		/// ポーズ
		/// </summary>
		public override void Pause()
		{

		}

		/// <summary>
		/// ポーズ解除
		/// </summary>
		public override void Resume()
		{

		}
	}
}
