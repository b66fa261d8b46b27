/*
 * Styles one option of a switch row: 32 in white when focused, 24 in grey when not. The text
 * component is fetched in Awake, so focus calls before Awake would find no text.
 */
using UnityEngine;
using Cymemex.UI;

namespace Alriria
{
    public class SwitchSelectable : SelectableBase
    {
        private SuperTextMesh text;

        private string FOCUS_COLOR = "#ffffff";
        private string FOCUS_OUT_COLOR = "#989898";

        protected int FOCUS_FONT_SIZE = 32;
        protected int FOCUS_OUT_FONT_SIZE = 24;


        //-------------------------------------------------//
        // Unity Functions
        //-------------------------------------------------//
        private void Awake()
        {
            text = GetComponent<SuperTextMesh>();
        }

        //--------------------------------------
        private void SetColor(string color_code)
        {
            // The TryParseHtmlString result is ignored, and col is assigned from its out value.
            Color col = new Color();
            ColorUtility.TryParseHtmlString(color_code, out col);
            text.color = col; 
            // 太さ対策
            text.enabled = false;
            text.enabled = true;
        }

        //-------------------------------------------------//
        // Selecrable Functions
        //-------------------------------------------------//
        public override void OnFocus()
        {
            // Size is set before SetColor, so the enable toggle inside it covers both changes.
            text.size = FOCUS_FONT_SIZE;
            SetColor(FOCUS_COLOR);
        }

        public override void OnFocusOut()
        {
            text.size = FOCUS_OUT_FONT_SIZE;
            SetColor(FOCUS_OUT_COLOR);
        }

        /// <summary>
        /// Other selectable states leave the option's look unchanged.
        /// </summary>
        public override void OnDisabled() { }
        public override void OnNormal() { }
        public override void OnSelect() { }
        public override void OnSelected() { }

    }
}
