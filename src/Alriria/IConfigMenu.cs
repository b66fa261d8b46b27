/*
 * Callbacks a config menu raises: opening one of four contents, enabling content, or returning to
 * title.
 */
namespace Alriria
{
    /// <summary>
    /// コンフィグメニューからの通知を受けるもの
    /// </summary>
    public interface IConfigMenu
    {
        void OpenSystemContent();
        void OpenSoundContent();
        void OpenTextContent();
        void OpenGuideContent();
        void EnableContent();
        void ReturnToTitle();
    }
}
