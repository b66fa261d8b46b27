/*
 * Fades the guide's canvas group between transparent and opaque over 0.2 s of unscaled time, so it
 * still animates when time scale is 0. Only one fade runs at a time: starting another stops the
 * current one, whose callback is then never called. Show always fades in and calls back after;
 * Change calls back at once without fading when the type is already current; Hide clears the type
 * and fades out.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Cymemex.Framework
{
    /// <summary>
    /// 画面下部の操作ガイド
    /// Show and Change fade the guide of the given type in and then call back; Hide fades it out.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class Footer : MonoBehaviour
    {
        private const float FADE_TIME = 0.2f;

        private CanvasGroup canvasGroup;
        private Coroutine coFade;

        public AppDefine.FOOTER_TYPE CurrentType { get; private set; } = AppDefine.FOOTER_TYPE.NONE;

        private void Awake()
        {
            // The guide starts hidden; the CanvasGroup is added if it is missing.
            canvasGroup = GetComponent<CanvasGroup>() ?? gameObject.AddComponent<CanvasGroup>();
            canvasGroup.alpha = 0f;
        }

        public void Show(AppDefine.FOOTER_TYPE type, Action complete_callback = null)
        {
            CurrentType = type;
            StartFade(1f, complete_callback);
        }

        public void Change(AppDefine.FOOTER_TYPE type, Action complete_callback = null)
        {
            if (CurrentType == type) {
                complete_callback?.Invoke();
                return;
            }
            Show(type, complete_callback);
        }

        public void Hide()
        {
            CurrentType = AppDefine.FOOTER_TYPE.NONE;
            StartFade(0f, null);
        }

        private void StartFade(float to, Action complete_callback)
        {
            if (coFade != null) {
                StopCoroutine(coFade);
            }
            coFade = StartCoroutine(Fade(to, complete_callback));
        }

        private IEnumerator Fade(float to, Action complete_callback)
        {
            float from = canvasGroup.alpha;
            // Example: from alpha 0, after 0.1 s the alpha is 0.5; the loop stops before t reaches
            // 0.2, so the line after it sets the exact target.
            for (float t = 0f; t < FADE_TIME; t += Time.unscaledDeltaTime) {
                canvasGroup.alpha = Mathf.Lerp(from, to, t / FADE_TIME);
                yield return null;
            }
            canvasGroup.alpha = to;
            // Cleared before the callback, so a Show or Hide made from the callback starts a fresh
            // fade without stopping this finished one.
            coFade = null;
            complete_callback?.Invoke();
        }
    }
}
