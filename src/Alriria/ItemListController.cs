/*
 * Wraps a BaseItemBoxController child with an outer fade and an overlay found under this object's
 * parent. Open fades the list in first and opens the box only when that fade ends. Close does the
 * reverse: it closes the box first, starts the fade-out from the box's completion, and calls the
 * caller's callback at the very end. The overlay is shown or closed at the start of each call
 * without waiting for either animation. Cursor, submit and cancel calls go straight to the box.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Alriria {
    /// <summary>
    /// アイテムボックスのアイテム一覧の管理
    /// </summary>
    public class ItemListController : MonoBehaviour {
	    /// <summary>フェード演出時間 </summary>
	    const float FADE_DURATION = 0.25f;
	    /// <summary>透明度制御</summary>
	    private CanvasGroup canvasGroup;
        /// <summary> 管理下のボックス </summary>
        private BaseItemBoxController itemBoxCtrl;
        /// <summary> 管理下のオーバーレイ効果 </summary>
        private OverlayController overlayEffectCtrl;

        private void Awake() {
	        canvasGroup = GetComponent<CanvasGroup>();
	        canvasGroup.alpha = 0f;
		    itemBoxCtrl = GetComponentInChildren<BaseItemBoxController>();
		    // The search starts from the parent, so the overlay can sit on a sibling object.
		    overlayEffectCtrl = transform.parent.GetComponentInChildren<OverlayController>();
        }

        /// <summary>
        /// ボックス・コンテンツの初期化
        /// </summary>
        /// <param name="viewer"></param>
        /// <param name="item_type"></param>
        public void Initialize(IViewer viewer, int item_type) {
	        // Starts the list hidden again, even if it was left visible.
	        canvasGroup.alpha = 0f;
            itemBoxCtrl.Initialize(viewer, item_type);
        }

        /// <summary>
        /// ボックスを開く
        /// </summary>
        /// <param name="complete_callback"></param>
        public void Open(System.Action complete_callback, System.Action<bool> close_action) {
	        Debug.Log($"ItemListController::Open( ): フェードイン");

	        // アイテムボックスをフェードインしてから内部処理を起動
	        DOTween.To(() => {
		        return canvasGroup.alpha;
	        }, val => {
		        canvasGroup.alpha = val;
	        }, 1f, FADE_DURATION).OnComplete(() => {
                // The box opens only after the 0.25 s fade, so its cursor reset and viewer opening
                // wait for it.
                itemBoxCtrl.Open(complete_callback, close_action);
            });

	        // オーバーレイを有効
	        overlayEffectCtrl.Show();
        }

        /// <summary>
        /// ボックスを閉じる
        /// </summary>
        public void Close(System.Action complete_callback) {
	        Debug.Log($"ItemListController::Close()");

	        // 内部処理完了後にアイテムボックスをフェードアウト
	        itemBoxCtrl.Close(()=>{
	        	Debug.Log($"ItemListController::Close(): フェードアウト");
		        DOTween.To(() => { return canvasGroup.alpha; }, 
			        val => { canvasGroup.alpha = val; }, 0f, FADE_DURATION)
		               .OnComplete(() => {
			               complete_callback?.Invoke();
		               });
	        });

			// オーバーレイを無効
	        overlayEffectCtrl.Close();
        }

        /// <summary>
        /// アイテム情報を更新
        /// </summary>
        public void UpdateContents() {
            itemBoxCtrl.UpdateContents();
        }
		
        /// <summary>
        /// コンテンツの照準を上に移動
        /// </summary>
        public void OnCursorUp() {
            // Forwarded with no check of whether the list is open. Gating input is left to
            // whatever calls these methods.
            itemBoxCtrl.OnCursorUp();
        }

        /// <summary>
        /// コンテンツの照準を下に移動
        /// </summary>
        public void OnCursorDown() {
            itemBoxCtrl.OnCursorDown();
        }

        /// <summary>
        /// コンテンツの照準を左に移動
        /// </summary>
        public void OnCursorLeft() {
            itemBoxCtrl.OnCursorLeft();
        }
	    
        /// <summary>
        /// コンテンツの照準を右に移動
        /// </summary>
        public void OnCursorRight() {
            itemBoxCtrl.OnCursorRight();
        }

        /// <summary>
        /// アイテムの使用
        /// </summary>
        public void OnSubmit() {
            itemBoxCtrl.OnSubmit();
        }
        /// <summary>
        /// キャンセル処理
        /// </summary>
        public void OnCancel() {
            itemBoxCtrl.OnCancel();
        }
    }
}
