/*
 * Scene that hosts the save-slot panel outside gameplay. OnStart initializes the panel in
 * save-data-scene mode and opens it, then runs the core transition out and shows the slot-select
 * footer. The panel reports back through ISaveDataPanel. Closing returns to Title, and choosing a
 * slot loads it and enters InGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Cymemex.Framework;

namespace Alriria
{
    public class SaveDataManager : SceneBase, ISaveDataPanel
    {
        [SerializeField]
        SaveDataPanelController saveDataPanelController;

        protected override IEnumerator OnClose()
        {
            SingletonMonoBehaviour<Core>.I.HideFooter();

            yield return SingletonMonoBehaviour<Core>.I.TransitionIn();
        }
        protected override IEnumerator OnOpen()
        {
            yield break;
        }
        protected override IEnumerator OnStart()
        {
            saveDataPanelController.Initialize(this, true);
            saveDataPanelController.Open();

            yield return SingletonMonoBehaviour<Core>.I.TransitionOut();

            SingletonMonoBehaviour<Core>.I.ShowFooter(AppDefine.FOOTER_TYPE.SAVESLOT_SELECT, null);
        }

        public void CloseSaveDataPanel()
        {
            // The switch to Title runs only from the panel's close callback, after its hide
            // animation has finished.
            saveDataPanelController.Close(()=>ChangeScene("Title"));
        }
        public void LoadSelected(int slot_idx)
        {
            SingletonMonoBehaviour<Core>.I.Sound.StopBgm(1);
            SingletonMonoBehaviour<Core>.I.App.LoadGameData(slot_idx);
            // Records the chosen slot as the last loaded one before the core save call, so that
            // save includes the new index.
            SingletonMonoBehaviour<Core>.I.App.SetLastLoadedSaveDataSlotIdx(slot_idx);
            SingletonMonoBehaviour<Core>.I.SaveData();

            ChangeScene("InGame");
        }
    }
}
