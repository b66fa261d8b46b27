/*
 * Runs the horizontal menu of item box categories. It fades its CanvasGroup, pops each icon out or
 * in, and moves a focus index left and right from InventoryInputController events. Input stays
 * disabled until the first icon finishes its show animation, and is disabled again as soon as
 * Close starts, so no step or submit lands mid-transition. Submit closes the menu, then reports
 * the focused icon's type. Cancel closes the menu, then calls the cancel callback. Both callbacks
 * fire only after the first icon's hide animation completes, so SetCallback must be called before
 * the menu takes input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Cymemex.Framework;

namespace Alriria {
	/// <summary>
	/// アイテムボックスのメニュー管理
	/// </summary>
	public class InventoryMenuController : MonoBehaviour {
		/// <summary>フェード演出の時間 </summary>
		const float FADE_DURATION = 0.25f;
		
		/// <summary>メニュー一覧 </summary>
		[SerializeField]
		List<InventoryMenuIconController> iconList;

		/// <summary>
		/// Stored callbacks are invoked only from the completion of Close, never directly from
		/// input.
		/// </summary>
		public void SetCallback(System.Action<GameDefine.INVENTORY_BOX_TYPE> submit_callback, System.Action cancel_callback) {
			submitCallback = submit_callback;
			cancelCallback = cancel_callback;
		}
		/// <summary>決定時の通知 </summary>
		private System.Action<GameDefine.INVENTORY_BOX_TYPE> submitCallback = null;
		/// <summary>キャンセル時の通知 </summary>
		private System.Action cancelCallback = null;

		/// <summary>カーソル番号 </summary>
		private int cursorIdx;
		/// <summary>透明度制御 </summary>
		private CanvasGroup canvasGroup;
		/// <summary>入力操作 </summary>
		private InventoryInputController inputCtrl;

		/// <summary>
		/// Requires a CanvasGroup and an InventoryInputController on the same GameObject. Only
		/// left, right, submit and cancel are wired; the up and down events stay unset.
		/// </summary>
		private void Awake() {
			canvasGroup = GetComponent<CanvasGroup>();
			canvasGroup.alpha = 0f;
			inputCtrl = GetComponent<InventoryInputController>();
			inputCtrl.enabled = false;
			inputCtrl.LeftSelectedEvent  = OnCursorLeft;
			inputCtrl.RightSelectedEvent = OnCursorRight;
			inputCtrl.SubmitEvent        = OnSubmit;
			inputCtrl.CancelEvent        = OnCancel;
		}

		//============================================================
		// メニュー操作
		//============================================================
		/// <summary>
		/// アイテムボックスのメニューを開く
		/// </summary>
		public void Open(Vector2 show_position, bool is_initialize = true) {
			// フッターの切り替え
			Core.I.ShowFooter(AppDefine.FOOTER_TYPE.SEARCH_MENU_SELECTION);

			// メニューボックスを表示させる
			DOTween.To(() => {
				return canvasGroup.alpha;
			}, val => {
				canvasGroup.alpha = val;
			}, 1f, FADE_DURATION);

			// The old index lets ChangeFocus unfocus the icon that was focused before the reset.
			var pre_cursor_idx = cursorIdx;

			if (is_initialize) {
				Core.I.Sound.PlaySe("SE_002");
				
				transform.position = show_position;
				// 中央に照準を合わせる
				cursorIdx = Mathf.FloorToInt((iconList.Count - 1) * 0.5f);
				ChangeFocus(pre_cursor_idx, is_immediate:true);
			}

			// メニュー一覧表示
			for (var cnt = 0; cnt < iconList.Count; cnt++) {
				if (cnt == 0) {
					// Only the first icon's completion enables input. All icons use the same
					// duration, so they finish together.
					iconList[cnt].Show(()=>{inputCtrl.enabled = true;});
				}
				else {
					iconList[cnt].Show(null);
				}
			}
		}

		/// <summary>
		/// メニュー表示(フェードしない)
		/// </summary>
		public void ReOpen() {
			// Skips the sound, the repositioning and the cursor reset, so the last focused icon
			// stays focused. The fade-in and icon show animations still run.
			Open(Vector2.zero, false);
		}
		
		/// <summary>
		/// アイテムボックスのメニューを閉じる
		/// </summary>
		private void Close(System.Action complete_callback) {
			// フッターを通常に戻す
			Core.I.HideFooter();
			
			// NOTE: ボタンの長押し検知にボタン毎のフレームループが入るので入力を止める
			inputCtrl.enabled = false;
			
			// メニューボックスを隠す
			DOTween.To(() => {
				return canvasGroup.alpha;
			}, val => {
				canvasGroup.alpha = val;
			}, 0f, FADE_DURATION);

			// メニュー一覧非表示
			for (var cnt = 0; cnt < iconList.Count; cnt++) {
				if (cnt == 0) {
					// NOTE: アイコンのアニメーションの完了通知
					iconList[cnt].Hide(()=>{complete_callback?.Invoke();});
				}
				else {
					iconList[cnt].Hide(null);
				}
			}
		}

		/// <summary>
		/// メニューの照準を合わせる。
		/// </summary>
		/// <param name="is_immediate"> アニメーションを即時起動させるか</param>
		private void ChangeFocus(int pre_cursor_idx, bool is_immediate) {
			// Indexes into iconList, so both indices must lie within 0 to Count - 1.
			var pre_icon = iconList[pre_cursor_idx];
			var tgt_icon = iconList[cursorIdx];
			pre_icon.SetFocus(is_on:false, is_immediate:false);
			tgt_icon.SetFocus(is_on:true,  is_immediate:false);
		}

		//============================================================
		// 入力操作
		//============================================================
		/// <summary>
		/// 照準左移動
		/// </summary>
		private void OnCursorLeft() {
			// Stops at the first icon with no wrap-around, and plays no sound when blocked.
			if (0 < cursorIdx) {
				Core.I.Sound.PlaySe("SE_004");

				var pre_cursor_idx = cursorIdx;
				cursorIdx--;
				ChangeFocus(pre_cursor_idx, false);
			}
		}
		
		/// <summary>
		/// 照準右移動
		/// </summary>
		private void OnCursorRight() {
			// Stops at the last icon with no wrap-around.
			if (cursorIdx < iconList.Count - 1) {
				Core.I.Sound.PlaySe("SE_004");

				var pre_cursor_idx = cursorIdx;
				cursorIdx++;
				ChangeFocus(pre_cursor_idx, false);
			}
		}

		/// <summary>
		/// 照準箇所の機能を実行
		/// </summary>
		private void OnSubmit() {
			Core.I.Sound.PlaySe("SE_002");
			// The type is read before closing, so the callback gets the icon focused at the moment
			// of submit.
			var target_type = iconList[cursorIdx].Type;
			Close(()=>{submitCallback?.Invoke(target_type);});
		}

		private void OnCancel() {
			Core.I.Sound.PlaySe("SE_003");
			Close(cancelCallback);
		}
	}
}
