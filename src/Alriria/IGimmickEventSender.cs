/*
 * Where a gimmick sends events: a scenario label run with a finish callback, plus cursor enabling
 * and forced moves.
 */
using UnityEngine;

namespace Alriria
{
    /// <summary>
    /// ギミックからのイベント送信先
    /// </summary>
    public interface IGimmickEventSender
    {
        void SendGimmickEvent(string scenario_label, System.Action finished_callback);
        void SetCursorEnable(bool is_on);
        void ForceCursorMove(Vector2 target_pos);
    }
}
