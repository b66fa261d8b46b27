/*
 * Keeps a list of every IGimmickSelectableData component whose collider is overlapping this
 * object's 2D trigger, and on a submit picks the one nearest to this object as the snap target.
 * The list is filled by OnTriggerEnter2D and trimmed by OnTriggerExit2D. targetData is set only
 * inside GetAdsorptionPosOnSubmit, so CheckCorrectAnswer returns false and
 * GetAdsorptionPosOnCancel returns Vector2.zero until a submit has found at least one overlap.
 * After that, both use the last pick.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alriria.Gimmick011
{
    public class AdsorptionJudgmentController : MonoBehaviour
    {
        /// <summary>
        /// 正解のデータのID
        /// </summary>
        [SerializeField]
        int id;

        /// <summary>
        /// 取得したデータ
        /// </summary>
        IGimmickSelectableData targetData;

        /// <summary>
        /// Overlapping data in entry order. A component that enters twice without exiting is added
        /// twice.
        /// </summary>
        List<IGimmickSelectableData> dataList;

        void Awake()
        {
            // Must exist before the first trigger callback adds to it.
            dataList = new List<IGimmickSelectableData>();
        }

        /// <summary>
        /// 正解の判定
        /// </summary>
        /// <returns></returns>
        public bool CheckCorrectAnswer()
        {
            if(targetData == null)
            {
                return false;
            }
            // Compares against the target chosen by the last submit, not against whatever overlaps
            // now.
            return targetData.GetId() == id;
        }

        /// <summary>
        /// 入力がキャンセルされた際の吸着座標の取得
        /// </summary>
        /// <returns></returns>
        public Vector2 GetAdsorptionPosOnCancel()
        {
            if (targetData == null)
            {
                return Vector2.zero;
            }
            return targetData.GetPosition();
        }

        /// <summary>
        /// 決定入力の際の吸着座標の取得
        /// </summary>
        /// <returns></returns>
        public Vector2 GetAdsorptionPosOnSubmit()
        {
            Vector2 targetPos = Vector2.zero;
            if (dataList.Count > 0)
            {
                // The first entry is the starting guess, and the loop replaces it only on a
                // strictly smaller distance, so ties keep the earlier entry. Example: here (0,0),
                // entries at (3,0), (0,2), (2,0): the distance starts at 3, drops to 2 at (0,2),
                // and (2,0) is not smaller, so (0,2) wins.
                targetData = dataList[0];
                targetPos = targetData.GetPosition();

                var nowPosition = (Vector2)transform.position;
                // 誤差
                float dist = Mathf.Abs((nowPosition - targetData.GetPosition()).magnitude);
                foreach(var data in dataList)
                {
                    var temp = Mathf.Abs((nowPosition - data.GetPosition()).magnitude);
                    if(temp < dist)
                    {
                        targetPos = data.GetPosition();
                        dist = temp;
                        targetData = data;
                    }
                }

            }
            // With no overlaps, targetData is left as it was and zero is returned.
            return targetPos;
        }

        public void OnTriggerEnter2D(Collider2D collision)
        {
            var data = collision.GetComponent<IGimmickSelectableData>();
            if(data != null)
            {
                dataList.Add(data);
            }
        }

        public void OnTriggerExit2D(Collider2D collision)
        {
            var data = collision.GetComponent<IGimmickSelectableData>();
            if(dataList.Contains(data))
            {
                dataList.Remove(data);
            }
        }
    }
}
