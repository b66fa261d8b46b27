/*
 * Fades a telephone overlay in or out over half a second through its canvas group's alpha. It
 * starts fully transparent after Awake and Initialize.
 */
using Cymemex.Utils;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

namespace Alriria
{
    public class TelephoneUIController : MonoBehaviour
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

            if (canvasGroup.alpha == end_alpha_value)
            {
                return;
            }

            // Reached only when alpha differs from the target. Alpha snaps to the start value
            // first, so hiding at alpha 0.6 jumps to 1 and then fades to 0.
            canvasGroup.alpha = start_alpha_value;
            DOVirtual.Float(start_alpha_value, end_alpha_value, FADE_DURATION, value =>
            {
                canvasGroup.alpha = value;
            });
        }
    }
}
