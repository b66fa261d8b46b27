using System;

namespace Alriria
{
	using UnityEngine;
	
	/// <summary>
	/// 敵キャラクター操作クラス
	/// </summary>
	public class EnemyOperationController : BaseOperationController
	{
		/// <summary>
		/// 操作が可能か
		/// </summary>
		/// <returns></returns>
		public override bool IsOperatable { get { return !isDisableMove; } }

		/// <summary>
		/// [message] Awake
		/// </summary>
		protected override void Awake()
		{
			//基本クラスのAwake処理
			base.Awake();
		}

		/// <summary>
		/// 左右への移動
		/// </summary>
		public void Move(bool is_left)
		{
			// Input is always full speed, -1 or +1. There is no partial rate.
			moveInputVector.x = is_left ? -1 : 1;
			// Listeners receive 1 while moving and 0 after StopMove.
			NotifyMoveRate?.Invoke(Math.Abs(moveInputVector.x));
		}

		/// <summary>
		/// 移動停止
		/// </summary>
		public void StopMove()
		{
			moveInputVector = Vector2.zero;
			NotifyMoveRate?.Invoke(Math.Abs(moveInputVector.x));
		}

		/// <summary>
		/// ポーズ状態にする
		/// </summary>
		public override void Pause()
		{
			base.Pause();
		}
		/// <summary>
		/// ポーズ状態を解除する
		/// </summary>
		public override void Resume()
		{
			base.Resume();
		}
	}
}
