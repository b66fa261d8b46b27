/*
 * Exposes a scene object's world position, as a 2D vector, and its inspector-set answer id as
 * selectable data for the snap judgment.
 */
using UnityEngine;

namespace Alriria.Gimmick011
{
    public class AdsorptionTargetController : MonoBehaviour, IGimmickSelectableData
    {
        /// <summary>
        /// 正解判定id
        /// </summary>
        [SerializeField]
        int id;

        public Vector2 GetPosition()
        {
            return this.transform.position;
        }

        public int GetId()
        {
            return id;
        }
    }
}
