/*
 * Fades a chat-box overlay in or out over half a second and passes chat lines and pause requests
 * to the chat box inside it. Only one fade runs at a time; it is held in a field so a newer
 * request can cancel it.
 */
using Cymemex.Utils;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

namespace Alriria
{
    public class StreamingUIController : MonoBehaviour, IPosable
    {
        private const float FADE_DURATION = 0.5F;

        private ChatBoxController chatBoxCtrl = default;
        private CanvasGroup canvasGroup = default;
        private Tween fadeTween = default;

        private void Awake()
        {
            chatBoxCtrl = GetComponentInChildren<ChatBoxController>(true);
            canvasGroup = GetComponent<CanvasGroup>();

            canvasGroup.alpha = 0.0F;
        }

        public void Initialize()
        {
            canvasGroup.alpha = 0.0F;
            chatBoxCtrl.Initialize();
        }

        public void SetEnable(bool is_on)
        {
            float start_alpha_value = is_on ? 0.0F : 1.0F;
            float end_alpha_value = is_on ? 1.0F : 0.0F;

            // Killing the old fade skips its OnComplete, so showing during a fade-out keeps the
            // chat box enabled. Alpha then restarts from the new start value.
            fadeTween?.Kill();
            canvasGroup.alpha = start_alpha_value;
            var tween = DOVirtual.Float(start_alpha_value, end_alpha_value, FADE_DURATION, value =>
            {
                canvasGroup.alpha = value;
            });
            fadeTween = tween;

            // The chat box turns on at once when showing, but turns off only after the fade-out
            // ends.
            if (is_on)
            {
                chatBoxCtrl.SetEnable(true);
            }
            else
            {
                tween.OnComplete(() =>
                {
                    chatBoxCtrl.SetEnable(false);
                });
            }
        }

        public void SetChat(string name, string message)
        {
            chatBoxCtrl.AddCharaMessage(name, message);
        }

        public void Pause()
        {
            chatBoxCtrl.Pause();
        }

        public void Resume()
        {
            chatBoxCtrl.Resume();
        }
    }
}
