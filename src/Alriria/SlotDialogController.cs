/*
 * Collects the SlotDialog children and gives each the manager interface. Open plays a sound effect
 * and opens the first dialog whose Type matches.
 */
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;
using Cymemex.UI;
using System;
using System.Linq;
using static AppDefine;

namespace Alriria
{
    public class SlotDialogController : MonoBehaviour
    {
        private SlotDialog[] dialogs;

        public void Initialize(ISlotDialog imanager_interface)
        {
            // Called without an argument, GetComponentsInChildren skips inactive dialogs.
            dialogs = GetComponentsInChildren<SlotDialog>();

            foreach(var dialog in dialogs)
            {
                dialog.Initialize(imanager_interface);
            }
        }

        public void Open(SlotDialog.DIALOG_TYPE type)
        {
            Core.I.Sound.PlaySe("SE_006");

            dialogs.FirstOrDefault(x => x.Type == type).Open();
        }
    }
}
