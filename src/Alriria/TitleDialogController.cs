/*
 * Collects the TitleDialog children and passes each one the title manager on Initialize. Open
 * shows the first child of the requested type. Initialize must run before Open, and each requested
 * type must exist among the children.
 */
using System.Linq;
using UnityEngine;
using Cymemex;

namespace Alriria
{
    /// <summary>
    /// タイトル時のダイアログの制御クラス
    /// </summary>
    public class TitleDialogController : MonoBehaviour
    {
        TitleDialog[] dialogs;

        public void Initialize(ITitleDialog imanager_interface)
        {
            dialogs = GetComponentsInChildren<TitleDialog>();
            foreach(var dialog in dialogs)
            {
                dialog.Initialize(imanager_interface);
            }
        }

        public void Open(TitleDialog.DIALOG_TYPE type)
        {
            var dialog = dialogs.FirstOrDefault(x => x.Type == type);
            dialog.Open();
        }
    }
}
