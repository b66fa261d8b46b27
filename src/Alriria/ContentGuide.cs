/*
 * Guide page that flips through images with left and right instead of editing settings. The cursor
 * index selects an image. Each arrow shows only when another image exists in its direction. A
 * half-gray overlay covers the page while it has no input.
 */
using Cymemex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Alriria
{
    public class ContentGuide : BaseConfigContent
    {
        [SerializeField]
        private Image halfGray;
        [SerializeField]
        private Image leftArrow;
        [SerializeField]
        private Image rightArrow;

        private GuideElement[] guideImages;

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            cursorCtrl.Initialize(0, true, false);

            guideImages = GetComponentsInChildren<GuideElement>();

            UpdateArrows();

            Close();
        }

        private void UpdateArrows()
        {
            leftArrow.enabled = cursorCtrl.Idx > 0;
            // With three images, index 0 shows only the right arrow, index 1 shows both, and index
            // 2 shows only the left.
            rightArrow.enabled = cursorCtrl.Idx < guideImages.Length - 1;
        }

        public override void StartOperation()
        {
            halfGray.enabled = false;
        }
        /// <summary>
        /// Replaces the base version rather than calling it. Leaving the page restores the overlay
        /// and rewinds to the first image.
        /// </summary>
        public override void FinishOperation()
        {
            halfGray.enabled = true;
            cursorCtrl.ResetCursor();
            UpdateArrows();
        }

        public override void Reflection()
        {
        }

        public override void OnUpEvent()
        {
            // 何もしない
        }
        public override void OnDownEvent()
        {
            // 何もしない
        }
        public override void OnLeftEvent()
        {
            cursorCtrl.ChangeLeft();
            UpdateArrows();
        }
        public override void OnRightEvent()
        {
            cursorCtrl.ChangeRight();
            UpdateArrows();
        }

        public override void StopTyping()
        {
            // 何もしない
        }
    }
}
