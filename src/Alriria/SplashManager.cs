/*
 * Runs the splash sequence. Update drives each logo frame by frame: it fades in, holds for
 * logoVisibleTime and fades out. After the last logo, a caution panel fades in, holds and fades
 * out, and the scene changes to Title. OnOpen resets all state, and OnStart sets isSceneOpened
 * only after its transition, so Update stays idle until then. Submit or cancel skips to the next
 * logo, or to the caution once the logos run out. fadeTime and visibleTime are countdowns, and a
 * negative value marks each one inactive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using DG.Tweening;

using Cymemex.Framework;

namespace Alriria
{
    public class SplashManager : SceneBase
    {

        #region FIELD_AND_PROPERTY

        [System.Serializable]
        class LogoData
        {
            public Sprite sprite;
            public string[] voiceList;

        }

        [SerializeField]
        float logoVisibleTime = 2.5f;
        [SerializeField]
        List<LogoData> splashLogoList = new List<LogoData>();
        [SerializeField]
        Image logoImg;
        [SerializeField]
        CanvasGroup logo;
        [SerializeField]
        CanvasGroup caution;
        /// <summary>
        /// Awake disables every object in this list and enables every object in pcCautionText.
        /// </summary>
        [SerializeField]
        List<GameObject> switchCautionText = new List<GameObject>();
        [SerializeField]
        List<GameObject> pcCautionText = new List<GameObject>();

        bool isSceneOpened = false;
        int dispSplashIndex = 0;
        const float logoFadeDuration = 1.5f;
        const float transitionOutDuration = 2f;
        /// <summary>
        /// Zero or more means a fade is running, with isShowing giving its direction (true fades
        /// in); visibleTime counts down the hold between fades.
        /// </summary>
        float fadeTime = 0f;
        float visibleTime = 0f;
        bool isShowing = false;

        Coroutine loadVoiceCoroutine;
        /// <summary>
        /// -1 means no voice channel is recorded, so SkipLogo stops nothing.
        /// </summary>
        int playVoiceChannelIdx = -1;

        bool isShowingGameCaution = false;
        #endregion

        #region UNITY_METHOD

        void Awake()
        {
            foreach(var obj in switchCautionText)
            {
                obj.SetActive(false);
            }
            foreach(var obj in pcCautionText)
            {
                obj.SetActive(true);
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (!isSceneOpened)
            {
                return;
            }
            if (isShowingGameCaution)
            {
                return;
            }

            // fadeTime is checked before visibleTime, so a hold can only begin once the current
            // fade has used up its time.
            if (fadeTime >= 0f)
            {
                fadeTime -= Time.deltaTime;

                // Progress is the elapsed share of the fade. With fadeTime 0.75 of 1.5, (1.5 -
                // 0.75) / 1.5 = 0.5, so alpha is 0.5 in either direction. Clamp01 keeps progress
                // within 0 to 1 on the frame where fadeTime drops below zero.
                logo.alpha = Mathf.Lerp(isShowing ? 0 : 1, isShowing ? 1 : 0, Mathf.Clamp01((logoFadeDuration - fadeTime) / logoFadeDuration));

                if (fadeTime < 0f)
                {
                    logo.alpha = isShowing ? 1 : 0;

                    if (isShowing)
                    {
                        // Starts the hold. fadeTime is already negative, so the following frames
                        // take the visibleTime branch.
                        visibleTime = logoVisibleTime;
                        Debug.Log(splashLogoList[dispSplashIndex].sprite.name + " を一定時間表示");
                        return;
                    }

                    // 最後のスプラッシュならお知らせ表示へ
                    if (dispSplashIndex == splashLogoList.Count - 1)
                    {
                        isShowingGameCaution = true;
                        StartCoroutine(FadeGameCaution());
                        return;
                    }

                    // スプラッシュ切換
                    dispSplashIndex++;
                    logoImg.sprite = splashLogoList[dispSplashIndex].sprite;
                    isShowing = true;
                    fadeTime = logoFadeDuration;
                    Debug.Log(splashLogoList[dispSplashIndex].sprite.name + " をフェードイン");
                }
            }
            else if (visibleTime >= 0f)
            {
                visibleTime -= Time.deltaTime;
                // When the hold runs out, the same logo fades out. visibleTime stays negative, so
                // the next fade's end decides what comes next.
                if (visibleTime < 0f && isShowing)
                {
                    isShowing = false;
                    fadeTime = logoFadeDuration;
                    Debug.Log(splashLogoList[dispSplashIndex].sprite.name + " をフェードアウト");
                }
            }
        }

        #endregion


        // お知らせ表示
        IEnumerator FadeGameCaution()
        {
            bool finish_fade_in = false;
            // The onComplete flags let the coroutine wait for each tween to finish.
            DOTween.To(() => caution.alpha, (val) => caution.alpha = val, 1, logoFadeDuration).onComplete = ()=>{ finish_fade_in = true; };
            yield return new WaitUntil(()=>finish_fade_in);
            yield return new WaitForSeconds(logoVisibleTime);
            bool finish_fade_out = false;
            DOTween.To(() => caution.alpha, (val) => caution.alpha = val, 0, logoFadeDuration).onComplete = ()=>{ finish_fade_out = true; };
            yield return new WaitUntil(()=>finish_fade_out);
            // KillAll stops every running DOTween tween, not just the caution fade.
            DOTween.KillAll();

            Debug.Log("タイトルシーンへ");

            // Clearing isSceneOpened makes Update return immediately during the scene change.
            isSceneOpened = false;
            ChangeScene("Title");
        }

        #region SCENE_CONTROL

        /// <summary>
        /// Skipping advances the index at once, hides the current logo and makes both timers
        /// inactive. For example, with three logos, skipping while index 2 shows gives 3, which is
        /// at least the count of 3, so the caution starts.
        /// </summary>
        void SkipLogo()
        {
            dispSplashIndex++;
            logo.alpha = 0;
            fadeTime = -1f;
            visibleTime = -1f;

            // ボイスの読み込み中にスキップされた場合
            if (loadVoiceCoroutine != null)
            {
                StopCoroutine(loadVoiceCoroutine);
                loadVoiceCoroutine = null;
            }
            // ボイスの再生中にスキップされた場合
            if (playVoiceChannelIdx > -1)
            {
                SingletonMonoBehaviour<Core>.I.Sound.StopVoice(playVoiceChannelIdx);
                playVoiceChannelIdx = -1;
            }

            if (dispSplashIndex >= splashLogoList.Count)
            {
                isShowingGameCaution = true;
                StartCoroutine(FadeGameCaution());
                return;
            }

            logoImg.sprite = splashLogoList[dispSplashIndex].sprite;
            isShowing = true;
            fadeTime = logoFadeDuration;
            Debug.Log(splashLogoList[dispSplashIndex].sprite.name + " をフェードイン [スキップ]");
        }

        public override void OnSubmit(InputAction.CallbackContext context)
        {
            // Reacting only in the started phase gives one skip per press, ignoring the performed
            // and canceled callbacks.
            if (!context.started)
            {
                return;
            }
            SkipLogo();
        }
        public override void OnCancel(InputAction.CallbackContext context)
        {
            if (!context.started)
            {
                return;
            }
            SkipLogo();
        }
        protected override IEnumerator OnClose()
        {
            yield return SingletonMonoBehaviour<Core>.I.TransitionIn();
        }
        protected override IEnumerator OnOpen()
        {
            dispSplashIndex = 0;
            isShowing = true;
            // The first logo begins fading in from alpha 0, with the hold timer inactive.
            visibleTime = -1f;
            fadeTime = logoFadeDuration;
            logo.alpha = 0;
            logoImg.sprite = splashLogoList[dispSplashIndex].sprite;
            loadVoiceCoroutine = null;
            playVoiceChannelIdx = -1;

            caution.alpha = 0;
            isShowingGameCaution = false;

            yield break;
        }
        protected override IEnumerator OnStart()
        {
            // The logo timers start only after this 2-second transition, because isSceneOpened is
            // set afterwards.
            yield return SingletonMonoBehaviour<Core>.I.TransitionOut(transitionOutDuration);
            Debug.Log(splashLogoList[dispSplashIndex].sprite.name + " をフェードイン");
            isSceneOpened = true;
        }
        #endregion
    }
}
