using Cymemex.Utils; // IPosable

namespace Alriria
{
	using UnityEngine;

	/// <summary>
	/// 敵キャラクターの行動：覗き込み中
	/// </summary>
	public class EnemyLookIntoTask : EnemyBaseTask
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EnemyLookIntoTask(EnemyCharaMotionController motion_ctrl, EnemyOperationController operation_ctrl, EnemyLightUpController lightup_ctrl)
			: base(motion_ctrl, operation_ctrl, lightup_ctrl)
		{
			// While looking in, the enemy may switch to chase.
			CanChangeToChase = true;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			Debug.Log($"敵キャラ：覗き込み中");
			motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.SIDE);
		}

		/// <summary>
		/// 実行前処理
		/// </summary>
		/// <param name="duration">遷移時間</param>
		public override void PlayPreAction(float duration, System.Action complete_callback = null)
		{
			// The pose plays in the pre-action phase; PlayAction uses the base, which completes at
			// once.
			motionCtrl.PlayMotionFromPoseName("横：登場３：１", complete_callback);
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
