/*
 * Drives the menu of settings pages. It collects the child buttons, wires the menu input callbacks
 * and uses a cursor whose index picks a button. Moving the cursor opens that button's page at once
 * as a preview through the manager interface. Submit hands input to the page, and cancel returns
 * to the title. Initialize must be called before any other method, and it leaves input disabled.
 */
using UnityEngine;
using Cymemex.UI;

namespace Alriria
{
    public class ConfigMenuController : MonoBehaviour
    {
        private CursorCtrl cursorCtrl;
        private ConfigMenuInputController input;

        private IConfigMenu iManagerInterface;

        private ConfigMenuButton[] configButtons;

        public void Initialize(IConfigMenu i_manager_interface)
        {
            iManagerInterface = i_manager_interface;
            input = GetComponent<ConfigMenuInputController>();
            input.Initialize();

            input.SetCallBack(OnUpEvent, OnDownEvent, OnSubmitEvent, OnCancel);

            configButtons = GetComponentsInChildren<ConfigMenuButton>();
            foreach (var button in configButtons)
            {
                // Every button starts unfocused before the cursor is set up at index 0.
                button.Initialize(true);
                button.OnFocusOut();
            }

            cursorCtrl = GetComponentInChildren<CursorCtrl>();
            cursorCtrl.Initialize(0, true, false);

            SetInputEnable(false);
        }

        /// <summary>
        /// 現在のフォーカスを更新する
        /// </summary>
        public void UpdateCurrentFocus()
        {
            cursorCtrl.UpdateCurrentFocus();
        }

        public void SetInputEnable(bool value)
        {
            input.SetEnable(value);
        }

        /// <summary>
        /// Opens the page of the entry under the cursor as a preview.
        /// </summary>
        private void OpenContent()
        {
            // The cursor index selects from configButtons in the order GetComponentsInChildren
            // returned them.
            switch(configButtons[cursorCtrl.Idx].Type)
            {
                case ConfigMenuButton.BUTTON_TYPE.SYSTEM:
                    iManagerInterface.OpenSystemContent();
                    break;
                case ConfigMenuButton.BUTTON_TYPE.SOUND:
                    iManagerInterface.OpenSoundContent();
                    break;
                case ConfigMenuButton.BUTTON_TYPE.TEXT:
                    iManagerInterface.OpenTextContent();
                    break;
                case ConfigMenuButton.BUTTON_TYPE.GUIDE:
                    iManagerInterface.OpenGuideContent();
                    break;
            }
        }

        public void OnUpEvent()
        {
            cursorCtrl.ChangeUp();
            OpenContent();
        }
        public void OnDownEvent()
        {
            cursorCtrl.ChangeDown();
            OpenContent();
        }

        public void OnSubmitEvent()
        {
            // Menu input is turned off first so the menu stops reacting while the page has
            // control. The manager turns it back on when the page is cancelled.
            SetInputEnable(false);
            cursorCtrl.Submit();
            iManagerInterface.EnableContent();
        }
        public void OnCancel()
        {
            SetInputEnable(false);
            iManagerInterface.ReturnToTitle();
        }
    }
}
