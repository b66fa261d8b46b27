/*
 * Save slot notices: open the menu for an index, or cancel.
 */
namespace Alriria
{
    /// <summary>
    /// セーブスロットからの通知を受けるもの
    /// </summary>
    public interface ISaveSlot
    {
        void OpenMenu(int idx);
        void Cancel();
    }
}
