/*
 * Plays an enemy's appearance in three stages, taking poses and effects from a fixed table keyed
 * by the state that asked for it. Initialize resets the caller to AMBUSH, so SetCaller must come
 * after it. SetIsTargetInTheLeftOrRight picks the side of the finishing pose. PlayPreAction runs
 * an optional light flash and then an optional fade-in, PlayAction plays a randomly chosen begin
 * pose, and PlayAfterAction plays the finishing pose for the stored side, each reporting through
 * its callback.
 */
using System.Collections.Generic;

namespace Alriria
{
	using UnityEngine;
	
	/// <summary>
	/// 敵キャラクターの行動:出現
	/// </summary>
	public class EnemyAppearTask : EnemyBaseTask
	{
		private const float FADE_DURATION = 0.5f;

		/// <summary>
		/// Any STATE other than these three keys makes the dictionary indexer in the three Play
		/// methods throw KeyNotFoundException. The AMBUSH row lists the same pose name twice, so
		/// its random pick always yields that pose.
		/// </summary>
		private readonly Dictionary<EnemyTaskFactory.STATE, PoseData> CONVERT_TO_POSE_NAME_FROM_CALLER = new Dictionary<EnemyTaskFactory.STATE, PoseData>
		{
			{ EnemyTaskFactory.STATE.AMBUSH, new PoseData
				{
					beginPoseNames = new string[] { "正面：登場１：タイプ１", "正面：登場１：タイプ１" },
					isNeedFadeIn = true, isNeedLightUp = true,
					finishPoseNames = new Dictionary<bool, string>
					{
						{ true, "正面：横を向く：左" },
						{ false, "正面：横を向く：右" },
					}
				}
			},
			{ EnemyTaskFactory.STATE.LOOKINTO, new PoseData
				{
					beginPoseNames = new string[] { "横：登場２" },
					isNeedFadeIn = false, isNeedLightUp = false,
					finishPoseNames = new Dictionary<bool, string>
					{
						{ true, string.Empty },
						{ false, string.Empty },
					}
				}
			},
			{ EnemyTaskFactory.STATE.NECK_DROP, new PoseData
				{
					beginPoseNames = new string[] { "横：登場３：２" },
					isNeedFadeIn = false, isNeedLightUp = false,
					finishPoseNames = new Dictionary<bool, string>
					{
						{ true, string.Empty },
						{ false, string.Empty },
					}
				}
			}
		};
		/// <summary>
		/// beginPoseNames is the pool PlayAction draws from. finishPoseNames is indexed by
		/// isTargetLeft. isNeedLightUp and isNeedFadeIn gate the two stages of PlayPreAction.
		/// </summary>
		private class PoseData
		{
			public string[] beginPoseNames;
			public bool isNeedLightUp;
			public bool isNeedFadeIn;
			public Dictionary<bool, string> finishPoseNames;
		}
		
		private EnemyTaskFactory.STATE callFrom;
		private bool isTargetLeft;

		
		public EnemyAppearTask(EnemyCharaMotionController motion_ctrl, EnemyOperationController operation_ctrl, EnemyLightUpController lightup_ctrl)
			: base(motion_ctrl, operation_ctrl, lightup_ctrl)
		{
			CanChangeToChase = true;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			Debug.Log($"敵キャラ：出現");
			// Every Initialize discards an earlier SetCaller.
			callFrom = EnemyTaskFactory.STATE.AMBUSH;
		}

		/// <summary>
		/// 呼び出し元設定
		/// </summary>
		/// <param name="call_from_state"></param>
		public void SetCaller(EnemyTaskFactory.STATE call_from_state)
		{
			callFrom = call_from_state;
		}

		/// <summary>
		/// 視線の向きを左右から渡された情報から決定する
		/// </summary>
		public void SetIsTargetInTheLeftOrRight(bool is_left)
		{
			isTargetLeft = is_left;
		}
		
		/// <summary>
		/// 実行前処理
		/// </summary>
		/// <param name="duration">遷移時間</param>
		public override void PlayPreAction(float duration, System.Action complete_callback = null)
		{
			// When a light-up is needed, the fade-in starts only from the light's completion
			// callback. For AMBUSH that is the 2.0 s flash sequence plus the 0.5 s fade, so
			// complete_callback fires about 2.5 s after the call. Rows with neither flag complete
			// at once.
			PoseData pose_data = CONVERT_TO_POSE_NAME_FROM_CALLER[callFrom];
			if (pose_data.isNeedLightUp)
			{
				lightUpCtrl.StartLightUp(
					() =>
					{
						if (pose_data.isNeedFadeIn)
						{
							motionCtrl.StartFade(true, FADE_DURATION, complete_callback);
						}
						else
						{
							complete_callback?.Invoke();
						}
					});
			}
			else
			{
				if (pose_data.isNeedFadeIn)
				{
					motionCtrl.StartFade(true, FADE_DURATION, complete_callback);
				}
				else
				{
					complete_callback?.Invoke();
				}
			}
		}

		/// <summary>
		/// 実行中処理
		/// </summary>
		/// <param name="duration">実行時間（未使用）</param>
		public override void PlayAction(float duration, System.Action complete_callback = null)
		{
			PoseData pose_data = CONVERT_TO_POSE_NAME_FROM_CALLER[callFrom];
			// Random.Range with int arguments excludes the upper bound, so the index is always 0
			// to Length-1. Single-name rows always give index 0.
			int index = Random.Range(0, pose_data.beginPoseNames.Length);
			motionCtrl.PlayMotionFromPoseName(pose_data.beginPoseNames[index], complete_callback);
		}

		/// <summary>
		/// 実行後処理
		/// </summary>
		/// <param name="duration">遷移時間（未使用）</param>
		public override void PlayAfterAction(float duration, System.Action complete_callback = null)
		{
			PoseData pose_data = CONVERT_TO_POSE_NAME_FROM_CALLER[callFrom];
			// The key is the target side set through SetIsTargetInTheLeftOrRight; it defaults to
			// false, which is the right side. LOOKINTO and NECK_DROP map to string.Empty.
			motionCtrl.PlayMotionFromPoseName(pose_data.finishPoseNames[isTargetLeft], complete_callback);
		}

		public void LightUpOff()
		{
			// Stopping the flash also stops its coroutine, so if AMBUSH's PlayPreAction is still
			// flashing, its fade-in and complete_callback are never reached.
			lightUpCtrl.StopLightUp(null);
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
