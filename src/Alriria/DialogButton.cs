/*
 * Dialog button that tints its text white when focused and grey when not, then hands off to the
 * base button's focus handling. Type tells the dialog whether the button confirms or cancels.
 */
using UnityEngine;
using UnityEngine.UI;
using Cymemex.UI;

namespace Alriria {
	public class DialogButton : SelectableImageButton {
		/// <summary>ボタンのタイプ</summary>
		public enum BUTTON_TYPE {
			CONFILM = 0,	// 肯定
			CANCEL,			// 否定
		}
		[SerializeField]
		private Animator animator = default;
		[SerializeField]
		private BUTTON_TYPE type = default;
		[SerializeField]
		private SuperTextMesh text = default;

		private string FOCUS_TEXT_COLOR = "#ffffff";
		private string FOCUS_OUT_TEXT_COLOR = "#989898";

		public BUTTON_TYPE Type {
			get {
				return type;
			}
		}

		
		public override void OnFocus() {
			Color color;
			ColorUtility.TryParseHtmlString(FOCUS_TEXT_COLOR, out color);
			text.color = color;
			// 強制的にリフレッシュする
			text.enabled = false;
			text.enabled = true;
			base.OnFocus();
		}
		public override void OnFocusOut() {
			Color color;
			ColorUtility.TryParseHtmlString(FOCUS_OUT_TEXT_COLOR, out color);
			text.color = color;
			// 強制的にリフレッシュする
			text.enabled = false;
			text.enabled = true;
			base.OnFocusOut();
		}

		/// <summary>
		/// Plays only the Submit trigger and does not call the base OnSelected.
		/// </summary>
		public override void OnSelected () {
			animator.SetTrigger("Submit");
		}
	}
}
