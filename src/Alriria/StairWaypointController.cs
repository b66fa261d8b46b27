/*
 * Trigger zone that starts a stair walk for a character standing in it. On each physics step, it
 * checks the colliders holding an IUseWaypoint. It requires the character to be on the entry side
 * for this waypoint's direction, horizontal input to point the same way, and vertical input to
 * pass the threshold in the chosen direction. It then passes on the child waypoint positions, the
 * direction and a sorting order.
 */
using System.Linq;
using UnityEngine;

namespace Alriria
{
    public class StairWaypointController : MonoBehaviour
    {
        private enum WAYPOINT_DIR 
        {
            [InspectorName("左方向")]
            LEFT,
            [InspectorName("右方向")]
            RIGHT,
        }

        private enum ACTIVATE_INPUT_DIR 
        { 
            [InspectorName("上方向")]
            UP,
            [InspectorName("下方向")]
            DOWN,
        }

        [SerializeField]
        [CustomLabel("キャラクターの表示順序")]
        private int sortingOrder;
        [SerializeField]
        [CustomLabel("ウェイポイントの方向")]
        private WAYPOINT_DIR waypointDir = WAYPOINT_DIR.LEFT;
        [SerializeField]
        [CustomLabel("有効判定する入力方向")]
        private ACTIVATE_INPUT_DIR activateInputDir = ACTIVATE_INPUT_DIR.UP;
        [SerializeField]
        [CustomLabel("有効判定しきい値")]
        private float inputThreshold;

        private System.Collections.Generic.List<Transform> wayPointList;

        private void Awake()
        {
            // Child transforms in hierarchy order become the path. This object's own transform,
            // which GetComponentsInChildren includes, is removed, and inactive children are not
            // returned.
            wayPointList = GetComponentsInChildren<Transform>().ToList();
            wayPointList.Remove(transform);
        }

        private void OnTriggerStay2D(Collider2D collision)
        {
            var useWaypointTarget = collision.GetComponentInChildren<IUseWaypoint>();
            if (useWaypointTarget == null) 
            {
                return;
            }

            var hitDir = collision.transform.position.x < transform.position.x; // 真・左から右へ

            // 左入口・左行き、右入口・右行きではここから先の処理は実行されない。
            // ここから先は 右入口・左行き, 左入口・右行き 
            if (hitDir != waypointDir.Equals(WAYPOINT_DIR.RIGHT)) 
            {
                return;
            }

            // From here input decides. With RIGHT, UP and a threshold of 0.5, input (0.8, 0.6)
            // passes both checks below, while (0.8, 0.3) fails the vertical one. For DOWN the
            // vertical test is y at or below the threshold.
            var inputVector = useWaypointTarget.GetMoveVector();

            // 右行きの時に左入力・左行きの時に右入力した場合はreturn
            // ここから先は 左入口、右入口
            if ((inputVector.x <= 0 && waypointDir.Equals(WAYPOINT_DIR.RIGHT)) || 
                (inputVector.x >= 0 && waypointDir.Equals(WAYPOINT_DIR.LEFT)))
            {
                return;
            }

            // ここから先はウェイポイント使用のリクエストを行う

            // 上下への入力を指定しきい値で判断
            if ((inputVector.y >= inputThreshold && activateInputDir.Equals(ACTIVATE_INPUT_DIR.UP)) || 
                (inputVector.y <= inputThreshold && activateInputDir.Equals(ACTIVATE_INPUT_DIR.DOWN)))
            {
                Debug.Log($"ウェイポイント使用要求 ({gameObject.name}): {inputVector} : {waypointDir} : {activateInputDir}");
                // Positions are in world space, and the flag is true for a path that goes left.
                useWaypointTarget.BeginUseWaypoint(wayPointList.Select(x => (Vector2)x.position).ToArray(), waypointDir.Equals(WAYPOINT_DIR.LEFT), sortingOrder);
            }
        }
    }
}
