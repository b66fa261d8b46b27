/*
 * Completion notices for gallery playback and for the two ending stages.
 */
namespace Alriria
{
    /// <summary>
    /// ギャラリー・エンディング再生の終了通知先
    /// </summary>
    public interface IGalleryPlay
    {
        void OnFinishGallery();
        void OnReadyFinishEnding();
        void OnFinishEnding();
    }
}
