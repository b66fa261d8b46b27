/*
 * Scrolls the save slot list by one item per cursor move, easing the content toward a target
 * position each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem.UI;

namespace Alriria
{
    public class SaveSlotScrollController : MonoBehaviour
    {
        private float SCROLL_SPEED = 0.3f;

        private ScrollRect scroll;
        private Vector2 target;
        private float amountOfMovement = 0.0f;

        private Vector2 firstPos;

        public void Initialize()
        {
            scroll = GetComponent<ScrollRect>();
            target = scroll.content.localPosition;
            firstPos = scroll.content.localPosition;
            amountOfMovement = 0.0f;
        }

        public void ResetPos()
        {
            target = firstPos;
            scroll.content.localPosition = firstPos;
        }

        void Update()
        {
            if (scroll != null)
            {
                // Each frame covers 30% of the remaining distance to the target, so the content
                // eases in rather than jumping.
                scroll.content.localPosition = Vector2.Lerp(scroll.content.localPosition, target, SCROLL_SPEED);
            }
        }

        public void ScrollUp()
        {
            // The step size is measured on first use and reused until Initialize resets it.
            if (amountOfMovement == 0)
            {
                UpdateAmountOfMovement();
            }

            target = new Vector2(target.x, target.y - amountOfMovement);
        }

        public void ScrollDown()
        {
            if (amountOfMovement == 0)
            {
                UpdateAmountOfMovement();
            }
            target = new Vector2(target.x, target.y + amountOfMovement);
        }


        private void UpdateAmountOfMovement()
        {
                var contentCount = scroll.content.transform.childCount;
                // One step is the content height split evenly among its children: 1000 units over
                // 10 slots gives 100 per move.
                amountOfMovement = scroll.content.rect.height / contentCount;
        }
    }
}
