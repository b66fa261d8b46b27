/*
 * Slot menu requests: open the save, load, overwrite or delete dialogs, and enable the save slots.
 */
namespace Alriria
{
    /// <summary>
    /// スロットメニューからの通知を受けるもの
    /// </summary>
    public interface ISlotMenu
    {
        void OpenSaveDialog();
        void OpenLoadDialog();
        void OpenOverwriteDialog();
        void OpenDeleteDialog();
        void SaveSlotEnable();
    }
}
