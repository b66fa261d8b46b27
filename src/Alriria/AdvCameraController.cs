/*
 * Drives screen effects on the post-process Volume found by the base class. Awake caches each
 * Volume override, keeps the authored strength of the vignette, central line and sepia as their
 * "on" targets, and zeroes the effects so the camera starts neutral. Each Change method tweens one
 * parameter with DOTween and calls its callback when that tween ends; shaking is handed to a
 * separate component. StopAllEffect fades out only what is currently active and reports completion
 * through one timing tween, while Initialize resets the same values instantly.
 */
using System;
using DG.Tweening;
using Cymemex.PostProcess;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;


namespace Alriria
{
    /// <summary>
    /// カメラの映像に変化を与えるクラス
    /// </summary>
    public class AdvCameraController : CameraMonoBehaviour
    {
        /// <summary>
        /// Saturation value treated as neutral: Awake and Initialize set it, and StopAllEffect
        /// counts only values below it as active, so a saturation above 1 is left as is there.
        /// </summary>
        private const float SATURATION_NO_EFFECT_VALUE = 1f;
        // エフェクトを全解除
        public void StopAllEffect(float duration, Action complete_callback)
        {
            // Records whether any effect was found active; it decides whether the completion tween
            // below waits the full duration or runs with zero length.
            bool toEffect = false;
            if (televisionEffect.isEnable.value)
            {
                toEffect = true;
                // テレビ風に見せるエフェクトを解除
                ChangeTelevisionEffect(false, 0, duration, null);
            }
            if (vignetteEffect.intensity.value > 0)
            {
                toEffect = true;
                // ビネット効果を解除
                ChangeVignetteEffect(false, Color.white, duration, null);
            }
            if (chromaticEffect.intensity.value > 0)
            {
                toEffect = true;
                // 色収差効果を解除
                ChangeChromaticEffect(0, duration, null);
            }
            if (centralLineEffect.rate.value > 0)
            {
                toEffect = true;
                // 集中線効果を解除
                ChangeCentralLineEffect(false, Color.white, duration, null);
            }
            if (saturationEffect.saturation.value < SATURATION_NO_EFFECT_VALUE)
            {
                toEffect = true;
                // 彩度を変化させるエフェクトを解除
                ChangeSaturationEffect(SATURATION_NO_EFFECT_VALUE, duration, null);
            }
            if (sepiaEffect.rate.value > 0)
            {
                toEffect = true;
                // セピア色にするエフェクトを解除
                ChangeSepiaEffect(false, duration, null);
            }
            if (cameraShakeEffect.IsActive)
            {
                toEffect = true;
                // カメラをシェイクさせる効果を解除
                ChangeCameraShakeEffect(0, duration, null);
            }

            // A dummy tween from 0 to 1 used only for timing. Each fade above is started with a
            // null callback, so complete_callback is raised once, here, after duration (e.g. 0.5
            // s) when something was active, or after a zero-length tween when nothing was.
            var dOTweenValue = 0;

            DOTween.To
            (
                ()=> dOTweenValue,
                value=> dOTweenValue = value,
                1,
                toEffect ? duration : 0
            )
            .OnComplete(()=>
            {
                complete_callback?.Invoke();
            });
        }
        /// <summary>
        /// テレビを上書きしたようなエフェクトを付帯させる
        /// </summary>
        public void ChangeTelevisionEffect(bool is_on, float rgb_noize_rate, float duration, Action complete_callback)
        {
            // The enable flag switches at once rather than over duration, so switching off removes
            // the effect immediately while rgbNoise still tweens toward rgb_noize_rate
            // (StopAllEffect passes 0).
            televisionEffect.isEnable.value = is_on;
            // ノイズの発生率を指定された値に変化させる
            DOTween.To
            (
                ()=> televisionEffect.rgbNoise.value,
                value=> televisionEffect.rgbNoise.value = value,
                rgb_noize_rate,
                duration
            )
            .OnComplete(()=>
            {
                complete_callback?.Invoke();
            });
        }

        /// <summary>
        /// 色をセピアにする
        /// </summary>
        public void ChangeSepiaEffect(bool is_on, float duration, Action complete_callback)
        {
            // 色彩を白黒に近づける
            DOTween.To
            (
                ()=> sepiaEffect.rate.value,
                value=> sepiaEffect.rate.value = value,
                is_on ? initialSepiaEffectValue : 0f,
                duration
            )
            .OnComplete(()=>
            {
                // Fires when the rate reaches its target, which is the sepia rate captured in
                // Awake when is_on is true and 0 otherwise.
                complete_callback?.Invoke();
            });
        }

        // 彩度を変更する
        public void ChangeSaturationEffect(float saturation, float duration, Action complete_callback)
        {
            // The target is given directly rather than as on/off; 1 is neutral, so passing 1 over
            // 0.5 s undoes a desaturation.
            DOTween.To
            (
                ()=> saturationEffect.saturation.value,
                value=> saturationEffect.saturation.value = value,
                saturation,
                duration
            )
            .OnComplete(()=>
            {
                complete_callback?.Invoke();
            });
        }

