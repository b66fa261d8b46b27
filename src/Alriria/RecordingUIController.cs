/*
 * Fades a recording overlay in or out over half a second by tweening its canvas group's alpha. It
 * starts fully transparent after Awake and Initialize.
 */
using DG.Tweening;

using UnityEngine;

namespace Alriria
{
    public class RecordingUIController : MonoBehaviour
    {
        private const float FADE_DURATION = 0.5F;

        private CanvasGroup canvasGroup = default;

        private void Awake()
        {
            canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = 0.0F;
        }

        public void Initialize()
        {
            canvasGroup.alpha = 0.0F;
        }

        public void SetEnable(bool is_on)
        {
            float start_alpha_value = is_on ? 0.0F : 1.0F;
            float end_alpha_value = is_on ? 1.0F : 0.0F;

            // A call that finds alpha already at the target does nothing. Otherwise alpha snaps to
            // the opposite end first, so SetEnable(true) at 0.4 restarts from 0.
            if (canvasGroup.alpha == end_alpha_value)
            {
                return;
            }

            canvasGroup.alpha = start_alpha_value;
            DOVirtual.Float(start_alpha_value, end_alpha_value, FADE_DURATION, value =>
            {
                canvasGroup.alpha = value;
            });
        }
    }
}
