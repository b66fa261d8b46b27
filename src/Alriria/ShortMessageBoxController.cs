/*
 * Opens and closes a compact message box by fading its canvas group. Each message is laid out
 * either centered without a name or left-aligned under a visible name plate. Open registers a
 * listener on the text's undrawn event. Close removes it after both the fade and the text's undraw
 * have finished, so each Open is matched by one Close.
 */
using System;
using System.Collections;

using DG.Tweening;

using UnityEngine;
using UnityEngine.Events;

namespace Alriria
{
    public class ShortMessageBoxController : BaseMessageBoxController
    {
        private CanvasGroup messageBoxTransparent = default;
        private NamePlateController namePlateCtrl = default;

        public override void Initialize()
        {
            base.Initialize();

            namePlateCtrl = GetComponentInChildren<NamePlateController>(true);
            namePlateCtrl.SetVisible(true);
            namePlateCtrl.SetName(string.Empty);
            namePlateCtrl.SetVisible(false);

            messageBoxTransparent = GetComponent<CanvasGroup>();
            messageBoxTransparent.alpha = 0;

            isSetName = false;
        }

        public override IEnumerator Open(float duration = 0.2F)
        {
            // An already active box is left as is, which keeps the undrawn listener from being
            // added twice.
            if (gameObject.activeInHierarchy)
            {
                yield break;
            }

            messageText.onUndrawnEvent.AddListener(OnUndrawComplete);
            // Marked done here so that a later Close waits only for an undraw it triggers itself.
            isUndrawComplete = true;

            inputWaitIconCtrl.Initialize();

            gameObject.SetActive(true);

            // 演出なしで出す
            if (duration == 0)
            {
                messageBoxTransparent.alpha = 1;
                yield break;
            }

            // フェードを掛ける
            bool is_complete = false;

            messageBoxTransparent.alpha = 0;
            DOTween.To(() => messageBoxTransparent.alpha, val => messageBoxTransparent.alpha = val, 1.0F, duration).onComplete = () =>
            {
                is_complete = true;
            };

            yield return new WaitUntil(() => is_complete);
        }

        public override IEnumerator Close(float duration = 0.2F)
        {
            if (!gameObject.activeInHierarchy)
            {
                yield break;
            }

            // Cleared before UnRead so the wait below lasts until OnUndrawComplete reports the
            // undraw.
            isUndrawComplete = false;

            // テキストを未読状態に戻す
            messageText.UnRead();

            // messageText.UnRead()の中の初期処理が完了するのをまつ
            yield return null;

            inputWaitIconCtrl.SetEnable(false);
            namePlateCtrl.SetVisible(false);

            // 演出なしで消す
            if (duration == 0)
            {
                messageBoxTransparent.alpha = 0;

                // With no fade, alpha drops at once, but deactivation still waits for the undraw.
                yield return new WaitUntil(() => isUndrawComplete);

                messageText.onUndrawnEvent.RemoveListener(OnUndrawComplete);
                gameObject.SetActive(false);
                yield break;
            }

            // フェードを掛ける
            bool is_complete = false;

            messageBoxTransparent.alpha = 1;
            DOTween.To(() => messageBoxTransparent.alpha, val => messageBoxTransparent.alpha = val, 0.0F, duration).onComplete = () =>
            {
                is_complete = true;
            };

            // Both the fade tween and the undraw must report before the box is deactivated.
            yield return new WaitUntil(() => is_complete & isUndrawComplete);

            messageText.onUndrawnEvent.RemoveListener(OnUndrawComplete);
            gameObject.SetActive(false);
        }

        public override void Pause()
        {
            base.Pause();

            // Toggles tweens whose target is this transform, so Pause and Resume must be called in
            // pairs.
            transform.DOTogglePause();
        }

        public override void Resume()
        {
            base.Resume();

            transform.DOTogglePause();
        }

        public override void SetName(string name_str)
        {
            base.SetName(name_str);

            namePlateCtrl.SetName(name_str);
        }

        public override void SetMessage(bool is_read, string text, Action complete_callback)
        {
            // 次の表示用にデータを登録しておく
            nextShowTextData.Set(text, is_read, complete_callback);
            inputWaitIconCtrl.SetEnable(false);

            // isSetName is read once and then reset. The left-aligned layout with a visible plate
            // therefore applies only to a message whose flag was set since the previous one.
            if (!isSetName)
            {
                // アライメントと位置を調整しておく
                messageText.alignment = SuperTextMesh.Alignment.Center;
                messageText.anchor = TextAnchor.UpperCenter;
                namePlateCtrl.SetName(string.Empty);
                namePlateCtrl.SetVisible(false);
            }
            else
            {
                messageText.alignment = SuperTextMesh.Alignment.Left;
                messageText.anchor = TextAnchor.UpperLeft;
                namePlateCtrl.SetVisible(true);
            }
            isSetName = false;

            // 入力された文章をすべて未読にしておく
            messageText.UnRead();
        }

        private void OnUndrawComplete()
        {
            isUndrawComplete = true;
        }
    }
}
