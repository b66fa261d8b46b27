/*
 * Controls one icon of the category menu. It pops out from the menu's center to its laid-out
 * position, and shows focus by brightening, growing and unfolding its label. Awake records the
 * editor position as the target, then collapses the icon to the center at zero scale. The icon
 * stays invisible until Show is called, and Hide returns it to that collapsed state.
 */
using System;
using UnityEngine;
using Coffee.UIEffects;
using DG.Tweening;

namespace Alriria {
	/// <summary>
	/// アイテムボックスメニューのアイコン管理
	/// </summary>
	public class InventoryMenuIconController : MonoBehaviour {
		/// <summary>フォーカス時の移動時間 </summary>
		const float FOCUS_CHANGE_DURATION = 0.1f;
		/// <summary>フェードによる表示/非表示時間 </summary>
		const float SHOW_HIDE_DURATION = 0.25f;
		
		/// <summary>対象</summary>
		[SerializeField][CustomLabel("開く対象")]
		private GameDefine.INVENTORY_BOX_TYPE type; public GameDefine.INVENTORY_BOX_TYPE Type => type;
		
		/// <summary>アイコンラベル</summary>
		[SerializeField][CustomLabel("アイコンラベル")]
		Transform iconLabelTransform;
		/// <summary>アイコンのエフェクト情報</summary>
		UIEffect uiEffect;
		/// <summary>本来の座標 </summary>
		private Vector3 finalPosition;

		private void Awake() {
			//実質アイコンを非表示にする
			iconLabelTransform.SetLocalScaleY(0);
		
			// An effect factor of 1 is the unfocused look that SetFocus uses, so icons start
			// dimmed.
			uiEffect = GetComponent<UIEffect>();
			uiEffect.effectFactor = 1f;
			
			//メニューバー中心から登場させる計算
			finalPosition = transform.localPosition;
			// Zero local position and scale put the icon at the menu center, fully shrunk.
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.zero;
		}

		/// <summary>
		/// アイコンを表示
		/// </summary>
		public void Show(System.Action complete_callback) {
			var seq = transform.DOLocalMove(finalPosition, SHOW_HIDE_DURATION)
			                   .SetEase(Ease.OutBack);
			// The callback hangs on the scale tween. The move tween has the same length, so both
			// end together.
			transform.DOScale(1f, SHOW_HIDE_DURATION).OnComplete(()=>{complete_callback?.Invoke();}).SetEase(Ease.OutBack);
		}
		
		/// <summary>
		/// アイコンを非表示
		/// </summary>
		public void Hide(System.Action complete_callback) {
			var seq = transform.DOLocalMove(Vector3.zero, SHOW_HIDE_DURATION)
			                   .SetEase(Ease.InBack);
			transform.DOScale(0f, SHOW_HIDE_DURATION).OnComplete(()=>{complete_callback?.Invoke();}).SetEase(Ease.InBack);
		}

		/// <summary>
		/// アイコンの照準を合わせる
		/// </summary>
		/// <param name="is_on">フォーカス状態にするかどうか</param>
		/// <param name="is_immediate">即時変更するかどうか</param>
		public void SetFocus(bool is_on, bool is_immediate = false) {
			// Focused gives factor 0, scale 1.25 and a full-height label. Unfocused gives factor
			// 1, scale 1 and a label of height 0.
			var effect_factor = is_on ? 0f : 1f;
			var iconScale = is_on ? 1.25f : 1f;
			var iconLabelScale = is_on ? 1f : 0f;
			
			if (is_immediate) {
				// The immediate path sets the final values directly, with no tween.
				uiEffect.effectFactor = effect_factor;
				transform.localScale = Vector3.one * iconScale;
				iconLabelTransform.localScale = Vector3.one * iconLabelScale;
				return;
			}
			
			// ボタンアイコンを押下済み(明るい)か未押下(暗い)かのエフェクト追加
			DOTween.To(() => {
				return uiEffect.effectFactor;
			}, val => {
				uiEffect.effectFactor = val;
			}, effect_factor, FOCUS_CHANGE_DURATION);
			
			// アイコンのスケーリング
			transform.DOScale(iconScale, FOCUS_CHANGE_DURATION);
			// ラベルの伸び具合を調整
			iconLabelTransform.DOScaleY(iconLabelScale, FOCUS_CHANGE_DURATION);
		}
		
	}
}
