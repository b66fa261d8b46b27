/*
 * Shows an item picture during the ADV by fading a CanvasGroup in, and fades it out again on
 * request. isItemShowing pairs each show with one hide and rejects a second show while one is up.
 * Every call ends by invoking its callback, either at once when there is nothing to do or when the
 * fade completes, so a caller waiting on it always continues.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Cymemex.Framework;

namespace Alriria
{
    /// <summary>
    /// ADV中のアイテム表示用画像コントローラー
    /// </summary>
    public class AdvItemBoxController : MonoBehaviour
    {
        /// <summary>
        /// キャンバスグループ参照
        /// </summary>
        CanvasGroup canvasGroup;

        /// <summary>
        /// アイテム画像参照
        /// </summary>
        Image itemImage;

        /// <summary>
        /// アイテム表示中かどうか
        /// </summary>
        bool isItemShowing = false;

        /// <summary>
        /// 初期化
        /// </summary>
        private void Awake()
        {
            // The CanvasGroup and Image must sit on this same GameObject.
            this.canvasGroup = GetComponent<CanvasGroup>();
            this.itemImage   = GetComponent<Image>();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize() {
            // The box starts invisible and lets clicks pass through. ShowItem and HideItem change
            // only alpha, so interactable and blocksRaycasts stay off.
            this.canvasGroup.alpha = 0f;
            this.canvasGroup.interactable = false;
            this.canvasGroup.blocksRaycasts = false;
            this.isItemShowing = false;
        }

        /// <summary>
        /// 指定したアイテム画像を表示
        /// </summary>
        public void ShowItem(string item_label, float duration, bool is_skip, Action complete_callback) {
            // While skipping, or when an item is already up, the callback fires immediately so the
            // scenario keeps moving. A skipped item never appears and leaves the flag unchanged.
            if ( this.isItemShowing || is_skip ) {
                var text = is_skip ? "スキップ中です。" : "既にアイテムを表示中です。";
                Debug.LogWarning(text);
                complete_callback?.Invoke();
                return;
            }
            
            // The flag is set before the fade starts, so a second ShowItem during the fade-in is
            // rejected.
            this.isItemShowing = true;

            //アイテム画像取得
            var sprite = GameApplication.I.App.gameDataModel.GetItemImage(item_label);
            this.itemImage.sprite = sprite;
            
            //再生SE
            GameApplication.I.Sound.PlaySe( "SE_101");

            //アルファ値変更
            this.canvasGroup.alpha = 0f;
            // The alpha is forced to 0 and tweened to 1, and the callback runs only once the fade
            // has finished.
            var tween = DOTween.To(()=> { return this.canvasGroup.alpha; }, (float val) => { this.canvasGroup.alpha = val; }, 1f, duration)
                .OnComplete(()=> { 
                    complete_callback?.Invoke();
                });
        }

        /// <summary>
        /// アイテムを非表示
        /// </summary>
        public void HideItem(float duration, Action complete_callback) {
            // A hide without a matching show just invokes the callback.
            if ( isItemShowing == false) {
                complete_callback?.Invoke();
                return;
            }

            // The flag clears before the fade-out, so a new ShowItem can start while the box is
            // still fading away.
            this.isItemShowing = false;

            //アルファ値変更
            this.canvasGroup.alpha = 1f;
            var tween = DOTween.To(()=> { return this.canvasGroup.alpha; }, (float val) => { this.canvasGroup.alpha = val; }, 0f, duration)
                .OnComplete(()=> { 
                    complete_callback?.Invoke();
                });
        }
    }
}
