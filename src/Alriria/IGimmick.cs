/*
 * Cursor notices to a gimmick: screen edge reached in a direction, and L or R pressed.
 */
using UnityEngine;

namespace Alriria
{
    /// <summary>
    /// カーソルからギミックへの通知
    /// </summary>
    public interface IGimmick
    {
        void NotifyReachScreenEdge(Vector2 dir);
        void NotifyPushL();
        void NotifyPushR();
    }
}
