/*
 * Gallery panel requests: open a gallery entry by id, or close the panel.
 */
namespace Alriria
{
    /// <summary>
    /// ギャラリーパネルからシーン管理への窓口
    /// </summary>
    public interface IGalleryPanel
    {
        void OpenGallery(int id);
        void CloseGalleryPanel();
    }
}
