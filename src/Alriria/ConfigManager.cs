/*
 * Scene controller for the config screen, serving as the manager interface for both the menu and
 * the content. On start it initializes the menu and content controllers, shows the system page and
 * enters menu selection. Menu input is enabled only when the footer callback fires after the
 * transition. A state field records whether the menu or a page has input. The back button reads it
 * to either leave for the title scene or cancel the current page.
 */
using Cymemex.Framework;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Alriria
{
    public class ConfigManager : SceneBase, IConfigMenu, IConfigContent
    {
        private enum STATE
        {
            NONE,
            MENU_SELECT,
            CONTENT_SELECT,
        }

        [SerializeField]
        private ConfigMenuController configMenuController;
        [SerializeField]
        private ConfigContentController configContentController;

        /// <summary>
        /// Stays NONE until OnStart finishes initializing, and the back button does nothing in that
        /// state.
        /// </summary>
        private STATE state = STATE.NONE;


        protected override IEnumerator OnClose()
        {
            Core.I.HideFooter();
            yield return Core.I.TransitionIn();
        }

        protected override IEnumerator OnOpen()
        {
            yield break;
        }
        protected override IEnumerator OnStart()
        {
            configMenuController.Initialize(this);
            configContentController.Initialize(this);
            // The system page opens first so that CurrentContent is set before any menu input
            // calls into it.
            OpenSystemContent();

            // State becomes MENU_SELECT before the transition and the footer finish, while menu
            // input is still off.
            state = STATE.MENU_SELECT;

            yield return Core.I.TransitionOut();

            Core.I.ShowFooter(AppDefine.FOOTER_TYPE.CONFIG_MENU_SELECT, () => { configMenuController.SetInputEnable(true); });
        }

        /// <summary>
        /// システムコンテンツを開く
        /// </summary>
        public void OpenSystemContent()
        {
            configContentController.Open(BaseConfigContent.CONTENT_TYPE.SYSTEM);
        }
        /// <summary>
        /// サウンドコンテンツを開く
        /// </summary>
        public void OpenSoundContent()
        {
            configContentController.Open(BaseConfigContent.CONTENT_TYPE.SOUND);
        }
        /// <summary>
        /// テキストコンテンツを開く
        /// </summary>
        public void OpenTextContent()
        {
            configContentController.Open(BaseConfigContent.CONTENT_TYPE.TEXT);
        }
        /// <summary>
        /// ガイドコンテンツを開く
        /// </summary>
        public void OpenGuideContent()
        {
            configContentController.Open(BaseConfigContent.CONTENT_TYPE.GUIDE);
        }

        /// <summary>
        /// コンテンツを操作可能にする
        /// </summary>
        public void EnableContent()
        {
            // TEXT, SYSTEM and SOUND share one footer and GUIDE gets its own. In every case,
            // content input and CONTENT_SELECT wait for the footer change to call back.
            switch (configContentController.CurrentContent.Type)
            {
                case BaseConfigContent.CONTENT_TYPE.TEXT:
                case BaseConfigContent.CONTENT_TYPE.SYSTEM:
                case BaseConfigContent.CONTENT_TYPE.SOUND:
                    Core.I.ChangeFooter(AppDefine.FOOTER_TYPE.CONFIG_CONTENT_SELECT, () =>
                    {
                        configContentController.SetEnable(true);
                        state = STATE.CONTENT_SELECT;
                    });
                    break;
                case BaseConfigContent.CONTENT_TYPE.GUIDE:
                    Core.I.ChangeFooter(AppDefine.FOOTER_TYPE.CONFIG_GUIDE_SELECT, () =>
                    {
                        configContentController.SetEnable(true);
                        state = STATE.CONTENT_SELECT;
                    });
                    break;
                default:
                    break;
            }
        }

        public void ReturnToTitle()
        {
            ChangeScene("Title");
        }


        /// <summary>
        /// コンフィグメニューの操作を有効にする
        /// </summary>
        public void EnableConfigMenu()
        {
            // Menu input, the redrawn cursor focus and the return to MENU_SELECT all happen inside
            // the footer callback.
            Core.I.ChangeFooter(AppDefine.FOOTER_TYPE.CONFIG_MENU_SELECT, () =>
            {
                configMenuController.SetInputEnable(true);
                configMenuController.UpdateCurrentFocus();
                state = STATE.MENU_SELECT;
            });
        }

        /// <summary>
        /// バックボタンが押されたら
        /// </summary>
        public void OnClickCloseButton()
        {
            // In CONTENT_SELECT, back goes through the content controller's cancel, which applies,
            // saves and then calls EnableConfigMenu. In MENU_SELECT it leaves for the title scene.
            switch (state)
            {
                case STATE.NONE:
                    break;
                case STATE.MENU_SELECT:
                    ReturnToTitle();
                    break;
                case STATE.CONTENT_SELECT:
                    configContentController.OnCancel();
                    break;
            }
        }
    }
}
