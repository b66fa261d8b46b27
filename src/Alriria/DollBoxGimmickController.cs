/*
 * Connects a piece-assembly puzzle to the scene gimmick base. Initialize sets up the base first
 * and then the piece controller, which receives this controller. Through the IGimmickController
 * methods the cursor is switched on or off, cursor positions are ignored, and Clear ends the
 * puzzle.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Alriria.UI.Controller;
using Alriria.Manager;

namespace Alriria
{
    /// <summary>
    /// "bg_010-dollbox-open"
    /// のギミックを制御
    /// </summary> 
    public class DollBoxGimmickController : BaseGimmickController, IGimmickController
    {
        [SerializeField]
        private Gimmick010.KumikiPieceController pieceController;


        public override void Initialize(int gimmick_param)
        {
            base.Initialize(gimmick_param);

            // ギミック側初期化処理
            pieceController.Initialize(this);
        }

        #region インターフェース
        public void EnableCursor()
        {
            SetCursorEnable(true);
        }
        public void DisableCursor()
        {
            SetCursorEnable(false);
        }
        public void MoveCursor(Vector2 pos)
        {
            //　何もしない
        }
        /// <summary>
        /// The clear scenario plays only when a label is set. If it is null or empty, clearing just
        /// writes the log line.
        /// </summary>
        public void Clear()
        {
            Debug.Log("bg_010のギミックをクリア");

            // クリアシナリオ再生
            if (!string.IsNullOrEmpty(clearScenario))
            {
                PlayScenario(clearScenario, false);
            }
        }
        #endregion
    }
}
