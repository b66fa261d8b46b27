/*
 * Moves a ScrollRect's content horizontally toward a target position, easing there each frame. The
 * Scroll methods only set the target, and Initialize must run before them because they read the
 * ScrollRect it fetches.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Alriria
{
    /// <summary>
    /// ギャラリー上のスクロールバーを制御するスクリプト
    /// </summary>
    public class GalleryScrollController : MonoBehaviour
    {
        private ScrollRect scroll;
        // バーがスクロールする速度
        private float SCROLL_SPEED = 0.1f;
        private Vector2 target = Vector2.zero;

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Initialize()
        {
            scroll = GetComponent<ScrollRect>();
        }

        // スクロールバーが滑らかに移動するよう変更
        private void Update()
        {
            if (scroll != null)
            {
                // Moves 10% of the remaining distance per frame, so going from x 0 toward -1000
                // the content is at -100 after one frame and -190 after two; the speed depends on
                // frame rate.
                scroll.content.localPosition = Vector2.Lerp(scroll.content.localPosition, target, SCROLL_SPEED);
            }
        }

        /// <summary>
        /// バーを右へスクロールさせる
        /// </summary>
        public void ScrollRight()
        {
            // 次の移動目標を設定する
            var vec = scroll.content.localPosition;
            // The right end is the negative content width, keeping the current y.
            target = new Vector2(-scroll.content.sizeDelta.x, vec.y);
        }

        /// <summary>
        /// バーを左へスクロールさせる
        /// </summary>
        public void ScrollLeft()
        {
            // 次の移動目標を設定する
            var vec = scroll.content.localPosition;
            target = new Vector2(0f, vec.y);
        }

        /// <summary>
        /// スクロール位置をリセットする
        /// </summary>
        public void ResetPos()
        {
            target = new Vector2(0f, 0f);
            // Sets the position as well as the target, so the reset is instant and Update does not
            // pull the content back.
            scroll.content.localPosition = target;
        }
    }
}
