using System;
using Cymemex.Utils; // IPosable

namespace Alriria
{
	using UnityEngine;
	
	/// <summary>
	/// 敵キャラクターの行動：待ち伏せ
	/// </summary>
	public class EnemyAmbushTask : EnemyBaseTask
	{
		private const float FADE_DURATION = 0.5f;

		private float stayTime = 0f;

		public System.Action NotifyGoToNextMap;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EnemyAmbushTask(EnemyCharaMotionController motion_ctrl, EnemyOperationController operation_ctrl, EnemyLightUpController lightup_ctrl)
			: base(motion_ctrl, operation_ctrl, lightup_ctrl)
		{
			// From ambush the enemy may switch to chase.
			CanChangeToChase = true;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			Debug.Log($"敵キャラ：待ち伏せ");

			IsPause = false;
			operationCtrl.StopMove();
			// Faces the front and stands still while waiting in ambush.
			motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.FRONT);
			motionCtrl.StartWait();
		}
		/// <summary>
		/// 実行前処理
		/// </summary>
		/// <param name="duration">遷移時間</param>
		public override void PlayPreAction(float duration, Action complete_callback = null)
		{
			PlayPreAction(duration, false, complete_callback);
		}

		/// <summary>
		/// 実行前処理
		/// </summary>
		/// <param name="duration"></param>
		/// <param name="is_immediate">フェードインを行わないか</param>
		/// <param name="complete_callback"></param>
		public void PlayPreAction(float duration, bool is_immediate, Action complete_callback = null)
		{
			motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.FRONT);
			// Fades out, that is false means hide. With is_immediate the duration is 0, which
			// hides the enemy at once.
			motionCtrl.StartFade(false, is_immediate ? 0f : FADE_DURATION, complete_callback);
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			if (IsPause) { return; }

			// A stay time of 0 or less means no timer, so NotifyGoToNextMap never fires. Once it
			// has fired, stayTime stays at or below 0, so it fires only once per SetStayTime.
			if (stayTime > 0f)
			{
				// Time.deltaTime keeps advancing while the enemy is paused, but the early return
				// above stops the countdown.
				stayTime -= Time.deltaTime;
				if (stayTime <= 0f)
				{
					NotifyGoToNextMap?.Invoke();
				}
			}
		}

		/// <summary>
		/// 表示切り替え
		/// </summary>
		/// <param name="is_show"></param>
		public override void ChangeVisible(bool is_show)
		{
		}
		
		/// <summary>
		/// ポーズ
		/// </summary>
		public override void Pause()
		{
			IsPause = true;
		}

		/// <summary>
		/// ポーズ解除
		/// </summary>
		public override void Resume()
		{
			IsPause = false;
		}
		
		/// <summary>
		/// 滞在時間設定
		/// </summary>
		/// <param name="stay_time"></param>
		public void SetStayTime(float stay_time)
		{
			// Any positive value starts the countdown. Calling this again restarts it.
			stayTime = stay_time;
		}
	}
}
