/*
 * Extra menu requests: open or enable the gallery and ending panels, or return to title.
 */
namespace Alriria
{
    /// <summary>
    /// エクストラメニューからシーン管理への窓口
    /// </summary>
    public interface IExtraMenu
    {
        void OpenGalleryPanel();
        void OpenEndingPanel();
        void EnableGalleryPanel();
        void EnableEndingPanel();
        void ReturnToTitle();
    }
}
