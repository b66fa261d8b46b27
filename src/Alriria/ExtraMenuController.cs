/*
 * Drives the extra menu, a vertical list of buttons that each open a sub-panel through the manager
 * interface. Moving the cursor opens the panel for the newly focused button as a preview. Submit
 * enables that panel and turns this menu's input off, so the sub-panel takes over until the
 * manager re-enables the menu. Cancel disables input and asks the manager to return to the title.
 */
using UnityEngine;
using Cymemex.UI;
using Cymemex.Framework;
using Cymemex.Framework.Localize;

namespace Alriria
{
	public class ExtraMenuController : MonoBehaviour
	{
        private CursorCtrl              cursorCtrl;
        private ExtraMenuInputController input;

        private IExtraMenu              iManagerInterface;
        private ExtraMenuButton[]       extraButtons;

        //-------------------------------------------------//
        // Unity Functions
        //-------------------------------------------------//
        public void Initialize(IExtraMenu i_manager_interface)
        {
            this.iManagerInterface = i_manager_interface;

            cursorCtrl = GetComponentInChildren<CursorCtrl>();
            input = GetComponent<ExtraMenuInputController>();

            input.Initialize();
            input.SetCallBack(OnUpEvent, OnDownEvent, OnSubmitEvent, OnCancel);


            // Buttons are collected in hierarchy order, and that order is what the cursor index
            // refers to.
            this.extraButtons = GetComponentsInChildren<ExtraMenuButton>();

            foreach(var button in this.extraButtons)
            {
                // Every button starts unfocused, and Initialize leaves input disabled until the
                // manager calls SetInputEnable(true).
                button.Initialize(true);
                button.OnFocusOut();
            }

            cursorCtrl.Initialize(0, true, false);


            SetInputEnable(false);
        }


        //-------------------------------------------------//
        // Update Functions
        //-------------------------------------------------//
        public void UpdateCurrentFocus()
        {
            this.cursorCtrl.UpdateCurrentFocus();
        }

        //--------------------------------------
        public void SetInputEnable(bool value)
        {
            this.input.SetEnable(value);
        }


        //-------------------------------------------------//
        // KeyInput Functions
        //-------------------------------------------------//
        private void OpenPanle()
        {
            // Button types other than GALLERY and ENDING fall through without opening anything.
            switch(extraButtons[cursorCtrl.Idx].Type)
            {
                case ExtraMenuButton.BUTTON_TYPE.GALLERY:
                    this.iManagerInterface.OpenGalleryPanel();
                break;
                case ExtraMenuButton.BUTTON_TYPE.ENDING:
                    this.iManagerInterface.OpenEndingPanel();
                break;
            }
        }

        //--------------------------------------
        public void OnUpEvent()
        {
            this.cursorCtrl.ChangeUp();
            // Opening happens after the cursor moves, so the preview always matches the new focus.
            this.OpenPanle();
        }

        public void OnDownEvent()
        {
            this.cursorCtrl.ChangeDown();
            this.OpenPanle();
        }

        public void OnSubmitEvent()
        {
            // Submit runs on the cursor first, then the panel for the same index is enabled.
            this.cursorCtrl.Submit();

            switch(extraButtons[cursorCtrl.Idx].Type)
            {
                case ExtraMenuButton.BUTTON_TYPE.GALLERY:
                    this.iManagerInterface.EnableGalleryPanel();
                break;

                case ExtraMenuButton.BUTTON_TYPE.ENDING:
                    this.iManagerInterface.EnableEndingPanel();
                break;
            }

            // Turned off last, so this menu ignores input while the sub-panel is active.
            this.SetInputEnable(false);
        }

        public void OnCancel()
        {
            this.SetInputEnable(false);
            this.iManagerInterface.ReturnToTitle();
        }
    }
}
