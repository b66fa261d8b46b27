/*
 * Slot dialog notices: submit with a dialog type, or cancel.
 */
namespace Alriria
{
    /// <summary>
    /// スロットのダイアログからの通知を受けるもの
    /// </summary>
    public interface ISlotDialog
    {
        void OnSubmit(int dialog_type);
        void OnCancel();
    }
}
