/*
 * Thumbnail button for gallery or ending lists. Initialize stores its id, sets the thumbnail
 * sprite and movie icon, then gives it either the unfocused or the disabled look depending on
 * is_opne. Focus changes swap the blur and the halfGlay overlay and rescale the button between the
 * two sizes passed in.
 */
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Utility;
using Cymemex.UI;

namespace Alriria
{
    /// <summary>
    /// ギャラリーやエンディングリスト選択の際カーソルが合っている項目のボタン
    /// のクラス
    /// </summary>
    public class ExtraThumbnalButton : SelectableBase
    {
        // フォーカス時のブラーのフェード時間
        private float BLUR_DURATION = 1.5f;
        // ブラーの最小透過値
        private float BLUR_MIN_TRANSMITTANCE = 0.15f;

        // ボタンのフォーカス時のサイズ
        private float focusSize;
        // ボタンのフォーカスが外れたときのサイズ
        private float focusOutSize;

        [SerializeField] private Image thumbnal;
        [SerializeField] private BlurUiController blurUi;
        // 動画を再生できればtrueでアイコン使用
        [SerializeField] private Image movieIcon;
        [SerializeField] private Image halfGlay;

        // ギャラリー時のＩＤかエンディング時のシナリオＩＤ 
        public int Id {get; private set; }

        // ボタンの初期化処理
        public void Initialize(int id, bool is_opne, bool is_movie, Sprite _thumbnal, float focus_size
            , float focus_out_size)
        {
            // The blur is set up with BLUR_MIN_TRANSMITTANCE and BLUR_DURATION before any focus
            // state is applied, because OnFocusOut below toggles it.
            blurUi.Initialize(BLUR_MIN_TRANSMITTANCE, BLUR_DURATION, -1);

            Id = id;
            IsEnable = is_opne;
            movieIcon.enabled = is_movie;
            thumbnal.sprite = _thumbnal;
            this.focusSize = focus_size;
            this.focusOutSize = focus_out_size;

            // An enabled button starts unfocused at focusOutSize; a disabled one only hides its
            // thumbnail image, keeping its scale and the movie icon set above.
            if (IsEnable)
            {
                OnFocusOut();
            }
            else
            {
                OnDisabled();
            }
        }

        /// <summary>
        /// Only X and Y are scaled; Z keeps its current value.
        /// </summary>
        private void SetScale(float _x, float _y)
        {
            transform.SetLocalScaleX(_x);
            transform.SetLocalScaleY(_y);
        }

        // フォーカス時
        public override void OnFocus()
        {
            blurUi.SetImageEnable(true);
            halfGlay.enabled = false;
            // Focus removes the halfGlay overlay, shows the blur and scales uniformly; for
            // example, focusSize 1.2 against focusOutSize 1.0 grows the button by 20%.
            SetScale(focusSize, focusSize);
        }

        // フォーカスを外したとき
        public override void OnFocusOut()
        {
            blurUi.SetImageEnable(false);
            halfGlay.enabled = true;
            SetScale(focusOutSize, focusOutSize);
        }

        // ボタンが無効状態の時
        public override void OnDisabled()
        {
            thumbnal.enabled = false;
        }

        // 使用しない
        public override void OnNormal(){}
        public override void OnSelect(){}
        public override void OnSelected(){}
        
    }
}