        /// <summary>
        /// 画面の外側を指定された色で暈す
        /// </summary>
        public void ChangeVignetteEffect(bool is_on, Color color, float duration, Action complete_callback)
        {
            // The colour is applied only when switching on, so a fade-out keeps the colour the
            // vignette last had; the intensity target is the value recorded in Awake, or 0.
            if (is_on)
            {
                vignetteEffect.color.value = color;
            }

            DOTween.To
            (
                ()=> vignetteEffect.intensity.value,
                value=> vignetteEffect.intensity.value = value,
                is_on ? initialVignetteValue : 0f,
                duration
            )
            .OnComplete(()=>
            {
                complete_callback?.Invoke();
            });
        }

        /// <summary>
        /// 色収差を指定されたレートに変化させる
        /// </summary>
        public void ChangeChromaticEffect(float rate, float duration, Action complete_callback)
        {
            // The intensity target is taken as passed; StopAllEffect uses 0 to switch the
            // aberration off.
            DOTween.To
            (
                ()=> chromaticEffect.intensity.value,
                value=> chromaticEffect.intensity.value = value,
                rate,
                duration
            )
            .OnComplete(()=>
            {
                complete_callback?.Invoke();
            });
        }

        /// <summary>
        /// 集中線をかける
        /// </summary>
        public void ChangeCentralLineEffect(bool is_on, Color color, float duration, Action complete_callback)
        {
            // Same pattern as the vignette: the colour changes only on switch-on, and the rate
            // tweens to initialCentralEffectValue from Awake or to 0.
            if (is_on)
            {
                centralLineEffect.color.value = color;
            }

            DOTween.To
            (
                ()=> centralLineEffect.rate.value,
                value=> centralLineEffect.rate.value = value,
                is_on ? initialCentralEffectValue : 0f,
                duration
            )
            .OnComplete(()=>
            {
                complete_callback?.Invoke();
            });
        }

        /// <summary>
        /// カメラを振動させる
        /// </summary>
        public void ChangeCameraShakeEffect(float rate, float duration, Action complete_callback)
        {
            // The CameraShakeEffect component fetched in Awake runs the shake and receives the
            // completion callback.
            cameraShakeEffect.ChangeEffect(rate, duration, complete_callback);
        }

        /// <summary>
        /// Volume overrides, with the authored strength of some of them; Awake reads each strength
        /// as the "on" target for the matching Change method before zeroing the live value.
        /// </summary>
        private Vignette vignetteEffect;
        private float initialVignetteValue;

        private ChromaticAberration chromaticEffect;

        private TelevisionEffect televisionEffect;
        private CentralLineEffect centralLineEffect;
        private float initialCentralEffectValue;

        private SaturationEffect saturationEffect;

        private SepiaEffect sepiaEffect;
        private float initialSepiaEffectValue;

        private CameraShakeEffect cameraShakeEffect;

        protected override void Awake()
        {
            // The base Awake must run first because it finds postProcessVolume. Each TryGet needs
            // the profile to contain that override, otherwise the field stays null and the next
            // line throws.
            base.Awake();

            // ビネット効果を無効にしておく
            postProcessVolume.profile.TryGet(out vignetteEffect);
            // Reading the value before zeroing it keeps the inspector-set strength; for example,
            // an authored intensity of 0.4 becomes the value ChangeVignetteEffect(true, ...) fades
            // to.
            initialVignetteValue = vignetteEffect.intensity.value;
            vignetteEffect.intensity.value = 0;
            // 色収差効果を無効にしておく
            postProcessVolume.profile.TryGet(out chromaticEffect);
            chromaticEffect.intensity.value = 0;
            // テレビ風エフェクトを無効にしておく
            postProcessVolume.profile.TryGet(out televisionEffect);
            televisionEffect.isEnable.value = false;
            // 集中線を無効にしておく
            postProcessVolume.profile.TryGet(out centralLineEffect);
            initialCentralEffectValue = centralLineEffect.rate.value;
            centralLineEffect.rate.value = 0;

            // 彩度を100％にしておく
            postProcessVolume.profile.TryGet(out saturationEffect);
            saturationEffect.saturation.value = SATURATION_NO_EFFECT_VALUE;

            // セピア色に変化させるエフェクトを無効にしておく
            postProcessVolume.profile.TryGet(out sepiaEffect);
            initialSepiaEffectValue = sepiaEffect.rate.value;
            sepiaEffect.rate.value = 0;

            // Taken from this camera's GameObject, not from the Volume.
            cameraShakeEffect = GetComponent<CameraShakeEffect>();
        }
        // 初期化処理
        public override void Initialize()
        {
            // Snaps every effect back to the neutral state Awake leaves, without tweening, and
            // restores the orthographic size through the base class.
            base.Initialize();
            televisionEffect.isEnable.value = false;
            vignetteEffect.intensity.value = 0;
            chromaticEffect.intensity.value = 0;
            centralLineEffect.rate.value = 0;
            saturationEffect.saturation.value = SATURATION_NO_EFFECT_VALUE;
            sepiaEffect.rate.value = 0;
            cameraShakeEffect.Initialize();
        }
    }
}
