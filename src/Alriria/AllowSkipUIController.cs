/*
 * Shows or hides the skip indicator by setting its CanvasGroup alpha to 1 or 0. Interactivity and
 * raycast blocking are never changed. It starts hidden from Awake.
 */
using UnityEngine;
using DG.Tweening;
namespace Alriria
{
    /// <summary>
    /// ADV中のスキップUI全般の制御クラス
    /// </summary>
    public class AllowSkipUIController : MonoBehaviour
    {
        /// <summary>
        /// キャンバスグループ参照
        /// </summary>
        private CanvasGroup canvasGroup;

        /// <summary>
        /// 初期化
        /// </summary>
        private void Awake()
        {
            // Setting alpha here hides the indicator from its first frame, before Initialize is
            // called.
            canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = 0f;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            canvasGroup.alpha = 0f;
        }

        /// <summary>
        /// 有効かどうかを設定
        /// </summary>
        public void SetEnable(bool is_on)
        {
            canvasGroup.alpha = is_on ?  1f : 0f;
        }
    }
}
