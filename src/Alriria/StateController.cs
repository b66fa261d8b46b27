/*
 * Animator state behaviour that forwards state events to the receiver given through
 * SetEventReceiver. Enter and exit are passed through, and update events carry a per-entry frame
 * count starting at 1. A non-looping state sends a finish event once, when its normalized time
 * passes 1. With no receiver set, events are dropped.
 */
using UnityEngine;

namespace Alriria{
	/// <summary>
	/// ステート用コントローラ
	/// </summary>
	public class StateController : StateMachineBehaviour{

		/// <summary>
		/// ステートのアップデートで更新していくフレームカウント
		/// </summary>
		private int frameCount;

		/// <summary>
		/// ステートのアップデートで参照する Normalized Time
		/// </summary>
		private float normalizedTime;

		/// <summary>
		/// FinishEvent送信の切り替え
		/// </summary>
		private bool canSendFinishEvent;

		/// <summary>
		/// 各イベント受け手のコンポーネント
		/// </summary>
		private IAnimatorStateEventReceiver eventReceiver;

		/// <summary>
		/// 各イベント受け手のコンポーネントを設定する
		/// </summary>
		/// <param name="receiver">コンポーネントのクラス実態</param>
		public void SetEventReceiver(IAnimatorStateEventReceiver receiver){
			eventReceiver = receiver;
		}

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
			// Counters reset on every entry, because the same behaviour instance serves each visit
			// to the state.
			frameCount = 0;
			canSendFinishEvent = true;
			normalizedTime = 0f;

			if(eventReceiver != null){
				eventReceiver.OnAnimatorStateEnter(layerIndex, stateInfo.shortNameHash);
			}
		}

		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
			normalizedTime = stateInfo.normalizedTime;

			// ループアニメーション、もしくは、終了アニメーション前は、アップデートイベントを発行する
			if(stateInfo.loop || normalizedTime <= 1f){
				// The pre-increment makes the first update report frame 1.
				eventReceiver?.OnAnimatorStateUpdate(layerIndex, stateInfo.shortNameHash, ++frameCount);
			}
			

			// ループアニメーションでない、かつ、終了済み、かつ、フィニッシュ未送信の場合、フィニッシュイベントを送信する
			if(canSendFinishEvent && !stateInfo.loop && normalizedTime > 1f){
				// 一度だけフィニッシュイベントを送信するようにフラグをOFF
				canSendFinishEvent = false;

				// The flag was cleared just before this, so later updates in the same entry do not
				// send the finish event again.
				eventReceiver?.OnAnimatorStateFinish(layerIndex, stateInfo.shortNameHash);
			}
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
			if(eventReceiver != null){
				eventReceiver.OnAnimatorStateExit(layerIndex, stateInfo.shortNameHash);
			}
		}
	}
}
