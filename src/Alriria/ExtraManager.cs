/*
 * Runs the extra menu scene and implements the callback interfaces its controllers use. OnStart
 * wires each controller to this manager, opens the gallery panel, waits for the scene transition
 * and then enables menu input from the footer callback. Starting a gallery entry or an ending
 * disables inputs, fades the menu UI out and hands playback to GalleryPlayController. The matching
 * finish methods fade the UI back in and re-enable input only after the footer is shown. Gallery
 * and ending panels are opened in pairs so only one is open at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;
using Cymemex.Utility;
using DG.Tweening;

namespace Alriria
{
    /// <summary>
    /// エクストラメニューシーンの管理クラス
    /// </summary>
    public class ExtraManager : SceneBase, IExtraMenu, IEndingPanel, IGalleryPanel, IGalleryPlay
    {
        // UIを暗転させるアニメーションの時間
        private const float UI_FADE_DURATION = 1f;

        [SerializeField] private ExtraMenuController extraMenuController;
        [SerializeField] private EndingPanelController endingPanelController;
        [SerializeField] private GalleryPanelController galleryPanelController;
        [SerializeField] private ExtraBGMController extraBGMController;

        // エクストラメニューのCanvasGroup
        [SerializeField] private CanvasGroup extraCanvasGroup;
        // 暗幕のCanvasGroup
        [SerializeField] private CanvasGroup blackOverlay;

        // ギャラリーを再生するときに使う
        private GalleryPlayController galleryPlayCtrl;

        /// <summary>
        /// イベント初期化
        /// </summary>
        void Awake()
        {
            // Must sit on the same GameObject; OnStart, OnClose and both playback methods rely on
            // it.
            galleryPlayCtrl = GetComponent<GalleryPlayController>();
        }

        /// <summary>
        /// シーンを閉じたとき
        /// </summary>
        protected override IEnumerator OnClose()
        {
            // Hides the footer first, then waits for TransitionIn to finish before calling Finish
            // on the gallery player.
            Core.I.HideFooter();
            yield return Core.I.TransitionIn();

            galleryPlayCtrl.Finish();
        }

        /// <summary>
        /// シーンを開いたとき
        /// </summary>
        protected override IEnumerator OnOpen()
        {
            yield break;
        }

        /// <summary>
        /// シーンをスタートしたとき
        /// </summary>
        protected override IEnumerator OnStart()
        {
            // 暗幕のUIを透明にしておく
            blackOverlay.alpha = 0;

            // Each controller receives this manager through one of its interfaces so it can call
            // back into the methods below; this happens before the first panel opens.
            galleryPlayCtrl.Initialize(this);
            extraMenuController.Initialize(this);
            endingPanelController.Initialize(this);
            galleryPanelController.Initialize(this);
            extraBGMController.Initialize();

            // ギャラリーパネルを開く
            OpenGalleryPanel();

            // Menu input is enabled only in the ShowFooter callback, after TransitionOut has
            // completed, so nothing is selectable during the transition.
            yield return Core.I.TransitionOut();

            // エクストラメニューフッターを表示
            Core.I.ShowFooter(AppDefine.FOOTER_TYPE.EXTRA_MENU_SELECT, ()=>
            {
                extraMenuController.SetInputEnable(true);
            });
        }

        /// <summary>
        /// ギャラリーパネルを開く処理
        /// </summary>
        public void OpenGalleryPanel()
        {
            // Opening one panel closes the other, keeping gallery and ending panels exclusive;
            // OpenEndingPanel mirrors this.
            galleryPanelController.Open();
            endingPanelController.Close();
        }

        /// <summary>
        /// ギャラリーパネルを有効化
        /// </summary>
        public void EnableGalleryPanel()
        {
            galleryPanelController.SetEnable(true);
        }

        /// <summary>
        /// エンディングパネルを開く
        /// </summary>
        public void OpenEndingPanel()
        {
            endingPanelController.Open();
            galleryPanelController.Close();
        }

        /// <summary>
        /// エンディングパネルを有効化
        /// </summary>
        public void EnableEndingPanel()
        {
            // フッターを変更して入力を受け付けるようにする
            Core.I.ChangeFooter(AppDefine.FOOTER_TYPE.ENDING_VIEW, () =>
            {
                // The ending panel accepts input only once the footer has changed to ENDING_VIEW.
                endingPanelController.SetEnable(true);
            });
        }

        /// <summary>
        /// タイトルシーンへ戻る
        /// </summary>
        public void ReturnToTitle()
        {
            // BGMを停止
            extraBGMController.StopBgm();
            ChangeScene("Title");
        }

        /// <summary>
        /// エンディングパネルを閉じる
        /// </summary>
        public void CloseEndingPanel()
        {
            // Menu input returns only after the footer change completes, while the menu focus is
            // restored right away; CloseGalleryPanel follows the same order.
            Core.I.ChangeFooter(AppDefine.FOOTER_TYPE.EXTRA_MENU_SELECT, ()=>
            {
                extraMenuController.SetInputEnable(true);
            });

            // メニューボタンを元の順番に戻す
            extraMenuController.UpdateCurrentFocus();
        }

        /// <summary>
        /// エンディングを再生する
        /// </summary>
        public void PlaybackEnding(int id)
        {
            // BGM and ending-panel input are disabled before the fade starts; the UI alpha is
            // forced to 1 and tweened to 0 over UI_FADE_DURATION (1 s), and playback starts only
            // when that fade ends.
            Debug.Log($"エンディングID：{id.ToString()}のエンディングを再生します");

            // ボタンが押せないようにする
            extraBGMController.SetEnable(false);
            // BGMを停止させる
            extraBGMController.StopBgm();
            endingPanelController.SetEnable(false);

            // フッターを非表示にする
            Core.I.HideFooter();
            // 次シーンへ移行する際に画面を暗転させる
            extraCanvasGroup.alpha = 1f;

            // UIをフェードさせる
            DOTween.To
            (
                ()=> extraCanvasGroup.alpha,
                value=> extraCanvasGroup.alpha = value,
                0f,
                UI_FADE_DURATION
            )
            .OnComplete(()=>
            {
                // エンディングデータを読み込ませて再生する
                galleryPlayCtrl.PlayTargetEnding(id);
            });
        }

        /// <summary>
        /// ギャラリーパネルを閉じる処理
        /// </summary>
        public void CloseGalleryPanel()
        {
            Core.I.ChangeFooter(AppDefine.FOOTER_TYPE.EXTRA_MENU_SELECT, ()=>
            {
                extraMenuController.SetInputEnable(true);
            });

            // メニューボタンを元の順番に戻す
            extraMenuController.UpdateCurrentFocus();
        }

        /// <summary>
        /// ギャラリーページを開く処理
        /// </summary>
        public void OpenGallery(int id)
        {
            // Same sequence as PlaybackEnding: disable BGM and gallery input, hide the footer,
            // fade the UI from 1 to 0 in 1 s, then play the gallery entry with this id.
            Debug.Log($"ギャラリーID：{id.ToString()}のギャラリーを表示します");
            // ボタンが押せないようにする
            extraBGMController.SetEnable(false);
            galleryPanelController.SetEnable(false);

            // フッターを非表示にする
            Core.I.HideFooter();
            // 次シーンへ移行する際に画面を暗転させる
            extraCanvasGroup.alpha = 1f;

            // UIをフェードさせる
            DOTween.To
            (
                ()=> extraCanvasGroup.alpha,
                value=> extraCanvasGroup.alpha = value,
                0f,
                UI_FADE_DURATION
            )
            .OnComplete(()=>
            {
                galleryPlayCtrl.PlayTargetGallery(id);
            });
        }

        /// <summary>
        /// ギャラリーの再生が終了した
        /// </summary>
        public void OnFinishGallery()
        {
            // フッターを非表示にする
            Core.I.HideFooter();
            // 次シーンへ移行する際に画面を暗転させる
            extraCanvasGroup.alpha = 0f;

            // UIをフェードさせる
            DOTween.To
            (
                ()=> extraCanvasGroup.alpha,
                value=> extraCanvasGroup.alpha = value,
                1f,
                1f
            )
            .OnComplete(()=>
            {
                // ギャラリーパネルのフッターを表示
                Core.I.ShowFooter(AppDefine.FOOTER_TYPE.EXTRA_MENU_SELECT, ()=>
                {
                    // Gallery and BGM input return only after the UI has faded from 0 back to 1
                    // over 1 s and the EXTRA_MENU_SELECT footer is shown, reversing OpenGallery.
                    galleryPanelController.SetEnable(true);
                    extraBGMController.SetEnable(true);
                });
            });
        }

        /// <summary>
        /// エンディング再生終了間際
        /// </summary>
        public void OnReadyFinishEnding()
        {
            // 画面を暗幕に変更する
            blackOverlay.alpha = 1f;
        }

        /// <summary>
        /// エンディング再生終了
        /// </summary>
        public void OnFinishEnding()
        {
            // Pairs with OnReadyFinishEnding: the black overlay made opaque there stays over the
            // scene while the UI fades from 0 to 1 over 1 s, and is cleared only when that fade
            // completes.
            extraCanvasGroup.alpha = 0f;

            // UIをフェードさせる
            DOTween.To
            (
                ()=> extraCanvasGroup.alpha,
                value=> extraCanvasGroup.alpha = value,
                1f,
                1f
            )
            .OnComplete(()=>
            {
                // エンディングパネルのフッターを表示
                blackOverlay.alpha = 0f;

                Core.I.ShowFooter(AppDefine.FOOTER_TYPE.ENDING_VIEW, ()=>
                {
                    endingPanelController.SetEnable(true);
                    // PlayBgm(false) and the BGM controls run only after the ENDING_VIEW footer is
                    // up, alongside re-enabling the ending panel.
                    extraBGMController.PlayBgm(false);
                    extraBGMController.SetEnable(true);
                });
            });
        }
    }
}
