/*
 * On/off setting element that holds a boolean. Left sets it off and right sets it on, and the
 * value is shown by enabling either the on image or the off image. Focus removes both half-gray
 * overlays and brightens both labels, and focus out restores the overlays and dims the labels.
 * Pages load and store the value through SetOnOff and GetOnOff, which play no sound.
 */
using Cymemex.Framework;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using Cymemex.UI;

namespace Alriria
{
    /// <summary>
    /// オンオフUI要素
    /// </summary>
    public class OnOffElement : SettingElementBase
    {
        /// <summary>
        /// オンのイメージ
        /// </summary>
        [SerializeField]
        private Image onImage;
        /// <summary>
        /// オフのイメージ
        /// </summary>
        [SerializeField]
        private Image offImage;
       
        /// <summary>
        /// オンのハーフグレー
        /// </summary>
        [SerializeField]
        private Image onHalfGray;
        /// <summary>
        /// オフのハーフグレー
        /// </summary>
        [SerializeField]
        private Image offHalfGray;

        /// <summary>
        /// オンのテキスト
        /// </summary>
        [SerializeField]
        private SuperTextMesh onText;
        /// <summary>
        /// オフのテキスト
        /// </summary>
        [SerializeField]
        private SuperTextMesh offText;

        /// <summary>
        /// オンならTRUE
        /// </summary>
        private bool isOn;

        // フォーカスカラー
        private string FOCUS_COLOR = "#FFFFFF";
        // フォーカスしてないカラー
        private string FOCUS_OUT_COLOR = "#989898";


        /// <summary>
        /// フォーカス時呼ばれる
        /// </summary>
        public override void OnFocus()
        {
            onHalfGray.enabled = false;
            offHalfGray.enabled = false;

            SetOnOffColor(FOCUS_COLOR);

            // The base focus handling runs after this element's own changes.
            base.OnFocus();
        }
        /// <summary>
        /// フォーカスアウト時呼ばれる
        /// </summary>
        public override void OnFocusOut()
        {
            onHalfGray.enabled = true;
            offHalfGray.enabled = true;

            SetOnOffColor(FOCUS_OUT_COLOR);

            base.OnFocusOut();
        }

        private void SetOnOffColor(string color_code)
        {
            Color color = new Color();

            ColorUtility.TryParseHtmlString(color_code, out color);

            onText.color = color;
            offText.color = color;

            //テキストカラーを更新する
            onText.enabled = false;
            onText.enabled = true;

            offText.enabled = false;
            offText.enabled = true;
        }


        /// <summary>
        /// オンオフをセットする
        /// </summary>
        /// <param name="value">オンならTRUE</param>
        public override void SetOnOff(bool value)
        {
            isOn = value;
            UpdateImage();
        }

        /// <summary>
        /// オン状態からなのか
        /// </summary>
        /// <returns>オンならTRUE</returns>
        public override bool GetOnOff()
        {
            return isOn;
        }


        /// <summary>
        /// 左入力された
        /// </summary>
        public override void OnLeft()
        {
            // Left always sets the value to off and plays the sound, even when it is already off.
            Core.I.Sound.PlaySe("SE_002");
            isOn = false;
            UpdateImage();
        }
        /// <summary>
        /// 右入力された
        /// </summary>
        public override void OnRight()
        {
            // Right sets the value to on in the same way, with the same sound.
            Core.I.Sound.PlaySe("SE_002");
            isOn = true;
            UpdateImage();
        }

        /// <summary>
        /// オンオフイメージを更新する
        /// </summary>
        private void UpdateImage()
        {
            // Exactly one of the two images is enabled at any time.
            onImage.enabled = isOn;
            offImage.enabled = !isOn;
        }
    }
}
