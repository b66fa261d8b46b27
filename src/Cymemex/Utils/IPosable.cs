/*
 * Declares a pause and resume pair for anything that can be paused.
 */
namespace Cymemex.Utils
{
    /// <summary>
    /// 一時停止できるもの
    /// </summary>
    public interface IPosable
    {
        void Pause();
        void Resume();
    }
}
