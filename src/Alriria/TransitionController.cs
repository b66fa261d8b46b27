/*
 * Covers and uncovers the screen with a colored image whose reveal is driven by a transition
 * effect's factor, where 0 is uncovered and 1 is fully covered. Each call kills any running
 * transition tween before starting its own, and a killed tween never runs its completion callback.
 * IsActive flips at the start of TransitionIn or TransitionOut, not when the tween ends.
 */
using System;

using DG.Tweening;

using Cymemex.Framework;

using UnityEngine;
using UnityEngine.UI;

using Coffee.UIEffects;

namespace Alriria
{
    public class TransitionController : MonoBehaviour
    {
        [SerializeField]
        private Image fadeImage = default;

        [SerializeField]
        private UITransitionEffect transitionEff = default;

        /// <summary>
        /// True from the start of TransitionIn until a TransitionOut or ResetAll begins.
        /// </summary>
        public bool IsActive { get; private set; }

        private Tween transitionTween = default;

        public void ResetAll()
        {
            // Resets to uncovered at once without calling any pending callback.
            transitionTween?.Kill();

            fadeImage.enabled = false;
            transitionEff.effectFactor = 0.0F;

            IsActive = false;
        }

        public void TransitionIn(int transition_id, Color color, float duration, Action complete_callback)
        {
            IsActive = true;

            transitionTween?.Kill();

            // 黒フェードが終わっていた場合は処理をしないが、色の差し替えは実行して帰る
            if (transitionEff.effectFactor >= 1.0F)
            {
                fadeImage.color = color;
                complete_callback?.Invoke();
                return;
            }

            // 該当のIDの画像を探してきて再生する
            // 該当の画像がない場合 普通の黒フェードを使う
            var tmp_t2d = SingletonMonoBehaviour<Core>.I.App.gameDataModel.GetTransitionRuleImg(transition_id);

            transitionEff.transitionTexture = tmp_t2d;
            // Restarts from 0 even if a killed tween had reached, say, 0.6, so the full duration
            // is replayed.
            transitionEff.effectFactor = 0.0F;
            fadeImage.enabled = true;
            fadeImage.color = color;

            // 演出時間が0であれば処理して終了
            if (duration == 0.0F)
            {
                transitionEff.effectFactor = 1.0F;
                complete_callback?.Invoke();
                return;
            }

            // フェードイン処理を開始
            transitionTween = DOVirtual.Float(0.0F, 1.0F, duration, val =>
            {
                transitionEff.effectFactor = val;
            }).OnComplete(() =>
            {
                complete_callback?.Invoke();
            });
        }

        public void TransitionOut(int transition_id, Color color, float duration, Action complete_callback)
        {
            IsActive = false;

            transitionTween?.Kill();

            // 黒フェードが終わっていた場合は処理をしない
            if (transitionEff.effectFactor <= 0.0F)
            {
                complete_callback?.Invoke();
                return;
            }

            // 該当のIDの画像を探してきて再生する
            // 該当の画像がない場合 普通の黒フェードを使う
            var tmp_t2d = SingletonMonoBehaviour<Core>.I.App.gameDataModel.GetTransitionRuleImg(transition_id);

            transitionEff.transitionTexture = tmp_t2d;
            // Starts from fully covered, so an out call at 0.6 jumps to 1 and fades over the whole
            // duration. The image stays enabled until the fade ends.
            transitionEff.effectFactor = 1.0F;
            fadeImage.color = color;

            // 演出時間が0であれば処理して終了
            if (duration == 0.0F)
            {
                transitionEff.effectFactor = 0.0F;
                fadeImage.enabled = false;
                complete_callback?.Invoke();
                return;
            }

            // フェードアウト処理を開始
            transitionTween = DOVirtual.Float(1.0F, 0.0F, duration, val =>
            {
                transitionEff.effectFactor = val;
            }).OnComplete(() =>
            {
                fadeImage.enabled = false;
                complete_callback?.Invoke();
            });
        }

        /// <summary>
        /// Fades out with the current rule texture and color. Unlike the other overload, it tweens
        /// from 1 even when the screen is already uncovered, and still calls the callback at the
        /// end.
        /// </summary>
        public void TransitionOut(float duration, Action complete_callback)
        {
            IsActive = false;

            transitionTween?.Kill();
            transitionEff.effectFactor = 1.0F;

            transitionTween = DOVirtual.Float(1.0F, 0.0F, duration, val =>
            {
                transitionEff.effectFactor = val;
            }).OnComplete(() =>
            {
                fadeImage.enabled = false;
                complete_callback?.Invoke();
            });
        }
    }
}
