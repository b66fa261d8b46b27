/*
 * Tracks the world time limit in seconds: start, read, update and pause the count.
 */
namespace Alriria
{
    /// <summary>
    /// ワールド制限時間（秒）の計測
    /// </summary>
    public interface IWorldTimeLimit
    {
        void StartWorldTimeLimitCount();
        float GetWorldTimeLimit();
        void UpdateWorldTimeLimit();
        void PauseWorldTimeLimit(bool is_on);
    }
}
