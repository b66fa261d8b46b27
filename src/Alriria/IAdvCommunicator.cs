/*
 * Contract for the scenario side: cursor enabling and forced moves, playing a named scenario with
 * a finish callback, and completion queries.
 */
using UnityEngine;

namespace Alriria
{
    /// <summary>
    /// ADV（シナリオ・ギミック）側への窓口
    /// </summary>
    public interface IAdvCommunicator
    {
        void SetCursorEnable(bool is_on);
        void ForceCursorMove(Vector2 target_pos);
        void PlayScenario(string scenario_name, bool is_from_gimmick, System.Action finish_callback);
        bool IsComplete();
        bool IsGotoStaffRoll();
    }
}
