/*
 * Controls a marker sprite. Awake records its starting colour and scale, and Initialize restores
 * them and hides the sprite. SetDetected switches between a fixed detection colour and the
 * starting colour. OnNotifyInteractableTarget shows the marker only while there is a target, and
 * resizes it by distance.
 */
using UnityEngine;

namespace Alriria
{
    public class QuestionMarkController : MonoBehaviour
    {
        private readonly Color DETECTED_COLOR = new(0f, 0.5f, 1f, 1f);

        private const float SCALE_UP_THRESHOLD = 4f;

        private SpriteRenderer spriteRenderer;
        private Color initialColor;
        private Vector2 initialScale;

        private void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            initialColor = spriteRenderer.color;
            initialScale = transform.localScale;
        }

        public void Initialize()
        {
            spriteRenderer.color = initialColor;
            transform.localScale = initialScale;
            SetVisible(false);
        }

        public void SetDetected(bool is_detected) 
        {
            if (is_detected)
            {
                spriteRenderer.color = DETECTED_COLOR;
            }
            else
            {
                spriteRenderer.color = initialColor;
            }
        }

        public void FlipX(bool is_flip)
        {
            spriteRenderer.flipX = is_flip;
        }

        private void SetVisible(bool is_enable) 
        {
            if (spriteRenderer.enabled != is_enable)
            {
                spriteRenderer.enabled = is_enable;
            }
        }

        public void OnNotifyInteractableTarget(bool have_target, float distance, float distance_max)
        {
            SetVisible(have_target);

            // Below a distance of 4, X and Y scale are set to 1. At 4 or more, the recorded scale
            // returns. For example, distance 2.5 gives scale 1 and distance 6 gives the original
            // scale.
            if (distance < SCALE_UP_THRESHOLD)
            {
                transform.SetLocalScaleX(1f);
                transform.SetLocalScaleY(1f);
            }
            else
            {
                transform.localScale = initialScale;
            }
        }
    }
}
