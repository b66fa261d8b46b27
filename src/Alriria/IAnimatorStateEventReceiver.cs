/*
 * Callbacks for animator state events, each given the layer index and state id; updates also pass
 * a frame count.
 */
namespace Alriria
{
    /// <summary>
    /// アニメーターのステートイベントの受け手（StateController から通知）
    /// </summary>
    public interface IAnimatorStateEventReceiver
    {
        void OnAnimatorStateEnter(int layer_idx, int state_id);
        void OnAnimatorStateUpdate(int layer_idx, int state_id, int frame_count);
        void OnAnimatorStateFinish(int layer_idx, int state_id);
        void OnAnimatorStateExit(int layer_idx, int state_id);
    }
}
