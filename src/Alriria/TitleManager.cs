/*
 * Drives the title scene. It registers itself as both the menu handler and the dialog handler,
 * shows the top screen or the menu depending on whether the title was visited before, and carries
 * out each menu choice. Choices that leave the scene start the button exit animations, wait
 * CHANGE_SCENE_DURATION, then stop the BGM where needed and change scene. Dialog choices hide the
 * other buttons at once, switch the footer, and open the dialog when the footer change completes.
 * Menu input stays off until the menu-selection footer is shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;
using Cymemex.Framework;
using Cymemex.Framework.Localize;

namespace Alriria
{
    public class TitleManager : SceneBase, ITitleMenu, ITitleDialog
    {
        /// <summary>
        /// Counted from when the button exit animations start. The scene action does not wait for
        /// those animations to finish.
        /// </summary>
        float CHANGE_SCENE_DURATION = 0.5f;

        const float TRANSITION_OUT_DURATION = 2.0f;

        protected override string BgmName => "BGM_006";

        [SerializeField]
        GameObject top;

        [SerializeField]
        TitleDialogController titleDialogController;

        [SerializeField]
        TitleMenuController titleMenuController;

        /// <summary>
        /// Set once the top screen is dismissed. After that this OnSubmit ignores input, and menu
        /// submits go through the menu's own input controller.
        /// </summary>
        bool isTopClose;

        IEnumerator ChangeSceneWaiting(System.Action complete_event)
        {
            yield return new WaitForSeconds(CHANGE_SCENE_DURATION);

            complete_event?.Invoke();
        }

        public override void OnSubmit(InputAction.CallbackContext context)
        {
            // TOP演出終わった後に行けるように
            if (!context.started || isTopClose)
            {
                return;
            }
            Core.I.Sound.PlaySe("SE_001", false);
            // The buttons animate in first, then the footer is shown, and only then is menu input
            // enabled.
            titleMenuController.AllEnterMenuButton(() =>
            {
                Core.I.ShowFooter(AppDefine.FOOTER_TYPE.TITLE_MENU_SELECT, () =>
                {
                    titleMenuController.SetInputEnable(true);
                });
            });
            // The top screen is hidden and focus is applied at once, while the enter animation
            // plays.
            top.SetActive(false);
            titleMenuController.Open();
            isTopClose = true;
        }

        protected override IEnumerator OnClose()
        {
            Core.I.HideFooter();
            yield return Core.I.TransitionIn(false);
        }

        protected override IEnumerator OnOpen()
        {
            yield break;
        }

        protected override IEnumerator OnStart()
        {
            titleMenuController.Initialize(this);

            titleDialogController.Initialize(this);

            // On a first visit the top screen shows with a 2 s transition. Later returns go
            // straight to the menu.
            if (Core.I.App.IsMoveToTitle)
            {
                titleMenuController.Open();

                top.SetActive(false);
                isTopClose = true;

                yield return Core.I.TransitionOut(false);
            }
            else
            {
                top.SetActive(true);

                yield return Core.I.TransitionOut(TRANSITION_OUT_DURATION);
            }

            // The menu enter animation starts only after the transition has finished.
            if (Core.I.App.IsMoveToTitle)
            {
                titleMenuController.AllEnterMenuButton(() =>
                {
                    Core.I.ShowFooter(AppDefine.FOOTER_TYPE.TITLE_MENU_SELECT, () =>
                    {
                        titleMenuController.SetInputEnable(true);

                        isTopClose = true;
                    });
                });
            }
            else
            {
                // タイトルへ遷移フラグを入れる
                Core.I.App.SetMoveToTitleFlag();
            }
        }

        public void StartNewGame()
        {
            // The other buttons and the selected one exit together. Their callbacks are null
            // because ChangeSceneWaiting times the change.
            titleMenuController.ExceptTheSelectedExitMenuButton(null);
            titleMenuController.ExitSelectedMenuButton(null);
            StartCoroutine(ChangeSceneWaiting(() =>
            {
                // The BGM fades over 1 s before InGame and Extra. SaveData and Config do not stop
                // it here.
                Core.I.Sound.StopBgm(1.0f);
                ChangeScene("InGame");
                
            }));
        }

        public void OpenContinueDialog()
        {
            // false hides the other buttons instantly while the selected one stays;
            // BackToMenuSelect reverses this with true.
            titleMenuController.ExceptTheSelectedEnterOrExitMenuButton(false);
            Core.I.ChangeFooter(AppDefine.FOOTER_TYPE.YES_NO_DIALOG, () =>
            {
                titleDialogController.Open(TitleDialog.DIALOG_TYPE.CONTINUE);
            });
        }

        public void GoToSaveDataScene()
        {
            titleMenuController.ExceptTheSelectedExitMenuButton(null);
            titleMenuController.ExitSelectedMenuButton(null);
            StartCoroutine(ChangeSceneWaiting(() =>
            {
                ChangeScene("SaveData");
            }));
        }

        public void GoToConfigScene()
        {
            titleMenuController.ExceptTheSelectedExitMenuButton(null);
            titleMenuController.ExitSelectedMenuButton(null);
            StartCoroutine(ChangeSceneWaiting(() =>
            {
                ChangeScene("Config");
            }));
        }

        public void GoToExtraScene()
        {
            titleMenuController.ExceptTheSelectedExitMenuButton(null);
            titleMenuController.ExitSelectedMenuButton(null);
            StartCoroutine(ChangeSceneWaiting(() =>
            {
                Core.I.Sound.StopBgm(1.0f);
                ChangeScene("Extra");
            }));
        }

        public void OpenQuidDialog()
        {
            titleMenuController.ExceptTheSelectedEnterOrExitMenuButton(false);
            Core.I.ChangeFooter(AppDefine.FOOTER_TYPE.YES_NO_DIALOG, () =>
            {
                titleDialogController.Open(TitleDialog.DIALOG_TYPE.QUIT);
            });
        }

        public void StartFromContinue()
        {
            // Only the selected button exits, since the others were hidden when the dialog opened.
            titleMenuController.ExitSelectedMenuButton(null);
            StartCoroutine(ChangeSceneWaiting(() =>
            {
                Core.I.Sound.StopBgm(1.0f);
                // The last saved data is loaded right before entering the game scene.
                Core.I.App.LoadLastSavedGameData();
                ChangeScene("InGame");
            }));
        }

        public void Quit()
        {
            titleMenuController.ExitSelectedMenuButton(null);
            StartCoroutine(ChangeSceneWaiting(() =>
            {
                Application.Quit();
            }));
        }

        public void BackToMenuSelect()
        {
            titleMenuController.ExceptTheSelectedEnterOrExitMenuButton(true);
            Core.I.ChangeFooter(AppDefine.FOOTER_TYPE.TITLE_MENU_SELECT, () =>
            {
                // Open reapplies the focus and disabled looks before input is re-enabled.
                titleMenuController.Open();
                titleMenuController.SetInputEnable(true);
            });
        }
    }
}
