/*
 * Shows one cell of the item grid. It holds the sprite given to Initialize, shows or dims it by
 * possession count in UpdateIcon, and toggles a focus background in SetFocus. A cell starts
 * dimmed, blank and unfocused until UpdateIcon is called.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


namespace Alriria {
	public class ItemIconController : MonoBehaviour {
		/// <summary>フォーカス時の移動時間 </summary>
		const float FOCUS_CHANGE_DURATION = 0.1f;
		/// <summary>所持数0時の透明度 </summary>
		const float NOT_POSSESSION_ALPHA = 0.5f;

		/// <summary>フォーカス中の背景 </summary>
		[SerializeField] Image iconBoxBgOnFocused;
		/// <summary>アイテムアイコン </summary>
		[SerializeField] Image iconImage;
		/// <summary>アイコンに割り当てる画像 </summary>
		Sprite itemIcon;
		/// <summary>透明度制御 </summary>
		private CanvasGroup canvasGroup;
		
		private void Awake() {
			canvasGroup = GetComponent<CanvasGroup>();
			canvasGroup.alpha = 0.5f;
			iconImage.enabled = false;
			iconBoxBgOnFocused.enabled = false;
		}
		
		//============================================================
		// アイテムアイコンの更新
		//============================================================
		/// <summary>
		/// アイコンに設定するデータの初期化
		/// </summary>
		/// <param name="icon_image"></param>
		public void Initialize(Sprite icon_image) {
			itemIcon = icon_image;
		}

		/// <summary>
		/// 現在保持数によって、アイコンの透明度を挙げ下げ
		/// </summary>
		public void UpdateIcon(int have_num) {
			// A count of 0 hides the sprite at half alpha. A positive count shows it at full
			// alpha. A negative count shows it but keeps half alpha.
			if (have_num == 0) {
				// 未所持状態
				iconImage.enabled = false;
				canvasGroup.alpha = NOT_POSSESSION_ALPHA;
			}
			else if (0 < have_num) {
				// 所持中
				iconImage.enabled = true;
				// The sprite is applied only here, so Initialize must run before the first call
				// with a nonzero count.
				iconImage.sprite = itemIcon;
				canvasGroup.alpha = 1f;
			}
			else {
				iconImage.enabled = true;
				iconImage.sprite = itemIcon;
				canvasGroup.alpha = NOT_POSSESSION_ALPHA;
			}
		}
		
		/// <summary>
		/// フォーカス時の背景の表示変更
		/// </summary>
		public void SetFocus(bool is_on, bool is_immediate=false) {
			// Toggles only the background image at once, with no tween.
			iconBoxBgOnFocused.enabled = is_on;
		}

	}
}
