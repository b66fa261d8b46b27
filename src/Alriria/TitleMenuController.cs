/*
 * Builds and runs the title menu. Initialize wires the input callbacks and gathers the child
 * buttons in hierarchy order. It enables CONTINUE and LOAD only when save data exists and EXTRA
 * only when extras are opened, then sizes the cursor to the buttons and starts with input off. A
 * submit maps the cursor index into titleButtons, records that button as selectedButton, disables
 * input and hands the choice to the manager. The show and hide helpers run a callback after an
 * animation length read at the end of the frame.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Cymemex;
using Cymemex.UI;
using Cymemex.Framework;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections;
using UnityEngine.Rendering;

namespace Alriria
{
    /// <summary>
    /// タイトル用のメニュー制御クラス
    /// </summary>
    public class TitleMenuController : MonoBehaviour
    {
        CursorCtrl cursorCtrl;

        TitleInputController input;

        ITitleMenu iManagerInterface;

        TitleMenuButton[] titleButtons;

        /// <summary>
        /// Null until the first submit. Until then the Except helpers skip no button, and
        /// ExitSelectedMenuButton needs a submit first.
        /// </summary>
        TitleMenuButton selectedButton;

        public void Initialize(ITitleMenu i_manager_interface)
        {
            input = GetComponent<TitleInputController>();

            cursorCtrl = GetComponentInChildren<CursorCtrl>();

            iManagerInterface = i_manager_interface;

            input.Initialize();
            input.SetCallBack(OnUpEvent, OnDownEvent, OnSubmitEvent);

            titleButtons = GetComponentsInChildren<TitleMenuButton>();

            // Read once so CONTINUE, LOAD and the starting cursor all use the same answer.
            var is_save_data_available = Core.I.App.gameData.IsSaveDataAvailable();

            // セーブデータ読み込みの可否によって表示するボタンを決める
            var continue_menu = titleButtons.FirstOrDefault(x => x.Type == TitleMenuButton.BUTTON_TYPE.CONTINUE);
            // CONTINUE, LOAD, EXTRA and QUIT must each exist among the children, since the lookups
            // are used without null checks.
            continue_menu.SetEnable(is_save_data_available);

            var load_menu = titleButtons.FirstOrDefault(x => x.Type == TitleMenuButton.BUTTON_TYPE.LOAD);
            load_menu.SetEnable(is_save_data_available);

            // エクストラコンテンツのオープンの可否によって表示するボタンを決める
            var extra_menu = titleButtons.FirstOrDefault(x => x.Type == TitleMenuButton.BUTTON_TYPE.EXTRA);
            extra_menu.SetEnable(Core.I.App.gameData.IsExtraOpened());

            // QUIT is activated whatever its state in the scene.
            titleButtons
                .FirstOrDefault(x => x.Type == TitleMenuButton.BUTTON_TYPE.QUIT)
                .gameObject.SetActive(true);

            // Sized from titleButtons.Length. Submit and Open index titleButtons with
            // cursorCtrl.Idx, so the cursor's indices must follow the array order.
            cursorCtrl.SetLayout(1, titleButtons.Length);

            SetInputEnable(false);

            foreach(var button in titleButtons)
            {
                button.Initialize(false);
            }
            // The cursor starts at the first button, then moves to CONTINUE when save data exists.
            cursorCtrl.Initialize(0, false);

            if(is_save_data_available)
            {
                cursorCtrl.SetSelectableCursor(continue_menu);
            }
        }

        public void AllEnterMenuButton(Action complete_event)
        {
            foreach(var menu in titleButtons)
            {
                menu.Show();
            }

            StartCoroutine(AnimWaitiong(complete_event, () =>
            {
                // The first button's animation length is used as the wait for all of them.
                return titleButtons[0].GetAnimationLength();
            }));
        }

        public void ExceptTheSelectedEnterOrExitMenuButton(bool is_show)
        {
            foreach(var menu in titleButtons)
            {
                // The selected button keeps its current look.
                if(selectedButton == menu)
                {
                    continue; 
                }

                if (is_show)
                {
                    menu.MomentShow();
                }
                else
                {
                    menu.MomentHide();
                }
            }
        }

        public void ExceptTheSelectedExitMenuButton(Action complete_event)
        {
            foreach(var menu in titleButtons)
            {
                if(selectedButton == menu)
                {
                    continue; 
                }
                menu.Hide();
            }

            StartCoroutine(AnimWaitiong(complete_event, () =>
            {
                return titleButtons[0].GetAnimationLength();
            }));
        }

        public void ExitSelectedMenuButton(Action complete_event)
        {
            selectedButton.Submit();

            // Passed as a delegate, so the length is read after the frame ends rather than at the
            // call.
            StartCoroutine(AnimWaitiong(complete_event, () =>
            {
                return selectedButton.GetAnimationLength();
            }));
        }

        public void SetInputEnable(bool value)
        {
            input.SetEnable(value);
        }

        public void Open()
        {
            foreach (var item in titleButtons)
            {
                if(item.IsEnable)
                {
                    // Matched by Type rather than by reference, so any button sharing the cursor's
                    // type is focused.
                    if(item.Type == titleButtons[cursorCtrl.Idx].Type)
                    {
                        item.OnFocus();
                    }
                    else
                    {
                        item.OnFocusOut();
                    }
                }
                else
                {
                    // Disabled buttons get the disabled look wherever the cursor is.
                    item.OnDisabled();
                }
            }
        }

        IEnumerator AnimWaitiong(Action complete_event, Func<float> get_anim_length)
        {
            yield return new WaitForEndOfFrame();
            // Example: a length of 0.8 invokes complete_event about 0.8 s after the end of the
            // frame.
            float wait_time = get_anim_length();
            yield return new WaitForSeconds(wait_time);

            complete_event?.Invoke();
        }

        public void OnUpEvent()
        {
            cursorCtrl.ChangeUp();
        }

        public void OnDownEvent()
        {
            cursorCtrl.ChangeDown();
        }

        public void OnSubmitEvent()
        {
            cursorCtrl.Submit();
            // Input goes off at once so a second submit cannot start another action. Only the
            // manager turns it back on.
            SetInputEnable(false);
            
            // Recorded before the manager call, because the manager's exit and hide helpers read
            // it.
            selectedButton = titleButtons[cursorCtrl.Idx];
            switch (selectedButton.Type)
            {
                case TitleMenuButton.BUTTON_TYPE.NEWGAME:
                    // ゲームを始めるを選択

                    iManagerInterface.StartNewGame();
                    break;
                case TitleMenuButton.BUTTON_TYPE.CONTINUE:
                    // 続きから始めるを選択

                    iManagerInterface.OpenContinueDialog();
                    break;
                case TitleMenuButton.BUTTON_TYPE.LOAD:
                    // データロードを選択

                    iManagerInterface.GoToSaveDataScene();
                    break;
                case TitleMenuButton.BUTTON_TYPE.CONFIG:
                    // 環境設定を選択
                    
                    iManagerInterface.GoToConfigScene();
                    break;
                case TitleMenuButton.BUTTON_TYPE.EXTRA:
                    // エクストラを選択
                    iManagerInterface.GoToExtraScene();
                    break;
                case TitleMenuButton.BUTTON_TYPE.QUIT:
                    // おわるを選択

                    iManagerInterface.OpenQuidDialog();
                    break;
            }
        }
    }
}
