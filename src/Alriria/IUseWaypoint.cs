/*
 * Contract for following waypoints: begin with points, direction and sorting order, then report
 * the move vector.
 */
using UnityEngine;

namespace Alriria
{
    /// <summary>
    /// ウェイポイント（階段など）を使って移動するもの
    /// </summary>
    public interface IUseWaypoint
    {
        void BeginUseWaypoint(Vector2[] waypoint_list, bool is_left_dir, int sorting_order);
        Vector2 GetMoveVector();
    }
}
