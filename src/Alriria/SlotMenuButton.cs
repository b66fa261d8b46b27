using System;
using UnityEngine;

using Cymemex.Framework;

namespace Alriria
{
    /// <summary>
    /// One slot-menu entry tagged with a BUTTON_TYPE, which SlotMenuController reads to choose a
    /// dialog. Open and Close show or hide its front text, drop-shadow text and blur image
    /// together, using fields from BaseMenuButton.
    /// </summary>
    public class SlotMenuButton : BaseMenuButton
    {
        public enum BUTTON_TYPE
        {
            SAVE,
            LOAD,
            DELETE,
            OVERWRITE,
        }

        public BUTTON_TYPE Type => type;
        [SerializeField]
        BUTTON_TYPE type;


        //---------------------------------
        // Public Method
        //---------------------------------
        public void Open()
        {
            this.frontText.enabled = true;
            this.dropShadowText.enabled = true;
            this.blurUi.SetImageEnable(true);
        }
        public void Close()
        {
            this.frontText.enabled = false;
            this.dropShadowText.enabled = false;
            this.blurUi.SetImageEnable(false);
        }
    }
}
