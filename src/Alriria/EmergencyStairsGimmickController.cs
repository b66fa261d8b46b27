/*
 * Connects a grab-and-rotate piece puzzle to the gimmick base. The L and R buttons rotate pieces,
 * cancel first releases a held piece, and clearing plays the configured clear scenario. The piece
 * controller is set up after the base and receives this controller.
 */
namespace Alriria
{
    /// <summary>
    /// "bg_011-emergencyStairs-start"
    /// "bg_011-emergencyStairs-800年前"
    /// "bg_011-emergencyStairs-現代"
    /// のギミックを制御
    /// </summary>
    public class EmergencyStairsGimmickController : BaseGimmickController, IGimmickController
    {
        [UnityEngine.SerializeField]
        private Alriria.Gimmick011.KumikiPieceController pieceController;


        public override void Initialize(int gimmick_param)
        {
            base.Initialize(gimmick_param);

            // ギミック側初期化処理
            pieceController.Initialize(this);
        }


        #region インターフェースメソッド
        /// <summary>
        /// Returns true when the cancel is used up by putting a held piece back. Otherwise it
        /// returns false without calling the base DoCancel.
        /// </summary>
        public override bool DoCancel()
        {
            // つかんでいるパーツがあればスロットに戻す
            if(pieceController.IsGrab)
            {
                pieceController.OnCancel();
                return true;
            }

            // つかんでいなかったら継続
            return false;
        }

        public override void NotifyPushL()
        {
            pieceController.LeftRotation();
        }
        public override void NotifyPushR()
        {
            pieceController.RightRotation();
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
        public void MoveCursor(UnityEngine.Vector2 pos)
        {
            //　何もしない
        }
        /// <summary>
        /// If the clear scenario label is null or empty, clearing only writes the log line.
        /// </summary>
        public void Clear()
        {
            UnityEngine.Debug.Log("bg_011のギミックをクリア");

            // クリアシナリオ再生
            if (!string.IsNullOrEmpty(clearScenario))
            {
                PlayScenario(clearScenario, false);
            }
        }
        #endregion
        #endregion
    }
}
