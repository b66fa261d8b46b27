/*
 * Title dialog notices: continue, quit, or go back to menu selection.
 */
namespace Alriria
{
    /// <summary>
    /// タイトルのダイアログからの通知を受けるもの
    /// </summary>
    public interface ITitleDialog
    {
        void StartFromContinue();
        void Quit();
        void BackToMenuSelect();
    }
}
