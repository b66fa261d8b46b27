/*
 * Draws the blinking frame that follows the focused item icon. Awake starts an endless alpha loop:
 * 0.5 to 1 over 2 s, a 1 s hold, then back to 0.5 over 2 s. The loop is tagged with this component
 * so OnDestroy can stop it. Update pulls the frame toward whatever Transform SetFocusTarget last
 * gave it.
 */
using DG.Tweening;
using UnityEngine;

namespace Alriria {
	/// <summary>
	/// アイテムアイコンに表示される照準の管理
	/// </summary>
	public class ItemCursorController : MonoBehaviour {
		/// <summary>フェード時間</summary>
		const float FADE_DURATION   = 2f;
		/// <summary>明減点滅の間隔</summary>
		const float INTERVAL_TIME   = 1f;
		/// <summary>最低輝度</summary>
		const float CURSOR_ALPHA_START = 0.5f;
        /// <summary>最高輝度</summary>
        const float CURSOR_ALPHA_FINISH = 1f;

		/// <summary>透明度制御</summary>
		private CanvasGroup canvasGroup;

		/// <summary>
		/// Stays null until SetFocusTarget is called, so the cursor stays still until then.
		/// </summary>
		private Transform focusTarget;

		private void Awake() {
			canvasGroup = GetComponent<CanvasGroup>();

			// 照準カーソルのフェードのリピートアニメーションを起動。
			canvasGroup.alpha = CURSOR_ALPHA_START;
			DOTween.Sequence()
			       .Append(DOTween.To(() => { return canvasGroup.alpha; }, 
				               val => { canvasGroup.alpha = val; }, 
				               CURSOR_ALPHA_FINISH, 
				               FADE_DURATION))
			       .AppendInterval(INTERVAL_TIME)
			       .Append(DOTween.To(() => { return canvasGroup.alpha; }, 
				               val => { canvasGroup.alpha = val; }, 
				               CURSOR_ALPHA_START, 
				               FADE_DURATION))
			       .SetLoops(-1).SetTarget(this).Play();
			
			//見栄え上の都合で裏に回す
			transform.SetAsFirstSibling();
		}

		private void OnDestroy() {
			// Kill stops only the tweens whose target is this cursor, that is its fade loop.
			DOTween.Kill(this, false);
		}

		private void Update() {
			if (focusTarget == null) {
				return;
			}
			
			// Closes half the remaining gap each frame: 100 units become 50, then 25. The speed
			// therefore depends on frame rate.
			transform.position = Vector3.Lerp(transform.position, focusTarget.position, 0.5f);
		}

		/// <summary>
		/// フォーカス対象を設定
		/// </summary>
		public void SetFocusTarget(Transform target, bool is_immediate = false) {
			focusTarget = target;
			if (is_immediate) {
				// Snaps at once, which also skips the easing from wherever the cursor was.
				transform.position = focusTarget.position;
			}
		}
	}
}
