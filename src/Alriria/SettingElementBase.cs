/*
 * Provides the shared base for one row of the settings screen. Focus changes enlarge and whiten
 * the label and turn the blur image on, and unfocusing shrinks and greys them. Initialize must run
 * before either, since it sets up the blur controller. The slider, on/off and cursor-index members
 * are virtual no-ops with fixed defaults, so each subclass overrides only what its control
 * supports. Callers can query any element through this base type.
 */
using UnityEngine;
using UnityEngine.UI;
using Cymemex.UI;

namespace Alriria
{
    /// <summary>
    /// 設定画面の項目一つ
    /// </summary>
	public abstract class SettingElementBase : SelectableBase
	{
        public enum ELEMENT_TYPE
        {
            /// <summary> テキスト速度 </summary>
            T_TEXT_SPEED,
            /// <summary> 自動送り速度 </summary>
            T_AUTO_TEST_SPEED,
            /// <summary> 既読スキップ </summary>
            T_TEXT_SKIP,
            /// <summary> テキストの色 </summary>
            T_TEXT_COLOR,

            /// <summary> 言語 </summary>
            SY_LANGUAGE,
            /// <summary> 画面 </summary>
            SY_DISPLAY,

            /// <summary> マスター(BGM)音量 </summary>
            SO_MASTER,
            /// <summary> 環境音音量 </summary>
            SO_ENVIRNMENT,
            /// <summary> BGM SE音量 </summary>
            SO_BGM,
            /// <summary> SE SE音量 </summary>
            SO_SE,

            /// <summary> マスターボイス音量 </summary>
            SO_VOICE_MASTER,
            /// <summary> ボイス生駒音量 </summary>
            SO_VOICE_IKOMA,
            /// <summary> ボイス桜井音量 </summary>
            SO_VOICE_SAKURAI,
            /// <summary> ボイス白石音量 </summary>
            SO_VOICE_SHIRAISHI
        }

        [SerializeField]
        private ELEMENT_TYPE type;
        /// <summary>
        /// Read-only view of the inspector-set element type, which callers can use to tell rows
        /// apart.
        /// </summary>
        public ELEMENT_TYPE Type { get { return type; } }

        [SerializeField]
        private SuperTextMesh text;

        [SerializeField]
        private BlurUiController blurUi;

        //--------------------------------------

        //--------------------------------------

        //-------------------------------------------------//
        // PROTECTED
        //-------------------------------------------------//
        protected int   FOCUS_FONT_SIZE     = 32;
        protected int   FOCUS_OUT_FONT_SIZE = 24;

        protected string FOCUS_FONT_COLOR = "#ffffff";
        protected string FOCUS_OUT_FONT_COLOR = "#989898";

        private float BLUR_DURATION = 1.5f;
        private float BLUR_MIN_TRANSMITTANCE = 0.15f;

        //-------------------------------------------------//
        // virtual Functions
        //-------------------------------------------------//
        public virtual void Initialize()
        {
            // Blur timing comes from BLUR_DURATION and BLUR_MIN_TRANSMITTANCE.
            blurUi.Initialize(BLUR_MIN_TRANSMITTANCE, BLUR_DURATION, -1);
        }

        public override void OnFocus()
        {
            SetTextLayout(FOCUS_FONT_SIZE, FOCUS_FONT_COLOR);
            blurUi.SetImageEnable(true);
        }

        public override void OnFocusOut()
        {
            SetTextLayout(FOCUS_OUT_FONT_SIZE, FOCUS_OUT_FONT_COLOR);
            blurUi.SetImageEnable(false);
        }

        void SetTextLayout(float font_size, string color_code)
        {
            // Size and colour are both written before the enable toggle below, so the toggle
            // covers both changes.
            text.size = font_size;
            Color col = new Color();
            // The TryParseHtmlString result is ignored, so the colour written is whatever it
            // leaves in col.
            ColorUtility.TryParseHtmlString(color_code, out col);
            text.color = col;
            // 太さ対策
            text.enabled = false;
            text.enabled = true;
        }

        /// <summary>
        /// Selectable states other than focus have no visual effect on settings rows.
        /// </summary>
        public override void OnDisabled() { }
        public override void OnNormal() { }
        public override void OnSelect() { }
        public override void OnSelected() { }

        /// <summary>
        /// Left, right and StopTyping do nothing unless a subclass such as SliderElement or
        /// SwitchElement overrides them.
        /// </summary>
        public virtual void OnLeft()     { }
        public virtual void OnRight()    { }
        public virtual void StopTyping() { }

        //--------------------------------------
        public virtual void SetSlider(float value, float max_value) { }
        /// <summary>
        /// Defaults for controls a row does not have: slider value 0, switch off, cursor index 0.
        /// </summary>
        public virtual float GetSliderValue() { return 0; }

        public virtual void SetOnOff(bool value) { }
        public virtual bool GetOnOff() { return false; }

        public virtual void SetCursorIdx(int idx) { }
        public virtual int GetCursorIdx() { return 0; }


    }
}
