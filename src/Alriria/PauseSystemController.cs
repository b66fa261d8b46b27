/*
 * Pause overlay that fades a canvas group in and out and hands control to a PauseDialog. Open
 * fades in and then opens the dialog with the result callback. Close fades out, disables the
 * canvas and calls back.
 */
using DG.Tweening.Core;
using DG.Tweening;
using Cymemex.Framework;
using static Cymemex.Framework.InputSystemControls;

using System;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Alriria
{
    public class PauseSystemController : MonoBehaviour
    {
        private const float FADE_DURATION = 0.25f;

        private Canvas uiCanvas;
        private CanvasGroup canvasGroup;
        private PauseDialog dialog;

        void Awake()
        {
            // Passing true finds the dialog even when its object is inactive.
            dialog = GetComponentInChildren<PauseDialog>(true);

            canvasGroup = GetComponent<CanvasGroup>();

            uiCanvas = canvasGroup.GetComponent<Canvas>();

            canvasGroup.alpha = 0f;
            uiCanvas.enabled = false;

        }

        public void Initialize()
        {

            canvasGroup.alpha = 0f;
            uiCanvas.enabled = false;

            dialog.Initialize();
            // The dialog is set to ignore the time scale, matching the fades below.
            dialog.SetIgnoreTimeScale();
        }

        public void Open(Action<bool> result_notificator)
        {
            uiCanvas.enabled = true;

            // SetUpdate(true) makes the fade ignore Time.timeScale, so it still runs while the
            // game is paused with a time scale of zero.
            DOVirtual.Float(0, 1, FADE_DURATION, (float val) =>
            {
                canvasGroup.alpha = val;
            })
            .OnComplete(() =>
            {
                dialog.Open(result_notificator);
            })
            .SetUpdate(true)
            ;
        }

        public void Close(Action complete_callback)
        {
            DOVirtual.Float(1, 0, FADE_DURATION, (float val) =>
            {
                canvasGroup.alpha = val;
            })
            .OnComplete(() =>
            {
                uiCanvas.enabled = false;
                complete_callback?.Invoke();
            })
            .SetUpdate(true)
            ;
        }
    }
}
