/*
 * Title menu requests: new game, the continue dialog, the save data, config and extra scenes, and
 * the quit dialog.
 */
namespace Alriria
{
    /// <summary>
    /// タイトルメニューからの通知を受けるもの
    /// </summary>
    public interface ITitleMenu
    {
        void StartNewGame();
        void OpenContinueDialog();
        void GoToSaveDataScene();
        void GoToConfigScene();
        void GoToExtraScene();
        void OpenQuidDialog();
    }
}
