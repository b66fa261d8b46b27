/*
 * Shows a one-shot notification as a coroutine. Show sets localized text, waits one frame, plays a
 * sound effect, fades the CanvasGroup in over half a second, holds it for a second and fades it
 * out. The caller gets control back once alpha is zero again. Awake starts the group at zero
 * alpha, so nothing is visible before Show runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

using Cymemex.Framework;
using Cymemex.Framework.Localize;

namespace Alriria
{
    public class OpenExtraContentsNotificator : MonoBehaviour
    {
        const float FADE_DURATION = 0.5f;
        const float WAIT_DURATION = 1f;
        STMLocalizeText text;
        CanvasGroup canvasGroup;

        void Awake()
        {
            this.text = GetComponentInChildren<STMLocalizeText>();
            this.canvasGroup = GetComponent<CanvasGroup>();

            this.canvasGroup.alpha = 0;
        }

        public IEnumerator Show(string localize_label)
        {
            this.text.UpdateLocalizeText(localize_label);

            yield return null;

            SingletonMonoBehaviour<Core>.I.Sound.PlaySe("SE_008");

            this.canvasGroup.alpha = 0;

            DOTween.To(() => this.canvasGroup.alpha, (val) => this.canvasGroup.alpha = val, 1, FADE_DURATION);

            // Waits on the alpha value itself, not a tween callback, so the one-second hold starts
            // only after the fade-in has reached full opacity.
            yield return new WaitUntil(() => this.canvasGroup.alpha == 1);

            yield return new WaitForSeconds(WAIT_DURATION);

            DOTween.To(() => this.canvasGroup.alpha, (val) => this.canvasGroup.alpha = val, 0, FADE_DURATION);

            yield return new WaitUntil(() => this.canvasGroup.alpha == 0);
        }
    }
}
