/*
 * Save data panel notices: close the panel, or load the slot at an index.
 */
namespace Alriria
{
    /// <summary>
    /// セーブデータパネルからの通知を受けるもの
    /// </summary>
    public interface ISaveDataPanel
    {
        void CloseSaveDataPanel();
        void LoadSelected(int slot_idx);
    }
}
