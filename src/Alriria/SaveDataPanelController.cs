/*
 * Coordinates the save-slot UI. It owns a slot list, several slot menus and a yes/no dialog, and
 * each of them reports back to this class through ISaveSlot, ISlotMenu or ISlotDialog. Choosing a
 * slot calls OpenMenu, which picks a menu by context. A menu button asks for a dialog, which opens
 * after a footer change. Submitting the dialog returns a DIALOG_TYPE that runs save, overwrite,
 * load or delete on selectedSlotIdx. Awake must have found the canvas and menus before Initialize,
 * and Initialize must run before Open. In-game, the panel's own canvas fades around the slot list;
 * in the save-data scene only the slot list animates.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.InputSystem;
using DG.Tweening;

using Cymemex.UI;
using Cymemex.Framework;
using Cymemex.Framework.Localize;


namespace Alriria
{
    public class SaveDataPanelController : MonoBehaviour, ISaveSlot, ISlotMenu, ISlotDialog
    {
        [SerializeField]
        SaveSlotController saveSlotController;

        [SerializeField]
        SlotDialogController slotDialogController;

        [SerializeField]
        Transform slotMenuRoot;

        /// <summary>
        /// Owner that performs the actual load and decides what happens when the panel is closed.
        /// </summary>
        ISaveDataPanel iManagerInterface;
        Canvas uiCanvas;
        CanvasGroup canvasGroup;

        SlotMenuController[] slotMenus;
        SlotMenuController currentMenu;
        /// <summary>
        /// Set by OpenMenu and used by every save, overwrite, load and delete that follows;
        /// Initialize resets it to 0.
        /// </summary>
        int selectedSlotIdx = 0;
        /// <summary>
        /// True when hosted by the save-data scene. It selects the OUT_GAME menu, the outgame load
        /// dialog and the animation path without a canvas fade.
        /// </summary>
        bool isCallFromSavedataScene = false;

        private void Awake()
        {
            // The search includes inactive objects, and the Canvas is taken from the same object
            // as the CanvasGroup, so both must sit together.
            this.canvasGroup = GetComponentInChildren<CanvasGroup>(true);
            this.uiCanvas = canvasGroup.GetComponent<Canvas>();

            // Inactive menus are included so that OpenMenu can find every MENU_TYPE, even while a
            // menu is hidden.
            this.slotMenus = this.slotMenuRoot.GetComponentsInChildren<SlotMenuController>(true);
        }

        public void Initialize(ISaveDataPanel i_manager_interface, bool is_call_from_savedata_scene)
        {
            this.isCallFromSavedataScene = is_call_from_savedata_scene;

            this.iManagerInterface = i_manager_interface;

            if (this.isCallFromSavedataScene == false)
            {
                // In-game the canvas starts disabled, so the panel stays invisible until Open
                // fades it in.
                uiCanvas.enabled = false;
            }

            this.saveSlotController.Initialize(this, is_call_from_savedata_scene);
            this.slotDialogController.Initialize(this);

            foreach(var v in this.slotMenus)
            {
                v.Initialize(this, this.isCallFromSavedataScene);
            }

            this.selectedSlotIdx = 0;
        }

        public void SetSlotControllerInputEnable(bool value)
        {
            this.saveSlotController.SetEnable(value);
        }

        //--------------------------------
        // Public Method
        //--------------------------------
        public void Open()
        {
            if (this.isCallFromSavedataScene)
            {
                this.saveSlotController.Show();
            }
            else
            {
                SingletonMonoBehaviour<Core>.I.Sound.PlaySe("92001");

                uiCanvas.enabled = true;

                // The slot list is shown only after the 0.25 s fade-in completes. The tween starts
                // from whatever alpha the group currently has.
                DOTween.To(() => canvasGroup.alpha, (val) => canvasGroup.alpha = val, 1, 0.25f)
                    .OnComplete(()=>
                    {
                        this.saveSlotController.Show();
                    });
            }
        }
        public void Close(Action complete_event = null)
        {
            if (this.isCallFromSavedataScene)
            {
                this.saveSlotController.Hide(complete_event);
            }
            else
            {
                // Closing runs in the reverse order of opening: the slot list hides, then the
                // canvas fades out and is disabled, and only then does complete_event run.
                this.saveSlotController.Hide(
                    ()=>
                    {
                        DOTween.To(() => canvasGroup.alpha, (val) => canvasGroup.alpha = val, 0, 0.25f)
                            .OnComplete(()=>
                            {
                                uiCanvas.enabled = false;
                                complete_event?.Invoke();
                            });
                    });
            }
        }

        //--------------------------------
        // Dialog Event
        //--------------------------------
        void SaveData()
        {
            SingletonMonoBehaviour<Core>.I.Sound.PlaySe("92002");

            // Writes through gameDataModel to the selected slot. OverwriteData performs the same
            // steps, so the two dialog types differ only in their wording.
            SingletonMonoBehaviour<Core>.I.App.gameDataModel.SaveGameData(this.selectedSlotIdx);

            ProcessingAfterSaveDataOperation();
        }

        void LoadData()
        {
            this.iManagerInterface.LoadSelected(this.selectedSlotIdx);
        }

        void OverwriteData()
        {
            SingletonMonoBehaviour<Core>.I.Sound.PlaySe("92002");

            SingletonMonoBehaviour<Core>.I.App.gameDataModel.SaveGameData(this.selectedSlotIdx);

            ProcessingAfterSaveDataOperation();
        }

        void DeleteData()
        {
            SingletonMonoBehaviour<Core>.I.Sound.PlaySe("92003");

            // Deletion goes through gameData and then calls the core save, a different path from
            // SaveGameData.
            SingletonMonoBehaviour<Core>.I.App.gameData.Delete(selectedSlotIdx);

            SingletonMonoBehaviour<Core>.I.SaveData();

            ProcessingAfterSaveDataOperation();
        }
        /// <summary>
        /// Common ending for save, overwrite and delete. It refreshes the affected slot's display
        /// and switches the footer back to slot select, re-enabling slot input once that change
        /// completes. It then closes currentMenu, which OpenMenu must already have set.
        /// </summary>
        void ProcessingAfterSaveDataOperation()
        {
            this.saveSlotController.UpdateSaveSlot(this.selectedSlotIdx);
            SingletonMonoBehaviour<Core>.I.ChangeFooter(AppDefine.FOOTER_TYPE.SAVESLOT_SELECT, ()=>
            {
                saveSlotController.SetEnable(true);
            });

            this.currentMenu.Close();
        }
        //--------------------------------
        // ISaveSlot Event
        //--------------------------------
        public void OpenMenu(int idx)
        {
            SingletonMonoBehaviour<Core>.I.Sound.PlaySe("SE_002");

            this.selectedSlotIdx = idx;
            // Menu choice: the save-data scene always gets OUT_GAME. In-game, an empty slot
            // (gameData.Load returns null) gets SAVE, and a slot holding data gets IN_GAME. For
            // example, choosing empty slot 2 in-game selects the SAVE menu.
            var type = SlotMenuController.MENU_TYPE.IN_GAME;

            if (this.isCallFromSavedataScene)
            {
                type = SlotMenuController.MENU_TYPE.OUT_GAME;
            }
            else if (SingletonMonoBehaviour<Core>.I.App.gameData.Load(this.selectedSlotIdx) == null)
            {
                type = SlotMenuController.MENU_TYPE.SAVE;
            }
            
            // Each MENU_TYPE reached here needs a matching SlotMenuController under slotMenuRoot;
            // otherwise currentMenu is null.
            this.currentMenu = this.slotMenus.FirstOrDefault(x => x.Type == type);
            this.currentMenu.Open();
        }

        public void Cancel()
        {
            // Slot input is turned off before the owner starts closing, so the list takes no
            // further choices during the hide animation.
            this.saveSlotController.SetEnable(false);
            this.iManagerInterface.CloseSaveDataPanel();
        }

        //--------------------------------
        // ISlotMenu Event
        //--------------------------------
        public void OpenSaveDialog()
        {
            // Each dialog opens only from the footer-change callback, after the yes/no footer is
            // in place.
            SingletonMonoBehaviour<Core>.I.ChangeFooter(AppDefine.FOOTER_TYPE.YES_NO_DIALOG, ()=>this.slotDialogController.Open(SlotDialog.DIALOG_TYPE.SAVE));
        }

        public void OpenLoadDialog()
        {
            // The load dialog type follows the hosting context, and OnSubmit later receives it
            // back as an int.
            SingletonMonoBehaviour<Core>.I.ChangeFooter(AppDefine.FOOTER_TYPE.YES_NO_DIALOG, ()=>this.slotDialogController.Open(
                this.isCallFromSavedataScene ? SlotDialog.DIALOG_TYPE.LOAD_FOR_OUTGAME : SlotDialog.DIALOG_TYPE.LOAD_FOR_INGAME
            ));
        }

        public void OpenOverwriteDialog()
        {
            SingletonMonoBehaviour<Core>.I.ChangeFooter(AppDefine.FOOTER_TYPE.YES_NO_DIALOG, ()=>this.slotDialogController.Open(SlotDialog.DIALOG_TYPE.OVERWRITE));
        }

        public void OpenDeleteDialog()
        {
            SingletonMonoBehaviour<Core>.I.ChangeFooter(AppDefine.FOOTER_TYPE.YES_NO_DIALOG, ()=>this.slotDialogController.Open(SlotDialog.DIALOG_TYPE.DELETE));
        }

        public void SaveSlotEnable()
        {
            this.saveSlotController.SetEnable(true);
        }

        //--------------------------------
        // UI Dialog Event
        //--------------------------------
        public void OnSubmit(int dialog_type)
        {
            // The int comes from SlotDialog.OnConfilm. Both load types run the same LoadData, and
            // a value outside the enum does nothing.
            switch((SlotDialog.DIALOG_TYPE)dialog_type)
            {
                case SlotDialog.DIALOG_TYPE.SAVE: SaveData(); break;
                case SlotDialog.DIALOG_TYPE.OVERWRITE: OverwriteData(); break;
                case SlotDialog.DIALOG_TYPE.LOAD_FOR_INGAME: LoadData(); break;
                case SlotDialog.DIALOG_TYPE.LOAD_FOR_OUTGAME: LoadData(); break;
                case SlotDialog.DIALOG_TYPE.DELETE: DeleteData(); break;
            }
        }

        public void OnCancel()
        {
            // Cancelling a dialog restores the slot-select footer and re-enables the menu that
            // opened it; selectedSlotIdx stays as it was.
            SingletonMonoBehaviour<Core>.I.ChangeFooter(AppDefine.FOOTER_TYPE.SAVESLOT_SELECT, ()=>currentMenu.SetEnable(true));
        }
    }
}
