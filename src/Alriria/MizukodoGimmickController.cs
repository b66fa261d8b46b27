/*
 * Connects a toggle puzzle to the gimmick base. Initialize sets up the base before the toggle
 * controller, which receives this controller. Through the IGimmickController methods the cursor
 * can be switched on or off, cursor positions are ignored, and Clear plays the clear scenario.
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
    /// "bg_013-mizuKodo-dog"
    /// "bg_013-mizuKodo-arrive"
    /// "bg_013-mizuKodo-start"
    /// のギミックを制御
    /// </summary>
    public class MizukodoGimmickController : BaseGimmickController, IGimmickController
    {
        [SerializeField]
        private Alriria.Gimmick013.ToggleGimmickController toggleController;


        public override void Initialize(int gimmick_param)
        {
            base.Initialize(gimmick_param);

            // ギミック側初期化処理
            toggleController.Initialize(this);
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
        /// When no clear scenario label is set, clearing only writes the log line.
        /// </summary>
        public void Clear()
        {
            Debug.Log("bg_013のギミックをクリア");

            // クリアシナリオ再生
            if (!string.IsNullOrEmpty(clearScenario))
            {
                PlayScenario(clearScenario, false);
            }
        }
        #endregion
    }
}
