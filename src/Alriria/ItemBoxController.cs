/*
 * Shows a grid item box for one item type. Initialize clones one icon per item from the game data
 * model, plus a cursor, and records each item id in the same order. The cursor index moves over a
 * grid five icons wide, and every focus change moves the cursor sprite and tells the viewer the
 * focused item id. Open resets focus to the first icon, then slides the box in while fading it.
 * Submit stores the chosen id in the script value "使用アイテム" only if the item is owned, then asks to
 * close. Cancel stores -1 there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Cymemex.Framework;

namespace Alriria {
	public class ItemBoxController : BaseItemBoxController {

		/// <summary> ボックスのフェード時間 </summary>
		const float BOX_FADE_DURATION = 0.5f;
		/// <summary>
		/// Icons per row: index i sits at row i / 5, column i % 5.
		/// </summary>
		const int ITEM_ROW_MAX = 5;
		
		/// <summary> ボックスの初期X座標 </summary>
		[SerializeField][CustomLabel("初期X座標")]
		float initialPosX;
		/// <summary>アイテムアイコンの複製元</summary>
		[SerializeField][CustomLabel("アイコン複製元")]
		GameObject itemIconBase;
		/// <summary>カーソル</summary>
		[SerializeField][CustomLabel("カーソル")]
		GameObject cursorObj;
		/// <summary>アイテム一覧の配置先</summary>
		[SerializeField][CustomLabel("アイテムアイコン配置先")]
		Transform contentTransform;
		
		/// <summary> ボックスの最終X座標 </summary>
		float finalPosX;
		/// <summary>
		/// Filled in icon creation order, so cursorIdx indexes both the icon and its item id.
		/// </summary>
		List<ItemInfo> itemInfoList;
		ItemCursorController cursorCtrl;

		protected override void Awake() {
			base.Awake();
			
			// アイテム一覧を生成
			itemInfoList = new List<ItemInfo>();

			//実質非表示にするため
			finalPosX = transform.localPosition.x;
			// The editor layout position becomes the open position. The box waits off to the side
			// at initialPosX until it opens.
			transform.SetLocalPositionX(initialPosX);
		}

		public override void Initialize(IViewer viewer, int item_type) {
			Debug.Log($"ItemBoxController::Initialize( item_type = {item_type} )");
			
			base.Initialize(viewer, item_type);
			
			// アイテム作成
			var dataModel = Core.I.App.gameDataModel;
			var item_data_list = dataModel.GetItemDataList(item_type);
			foreach (var item_data in item_data_list) {
				// One icon per item data entry, in list order, which sets the grid order.
				var icon_obj = Instantiate(itemIconBase, contentTransform);
				var item_icon_ctrl = icon_obj.GetComponent<ItemIconController>();
				item_icon_ctrl.Initialize(item_data.sprite);
				// The possession count is a script value looked up by the item's label.
				var item_possession_num = dataModel.GetScriptValue(item_data.label);
				item_icon_ctrl.UpdateIcon(item_possession_num);
				item_icon_ctrl.SetFocus(false, true);
				itemInfoList.Add(new ItemInfo() {itemId = item_data.itemId, controller = item_icon_ctrl});
			}
			
			// アイテムの照準を合わせる
			var cursor_obj = Instantiate(cursorObj, contentTransform);
			cursorCtrl = cursor_obj.GetComponent<ItemCursorController>();
			// Puts the cursor after every icon in the content's child order.
			cursorCtrl.transform.SetAsLastSibling();
		}
		
		/// <summary>
		/// アイテム情報を更新
		/// </summary>
		public override void UpdateContents() {
			// Re-reads every count by stored item id, so counts changed elsewhere show up without
			// rebuilding icons.
			var dataModel = Core.I.App.gameDataModel;

			for (var item_cnt = 0; item_cnt < itemInfoList.Count; item_cnt++) {
				var item_data = dataModel.GetItemData(itemInfoList[item_cnt].itemId);
				var item_have_num = dataModel.GetScriptValue(item_data.label);

				// アイテムアイコンの更新
				itemInfoList[item_cnt].controller.UpdateIcon(item_have_num);
				// 現在の照準の更新
				if (item_cnt == cursorIdx) {
					// Only the focused item refreshes the viewer.
					viewer.UpdateView(item_data.itemId);
				}
			}
		}

		/// <summary>
		/// ボックスを開く
		/// </summary>
		public override void Open(System.Action complete_callback, System.Action<bool> close_action) {
			Debug.Log("ItemBoxController::Open()");
			
			// 左上を照準位置にするようにリセット
			var pre_cursor_idx = cursorIdx;
			// Index 0 is the top-left cell.
			cursorIdx = 0;
			ChangeFocus(pre_cursor_idx);
			
			base.Open(complete_callback, close_action);
		}
		
		/// <summary>
		/// アイテムボックス開閉アニメーション
		/// </summary>
		protected override void ProcOpenCloseAnimation(bool is_open, System.Action complete_callback) {
			// Killing the running sequence lets a reversal start from the current position and
			// alpha, not jump to the end.
			if (openCloseSequence != null) {
				openCloseSequence.Kill();
				openCloseSequence = null;
			}

			// 開く/閉じるで内容を変更
			var target_posx = is_open ? finalPosX : initialPosX;
			var target_alpha = is_open ? 1f : 0f;
			// Join runs the slide and the fade together, both 0.5 s.
			openCloseSequence = DOTween.Sequence()
			                           .Append(transform.DOLocalMoveX(target_posx, BOX_FADE_DURATION))
			                           .Join(DOTween.To(() => {
				                           return canvasGroup.alpha;
			                           }, val => {
				                           canvasGroup.alpha = val;
			                           }, target_alpha, BOX_FADE_DURATION));
			openCloseSequence.Play();

			// 開く/閉じるで処理を変更
			if (is_open) {
				// The caller's completion is handed to the viewer, not to the tween, so it follows
				// the viewer's own open or close.
				viewer.Open(complete_callback);
			}
			else {
				viewer.Close(complete_callback);
			}
		}

		/// <summary>
		/// アイテムの照準を変更
		/// </summary>
		protected override void ChangeFocus(int pre_cursor_idx) {
			var pre_info = itemInfoList[pre_cursor_idx];
			var tgt_info = itemInfoList[cursorIdx];
			pre_info.controller.SetFocus(false);
			tgt_info.controller.SetFocus(true);
			cursorCtrl.SetFocusTarget(tgt_info.controller.transform, false);
			viewer.UpdateView(tgt_info.itemId);
		}
		
		/// <summary>
		/// 照準位置上移動
		/// </summary>
		public override void OnCursorUp() {
			var pre_cursor_idx = cursorIdx;
			// Moving up needs a row above: index 7 goes to 2, and index 3 would be -2, so it
			// stays.
			if (0 <= cursorIdx - ITEM_ROW_MAX) {
				Core.I.Sound.PlaySe("SE_004");
				cursorIdx -= ITEM_ROW_MAX;
				ChangeFocus(pre_cursor_idx);
			}
		}
		
		/// <summary>
		/// 照準位置下移動
		/// </summary>
		public override void OnCursorDown() {
			var pre_cursor_idx = cursorIdx;
			// Moving down needs an item below: with 12 items, 6 goes to 11, but 8 would be 13, so
			// it stays.
			if (cursorIdx + ITEM_ROW_MAX < itemInfoList.Count) {
				Core.I.Sound.PlaySe("SE_004");
				cursorIdx += ITEM_ROW_MAX;
				ChangeFocus(pre_cursor_idx);
			}
		}
		
		/// <summary>
		/// 照準位置左移動
		/// </summary>
		public override void OnCursorLeft() {
			var pre_cursor_idx = cursorIdx;
			// Left stops at column 0. Index 5 (column 0) does not wrap to 4.
			if (0 < cursorIdx % ITEM_ROW_MAX) {
				Core.I.Sound.PlaySe("SE_004");
				cursorIdx--;
				ChangeFocus(pre_cursor_idx);
			}
		}
		
		/// <summary>
		/// 照準位置右移動
		/// </summary>
		public override void OnCursorRight() {
			var pre_cursor_idx = cursorIdx;
			// Right stops at column 4 and at the last item. Index 4 is blocked, and with 7 items
			// index 6 is blocked too.
			if (cursorIdx % ITEM_ROW_MAX < ITEM_ROW_MAX - 1 && cursorIdx + 1 < itemInfoList.Count) {
				Core.I.Sound.PlaySe("SE_004");
				cursorIdx++;
				ChangeFocus(pre_cursor_idx);
			}
		}
		
		/// <summary>
		/// メニュー確定処理
		/// </summary>
		public override void OnSubmit() {
			var dataModel = Core.I.App.gameDataModel;
			var item_data = dataModel.GetItemData(itemInfoList[cursorIdx].itemId);
			var item_have_num = dataModel.GetScriptValue(item_data.label);
			Debug.Log($"[{item_data.label}]({item_have_num} 個) を選択しました。");
			// Only a positive count selects. A count of zero or below plays SE_003 and leaves the
			// box open.
			if (0 < item_have_num) {
				Core.I.Sound.PlaySe("SE_002");
				// The stored item id is followed by NotifyClose(false), which sets submit apart
				// from cancel's true.
				dataModel.AssignValue("使用アイテム", item_data.itemId);

				// アイテムボックスを閉じる
				NotifyClose?.Invoke(false);
			}
			else {
				Core.I.Sound.PlaySe("SE_003");
			}
		}

		/// <summary>
		/// キャンセル処理
		/// </summary>
		public override void OnCancel() {
			Core.I.Sound.PlaySe("SE_003");
			
			// アイテム未使用を明示
			var dataModel = Core.I.App.gameDataModel;
			// -1 marks that no item was chosen.
			dataModel.AssignValue("使用アイテム", -1);

			NotifyClose?.Invoke(true);
		}
		
		/// <summary>
		/// アイテム情報管理(寄せ集め)
		/// </summary>
		private class ItemInfo {
			public int itemId;
			public ItemIconController controller;
		}
	}
}
