/*
 * Contract for something that can be paused, resumed or cancelled.
 */
namespace Alriria
{
    /// <summary>
    /// キャンセル操作を受けるもの
    /// </summary>
    public interface ICancelable
    {
        void Pause();
        void Resume();
        void DoCancel();
    }
}
