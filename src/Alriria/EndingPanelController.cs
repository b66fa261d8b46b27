/*
 * Builds the ending-gallery panel: one thumbnail per ending id from the game data model, each
 * placed by the layout asset, with a detail area showing the focused ending. Initialize wires the
 * input controller's up, down, submit and cancel callbacks to this class, creates the thumbnails,
 * then disables and hides the panel. Open and Close only toggle the GameObject, while SetEnable
 * switches input and the focused thumbnail's highlight. The cursor index is the shared state:
 * every handler reads it to pick a thumbnail and refresh the detail area. Submit passes an enabled
 * ending's id to the manager interface, and cancel hands control back to it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;
using Cymemex.Framework.Localize;
using Cymemex.UI;

namespace Alriria
{
    public class EndingPanelController : MonoBehaviour
    {
        /// <summary> ロック時のローカライズテキストインデックス </summary>
        private int LOCK_LOCALIZE_TEXT_IDX = 6;

        //--------------------------------------
        // INSPECTOR
        [SerializeField]
        private GameObject              thumbnailPrefab;

        [SerializeField]
        private ThumbnalLayoutData      layoutData;

        [SerializeField]
        private Image                   detailImage;

        [SerializeField]
        private STMLocalizeText         detailTitle;

        [SerializeField]
        private STMLocalizeText         detailText;

        //--------------------------------------
        private CursorCtrl              cursorCtrl;
        private EndingPanelInputController input;

        private IEndingPanel            iManagerInterface;

        /// <summary>
        /// Filled in the order of the ending id list, and the cursor index is used directly as a
        /// position in this list.
        /// </summary>
        private List<ExtraThumbnalButton>  thumbnalButtons;


        //--------------------------------------
        public void Initialize(IEndingPanel i_manager_interface)
        {
            this.iManagerInterface = i_manager_interface;

            // Thumbnails are parented under this cursor object's transform, so the cursor and the
            // buttons share one parent.
            cursorCtrl = GetComponentInChildren<CursorCtrl>();
            input = GetComponent<EndingPanelInputController>();

            input.Initialize();
            // Input must be initialized before the callbacks are set, and the handlers are plain
            // methods of this class.
            input.SetCallBack(OnUpEvent, OnDownEvent, OnSubmitEvent, OnCancel);


            this.thumbnalButtons = new List<ExtraThumbnalButton>();

            List<int> list = Core.I.App.gameDataModel.GetEndingIdList();
            foreach (int id in list)
            {
                // Position and Z rotation come from the layout asset keyed by the same id as the
                // thumbnail.
                LayoutData layout_data = layoutData.GetLayOutData(id);

                //--------------------------------------
                GameObject obj = Instantiate(thumbnailPrefab, this.cursorCtrl.transform, false);
                obj.transform.localPosition = layout_data.pos;
                obj.transform.rotation = Quaternion.Euler(0.0f, 0.0f, layout_data.angle);

                bool is_open                = Core.I.App.gameData.IsOpenedEnding(id);
                Sprite thumb_image          = Core.I.App.gameDataModel.GetEndingThumbnail(id);

                ExtraThumbnalButton button  = obj.GetComponent<ExtraThumbnalButton>();
                // is_open is passed for both flag arguments, whereas the gallery panel passes
                // false for the second one.
                button.Initialize(id, is_open, is_open, thumb_image, this.layoutData.focusSize, this.layoutData.focusOutSize);

                this.thumbnalButtons.Add(button);
            }

            // Start at index 0 and apply the grid shape from the layout asset, so the first ending
            // in the id list is focused. An empty id list leaves no button to index, and the next
            // lookup then throws.
            cursorCtrl.Initialize(0, true, false);
            cursorCtrl.SetLayout(this.layoutData.row, this.layoutData.line, this.layoutData.isVertcal);

            thumbnalButtons[cursorCtrl.Idx].OnFocusOut();

            // SetEnable(false) also runs UpdateDetail, so the detail area already shows the first
            // ending before the panel is hidden.
            SetEnable(false);
            Close();
        }

        public void Open()
        {
            this.gameObject.SetActive(true);
        }

        public void Close()
        {
            this.gameObject.SetActive(false);
        }

        public void SetEnable(bool value)
        {
            this.input.SetEnable(value);

            // Only the thumbnail under the cursor changes highlight, and the detail area is
            // refreshed in both cases.
            if(value)
            {
                thumbnalButtons[cursorCtrl.Idx].OnFocus();
            }
            else
            {
                thumbnalButtons[cursorCtrl.Idx].OnFocusOut();
            }

            UpdateDetail();
        }

        //--------------------------------------
        private void UpdateDetail()
        {
            int id = thumbnalButtons[cursorCtrl.Idx].Id;

            // Opened state is read again here instead of reusing the button's flag, so the detail
            // always follows the saved game data.
            if (Core.I.App.gameData.IsOpenedEnding(id))
            {
                Sprite sprite = Core.I.App.gameDataModel.GetEndingSnapShot(id);
                detailImage.sprite = sprite;
                // The ending id itself is the localize index for both text and title.
                detailText.UpdateLocalizeText(id);
                detailTitle.UpdateLocalizeText(id);
                detailImage.enabled = true;
            }
            else
            {
                SetNotOpenedDetail();
            }
        }

        private void SetNotOpenedDetail()
        {
            detailText.UpdateLocalizeText(LOCK_LOCALIZE_TEXT_IDX);
            detailTitle.UpdateLocalizeText(LOCK_LOCALIZE_TEXT_IDX);
            // The image is hidden rather than cleared, so the previous sprite stays assigned but
            // is not drawn.
            detailImage.enabled = false;
        }


        //--------------------------------------
        // KeyInput
        public void OnUpEvent()
        {
            this.cursorCtrl.ChangeUp();
            // Moving the focused thumbnail to the last sibling makes Unity UI draw it above the
            // other thumbnails, which matters when enlarged or rotated thumbnails overlap.
            this.thumbnalButtons[this.cursorCtrl.Idx].transform.SetAsLastSibling();
            UpdateDetail();
        }

        public void OnDownEvent()
        {
            this.cursorCtrl.ChangeDown();
            this.thumbnalButtons[this.cursorCtrl.Idx].transform.SetAsLastSibling();
            UpdateDetail();
        }


        public void OnSubmitEvent()
        {
            ExtraThumbnalButton button = this.thumbnalButtons[cursorCtrl.Idx];

            // A locked thumbnail plays a different sound and does nothing else.
            if (button.IsEnable)
            {
                Core.I.Sound.PlaySe("SE_002");
                this.iManagerInterface.PlaybackEnding(button.Id);
            }
            else
            {
                Core.I.Sound.PlaySe("SE_003");
            }
        }

        public void OnCancel()
        {
            // The cursor is reset before SetEnable(false), so the highlight removal and detail
            // refresh act on the reset index and not on the last focused one.
            this.cursorCtrl.ResetCursor();
            this.SetEnable(false);
            this.iManagerInterface.CloseEndingPanel();
        }

    }
}
