/*
 * Data for a spot a gimmick part snaps to: its position and its id.
 */
using UnityEngine;

namespace Alriria
{
    /// <summary>
    /// ギミック部品の吸着先のデータ
    /// </summary>
    public interface IGimmickSelectableData
    {
        Vector2 GetPosition();
        int GetId();
    }
}
