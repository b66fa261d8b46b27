/*
 * Handles the sideways walking task. On start it puts the character into side-view idle. Each move
 * rate then switches between standing and walking, changing motion, move speed and breathing voice
 * only when that state changes. While operable it sometimes plays a look-around motion.
 */
namespace Alriria
{
	/// <summary>
	/// 横向き操作：歩きタスク.
	/// </summary>
	public class WalkTask : BaseTask
	{
		// 移動フラグ.
		private enum STATE
		{
			STOP	= 0,
			NORMAL	= 1,
			RAPID	= 2,
		}
		private const float WALK_TO_RUN_THRESHOLD			= 0.9f;		// 歩きから走りに遷移する速度比率＊操作入力の.
		private const float RUN_ANIMATION_SPEED_RATE		= 1.0f;		// 走りのアニメーション速度比率.
		private const int LOOK_AROUND_BEGIN_THRESHOLD		= 600;		// 周囲を見回すモーションの抽選を行うフレーム間隔.

		STATE walkState;		// 歩き状態.

		public WalkTask(SearchCharaMotionController motion_ctrl, CharaOperationController operation_ctrl) : base(motion_ctrl, operation_ctrl)
		{
			// Everything but cancelling is allowed during this task.
			CanActivateAction	= true;
			CanCancalAction		= false;
			CanChangeChara		= true;
			CanChangeDirection	= true;
			CanLightOnOff		= true;
			CanOpenMenu			= true;
			CanCallPauseMenu	= true;
		}

		/// <summary>
		/// タスク状態：初期化前.
		/// </summary>
		public override void Initialize()
		{
			UnityEngine.Debug.Log("ActionTask: 横向き：歩き");

			walkState	= STATE.STOP;

			// キャラをデフォルトモーション + 待機状態にしておく.
			motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.SIDE);
			motionCtrl.ChangeAnimationSpeed(RUN_ANIMATION_SPEED_RATE);
			motionCtrl.StartWait();
			motionCtrl.ChangeEye("通常");

			operationCtrl.SetDisableMove(false);
		}

		/// <summary>
		/// タスク状態：常時実行処理.
		/// </summary>
		public override void Update()
		{
			if (!operationCtrl.IsOperatable)
			{
				return;
			}
			// 一定フレーム毎に抽選し、成功した場合周囲を見渡す.
			if ((UnityEngine.Time.frameCount % LOOK_AROUND_BEGIN_THRESHOLD == 0) && ((UnityEngine.Random.Range(0, 10000) % 2) == 0))
			{
				// Checked on every 600th frame with an even draw from 0..9999, which is exactly a
				// 50% chance. That gives on average one look-around per 1200 frames.
				motionCtrl.PlayLookAround();
			}
		}

		/// <summary>
		/// タスク状態：移動
		/// </summary>
		public override void ProcMove(float move_rate)
		{
			// 移動値が0.
			if (move_rate == 0.0f)
			{
				// 直前も移動値0の場合は何もしない.
				if (walkState == STATE.STOP)
				{
					// Keeps the wait motion and breathing voice from restarting on every call
					// while standing still.
					return;
				}
				walkState	= STATE.STOP;
				motionCtrl.ChangeAnimationSpeed(RUN_ANIMATION_SPEED_RATE);
				motionCtrl.StartWait();
				motionCtrl.PlayActionVoice(GameDefine.SEARCH_CHARA_ACTION_VOICE.BREATH_NORMAL);
			}
			// 移動値が0より大きい.
			else if (move_rate > 0.0f)
			{
				// Animation speed follows the rate on every call, so 0.35 plays at 35% speed.
				// Motion, move speed and voice change only on entering NORMAL, and negative rates
				// change nothing.
				motionCtrl.ChangeAnimationSpeed(move_rate);

				// 直前
				if (walkState != STATE.NORMAL)
				{
					walkState	= STATE.NORMAL;
					operationCtrl.ChangeMoveSpeed(CharacterParameter.MOVE_STATE.WALK);
					motionCtrl.StartWalk();
					motionCtrl.PlayActionVoice(GameDefine.SEARCH_CHARA_ACTION_VOICE.BREATH_WALK);
				}
			}
		}

		/// <summary>
		/// タスク状態：一時停止.
		/// </summary>
		public override void Pause()
		{
		}

		/// <summary>
		/// タスク状態：再始動.
		/// </summary>
		public override void Resume()
		{
		}
	}
}
