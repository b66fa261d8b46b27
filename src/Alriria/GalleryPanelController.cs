/*
 * Builds the gallery panel: a scrollable grid with one thumbnail per gallery id, each placed by
 * the layout asset and enabled only if its event still is opened. Initialize wires six input
 * callbacks, creates the thumbnails, sets up the cursor grid and scroll controller, then disables
 * and hides the panel. All handlers use the cursor index as a position in the thumbnail list.
 * Moving left or right scrolls the view when the cursor reports it is at that edge. Submit hands
 * an enabled gallery id to the manager, and cancel resets cursor and scroll before handing control
 * back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;
using Cymemex.Framework.Localize;
using Cymemex.UI;

namespace Alriria
{
    public class GalleryPanelController : MonoBehaviour
    {
        //--------------------------------------
        // INSPECTOR
        [SerializeField]
        private GameObject              thumbnailPrefab;

        [SerializeField]
        private ThumbnalLayoutData      layoutData;

        [SerializeField]
        private GalleryScrollController scrollController;

        //--------------------------------------
        private CursorCtrl              cursorCtrl;
        private GalleryPanelInputController input;

        private IGalleryPanel           iManagerInterface;

        /// <summary>
        /// Filled in gallery id list order, matching the index used by the cursor.
        /// </summary>
        private List<ExtraThumbnalButton>  thumbnalButtons;

        //-------------------------------------------------//
        // Unity Functions
        //-------------------------------------------------//
        public void Initialize(IGalleryPanel i_manager_interface)
        {
            this.iManagerInterface = i_manager_interface;

            cursorCtrl = GetComponentInChildren<CursorCtrl>();
            input = GetComponent<GalleryPanelInputController>();

            input.Initialize();
            input.SetCallBack(OnUpEvent, OnDownEvent, OnLeftEvent, OnRightEvent, OnSubmitEvent, OnCancel);

            thumbnalButtons = new List<ExtraThumbnalButton>();

            List<int> galleryIdList = Core.I.App.gameDataModel.GetGalerryIdList();
            foreach (int gallery_id in galleryIdList)
            {
                // This local shadows the layoutData field, so the field is reached through this.
                // in the rest of the loop.
                LayoutData layoutData = this.layoutData.GetLayOutData(gallery_id);

                //--------------------------------------
                GameObject obj = Instantiate(thumbnailPrefab, this.cursorCtrl.transform, false);
                obj.transform.localPosition = layoutData.pos;
                obj.transform.rotation = Quaternion.Euler(0.0f, 0.0f, layoutData.angle);

                bool is_open                    = Core.I.App.gameData.IsOpenedEventStill(gallery_id);
                Sprite thumb_image              = Core.I.App.gameDataModel.GetGalleryThumbnail(gallery_id);
                ExtraThumbnalButton button      = obj.GetComponent<ExtraThumbnalButton>();
                // The second flag is always false here, while the ending panel passes is_open for
                // it.
                button.Initialize(gallery_id, is_open, false, thumb_image, this.layoutData.focusSize, this.layoutData.focusOutSize);

                this.thumbnalButtons.Add(button);
            }

            // Cursor starts at 0 with the grid shape from the layout asset. An empty gallery list
            // leaves no button, and the indexing below then throws.
            this.cursorCtrl.Initialize(0, true, false);
            this.cursorCtrl.SetLayout(this.layoutData.row, this.layoutData.line, this.layoutData.isVertcal);

            this.scrollController.Initialize();

            thumbnalButtons[cursorCtrl.Idx].OnFocusOut();

            // Leaves the first thumbnail unfocused and input off before hiding the panel.
            SetEnable(false);
            Close();
        }

        //--------------------------------------
        public void Open()
        {
            this.gameObject.SetActive(true);
        }

        public void Close()
        {
            this.gameObject.SetActive(false);
        }


        //-------------------------------------------------//
        // KeyInput
        //-------------------------------------------------//
        public void SetEnable(bool value)
        {
            this.input.SetEnable(value);

            if (value)
            {
                thumbnalButtons[cursorCtrl.Idx].OnFocus();
            }
            else
            {
                thumbnalButtons[cursorCtrl.Idx].OnFocusOut();
            }
        }

        //--------------------------------------
        public void OnUpEvent()
        {
            this.cursorCtrl.ChangeUp();
            // Moving the focused thumbnail to the last sibling draws it above overlapping
            // neighbours.
            this.thumbnalButtons[this.cursorCtrl.Idx].transform.SetAsLastSibling();
        }

        public void OnDownEvent()
        {
            this.cursorCtrl.ChangeDown();
            this.thumbnalButtons[this.cursorCtrl.Idx].transform.SetAsLastSibling();
        }


        public void OnLeftEvent()
        {
            this.cursorCtrl.ChangeLeft();
            this.thumbnalButtons[this.cursorCtrl.Idx].transform.SetAsLastSibling();

            // The edge test runs after the cursor moves, so scrolling follows the cursor's new
            // position.
            if(this.cursorCtrl.GetIsLeftEnd())
            {
                this.scrollController.ScrollLeft();
            }
        }

        public void OnRightEvent()
        {
            this.cursorCtrl.ChangeRight();
            this.thumbnalButtons[this.cursorCtrl.Idx].transform.SetAsLastSibling();

            if(this.cursorCtrl.GetIsRightEnd())
            {
                this.scrollController.ScrollRight();
            }
        }


        public void OnSubmitEvent()
        {
            ExtraThumbnalButton button = this.thumbnalButtons[cursorCtrl.Idx];

            if (button.IsEnable)
            {
                Core.I.Sound.PlaySe("SE_002");
                this.iManagerInterface.OpenGallery(button.Id);
            }
            else
            {
                Core.I.Sound.PlaySe("SE_003");
            }
        }

        public void OnCancel()
        {
            // Cursor and scroll position are reset before SetEnable(false), so reopening starts at
            // the first thumbnail with the view at its start.
            this.cursorCtrl.ResetCursor();
            this.scrollController.ResetPos();
            this.SetEnable(false);
            this.iManagerInterface.CloseGalleryPanel();
        }
    }
}
