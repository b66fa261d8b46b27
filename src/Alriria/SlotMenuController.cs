/*
 * One of the menus shown after a slot is chosen, identified by its MENU_TYPE. Up, down, submit and
 * cancel arrive from its SlotMenuInputController and drive a CursorCtrl over its SlotMenuButton
 * children. On submit, it asks the ISlotMenu owner for the dialog that matches the selected
 * button's type. Initialize must run first and leaves the menu closed with input off. Open resets
 * the cursor and enables input, and Close hides the buttons and disables input.
 */
using System;
using UnityEngine;

using Cymemex.Framework;
using Cymemex.UI;

namespace Alriria
{
    public class SlotMenuController : MonoBehaviour
    {
        public enum MENU_TYPE
        {
            /// <summary>
            /// タイトルからの呼出
            /// </summary>
            OUT_GAME,

            /// <summary>
            /// インゲームからの呼出
            /// </summary>
            IN_GAME,

            /// <summary>
            /// セーブデイタモードか否か
            /// </summary>
            SAVE,
        }

        public MENU_TYPE Type => type;
        [SerializeField]
        MENU_TYPE type;

        SlotMenuInputController input;
        CursorCtrl cursorCtrl;
        ISlotMenu iManagerInterface;

        SlotMenuButton[] menuButtons;

        //--------------------------------
        // Public Method
        //--------------------------------
        public void Initialize(ISlotMenu i_manager_interface, bool is_call_from_savedata_scene)
        {
            //初期化
            this.iManagerInterface = i_manager_interface;

            this.cursorCtrl = GetComponentInChildren<CursorCtrl>();

            this.input = GetComponent<SlotMenuInputController>();
            this.input.Initialize();
            // The callback order is up, down, submit, cancel, matching the parameter order of
            // SetCallBack.
            this.input.SetCallBack(OnUpEvent, OnDownEvent, OnSubmitEvent, OnCancel);

            this.menuButtons = GetComponentsInChildren<SlotMenuButton>();
            foreach (var v in this.menuButtons)
            {
                v.Initialize(false);
                v.OnFocusOut();
            }
            this.cursorCtrl.Initialize(0, true, false);

            Close();
        }
        public void SetEnable(bool value)
        {
            this.input.SetEnable(value);

            if (value)
            {
                foreach (var v in this.menuButtons)
                {
                    v.SetTextEnable(true);

                    // Focus is matched by button type, not by index, so two buttons sharing a type
                    // would both get focus.
                    if (v.Type == this.menuButtons[this.cursorCtrl.Idx].Type)
                    {
                        v.OnFocus();
                    }
                }
            }
        }
        public void Open()
        {
            foreach (var v in this.menuButtons)
            {
                v.Open();
                v.OnFocusOut();
            }

            // Each opening starts from the cursor's reset position rather than the last choice.
            this.cursorCtrl.ResetCursor();

            SetEnable(true);
        }
        public void Close()
        {
            foreach (var v in this.menuButtons)
            {
                v.Close();
            }

            SetEnable(false);
        }

        //--------------------------------
        // Event
        //--------------------------------
        public void OnUpEvent()
        {
            this.cursorCtrl.ChangeUp();
        }
        public void OnDownEvent()
        {
            this.cursorCtrl.ChangeDown();
        }
        public void OnSubmitEvent()
        {
            this.cursorCtrl.Submit();

            // cursorCtrl.Idx is used directly as an index into menuButtons, so the cursor's range
            // must match the button count.
            switch(this.menuButtons[this.cursorCtrl.Idx].Type)
            {
                case SlotMenuButton.BUTTON_TYPE.SAVE:   iManagerInterface.OpenSaveDialog();  break;
                case SlotMenuButton.BUTTON_TYPE.LOAD:   iManagerInterface.OpenLoadDialog();  break;
                case SlotMenuButton.BUTTON_TYPE.DELETE:   iManagerInterface.OpenDeleteDialog();  break;
                case SlotMenuButton.BUTTON_TYPE.OVERWRITE:   iManagerInterface.OpenOverwriteDialog();  break;
            }

            // While the dialog is up, only the chosen button keeps its text. Input is then
            // disabled, and the panel's OnCancel later re-enables it.
            for(int i = 0; i < this.menuButtons.Length; i++)
            {
                this.menuButtons[i].SetTextEnable(this.cursorCtrl.Idx == i);
            }

            SetEnable(false);
        }
        public void OnCancel()
        {
            SingletonMonoBehaviour<Core>.I.Sound.PlaySe("SE_003");
            
            // Slot-list input comes back before the menu closes, so focus returns to the list.
            this.iManagerInterface.SaveSlotEnable();
            Close();
        }

    }
}
