/*
 * Calls a gimmick part makes on its parent: cursor on, off or moved, and clearing.
 */
using UnityEngine;

namespace Alriria
{
    /// <summary>
    /// ギミックの部品から親ギミックへの通知
    /// </summary>
    public interface IGimmickController
    {
        void EnableCursor();
        void DisableCursor();
        void MoveCursor(Vector2 pos);
        void Clear();
    }
}
