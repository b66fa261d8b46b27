/*
 * Displays one memo entry as an icon and a localized title. A held item shows its own sprite and
 * label; an item not held shows a blank sprite and a fixed localize id. Awake sets the not-held
 * look, Initialize stores the held-state sprite and label, and UpdateContents picks between the
 * two by count.
 */
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework.Localize;

namespace Alriria
{
    /// <summary>
    /// メモ表示ボックスのアイコン構成クラス
    /// </summary>
    public class MemoIconController : MonoBehaviour
    {
        // 所持状態に応じたローカライズID
        private const int NOT_POSESSION_LOCALIZE_ID = 1;

        // フォーカス変更時のフェード時間（s）
        private const float FOCUS_CHANGE_DURATION = 0.1f;

        /// <summary>
        /// Shown whenever the held count is 0 or less.
        /// </summary>
        [CustomLabel("未所持時のアイコン"), SerializeField]
        private Sprite blankIcon;

        [CustomLabel("アイコン指定先"), SerializeField]
        private Image iconImage;

        // 表示データ
        private string localizeLabel;
        private Sprite itemIcon;

        // 要素制御
        private STMLocalizeText titleText;

        // 初期化
        private void Awake()
        {
            iconImage.sprite = blankIcon;

            // 子要素のText
            titleText = GetComponentInChildren<STMLocalizeText>();
            // The entry starts in the not-held look until UpdateContents is called.
            titleText.UpdateLocalizeText(NOT_POSESSION_LOCALIZE_ID);
        }

        // 各パーツの初期化
        public void Initialize(string localize_label, Sprite icon_image)
        {
            // Only stores the data; nothing on screen changes until UpdateContents runs.
            this.localizeLabel = localize_label;
            this.itemIcon = icon_image;
        }

        // 現在表示の更新
        public void UpdateContents(int have_num)
        {
            // アイコンは現在の所持数によって更新する
            if (have_num > 0)
            {
                // 通常アイコンを表示
                iconImage.sprite = itemIcon;

                // 文字列表示
                titleText.UpdateLocalizeText(localizeLabel);
            }
            else
            {
                // 空のアイコンを表示
                iconImage.sprite = blankIcon;

                // ローカライズ情報は有効化されているケース有
                titleText.UpdateLocalizeText(NOT_POSESSION_LOCALIZE_ID);
            }
        }
    }
}
