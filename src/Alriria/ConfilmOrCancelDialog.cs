/*
 * Base for a two-button dialog that resolves to either the abstract OnConfilm or OnCancel. Input
 * stays disabled from Awake until Open's show animation has finished. Close disables input before
 * its own animation, so no selection arrives while the dialog animates. Left and right move the
 * cursor, and submit reads the focused child button's Type to choose which action Close runs once
 * the close animation ends. Call SetIgnoreTimeScale before Open if the dialog must animate while
 * the time scale is zero.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Cymemex.UI;
using Cymemex.Framework;
using static Cymemex.Framework.InputSystemControls;
using Cymemex.Framework.AudioFunction;
using System.Collections;

namespace Alriria {
    /// <summary>肯定か否定かを選択するダイアログのクラス</summary>
    public abstract class ConfilmOrCancelDialog : MonoBehaviour, IDialogActions, IConfilmOrCancelDialog {
        /// <summary>最初から選択されているボタンのタイプ</summary>
        protected enum FIRST_SELECTED_BUTTON {
            /// <summary>
            /// The value is cast to int and used as the cursor's starting index, so it must match
            /// the order of the child DialogButtons.
            /// </summary>
            YES = 0,
            NO = 1,
        }

        [SerializeField]
        private CursorCtrl cursorCtrl = default;
        // ダイアログの表示非表示アニメーション
        [SerializeField]
        private Animator animator = default;
        [SerializeField]
        private FIRST_SELECTED_BUTTON firstSelectedButton = default;

        private DialogActions Input;
        private DialogButton[] dialogButtons;
        private bool useUnscaledTime;

        /// <summary>肯定側ボタンのアクション</summary>
        public abstract void OnConfilm();
        /// <summary>否定側ボタンのアクション</summary>
        public abstract void OnCancel();

        protected virtual void Awake() {
            Input = new DialogActions(new InputSystemControls());
            Input.SetCallbacks(this);
            Input.Disable();

            // Found once; cursor indexes point into this array, so child order decides which index
            // is which button.
            dialogButtons = GetComponentsInChildren<DialogButton>();

            useUnscaledTime = false;
        }

        public virtual void Initialize() {
            foreach (var button in dialogButtons) {
                button.OnFocusOut();
            }
            // Starts the cursor on the configured button with wrap-around enabled.
            cursorCtrl.Initialize((int)firstSelectedButton, isLoop: true, false);
        }

        /// <summary>時間経過スケール外で動作する</summary>
        public void SetIgnoreTimeScale() {
            animator.updateMode = AnimatorUpdateMode.UnscaledTime;
            useUnscaledTime = true;
        }

        /// <summary>ダイアログ表示の演出開始</summary>
        public void Open() {
            Core.I.Sound.PlaySe("SE_006");

            cursorCtrl.ResetCursor();

            animator.SetTrigger("Open");
            StartCoroutine(playAnimation(() => {
                // Input is enabled only after the open animation's length has elapsed.
                Input.Enable();
            }));
        }

        /// <summary>ダイアログ終了の演出開始</summary>
        public void Close(System.Action action) {
            Core.I.Sound.PlaySe("SE_006");

            // Disabled before the animation, so a second submit or cancel during closing does
            // nothing.
            Input.Disable();
            animator.SetTrigger("Close");

            StartCoroutine(playAnimation(() => {
                action?.Invoke();
            }));
        }

        /// <summary>
        /// Waits one frame so the animator has entered the state the trigger started, then waits
        /// out that state's length before running action. For example, a 0.5 s clip at 60 fps of
        /// scaled time takes about 30 frames.
        /// </summary>
        private IEnumerator playAnimation(System.Action action) {
            // アニメーション待ち
            yield return null;
            var stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            double wait_time = 0;
            while (wait_time < stateInfo.length) {
                // Uses unscaled time after SetIgnoreTimeScale, so the wait follows the same clock
                // as the animator's update mode.
                wait_time += useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
                yield return null;
            }
            action?.Invoke();
        }


        /// <summary>キャンセル</summary>
        public void OnCancel(InputAction.CallbackContext context) {
            if (context.started) {
                Core.I.Sound.PlaySe("SE_003");
                // The lambda calls the parameterless abstract OnCancel, not this overload.
                Close(() => OnCancel());
            }
        }

        /// <summary>選択切り替え</summary>
        public void OnSelect(InputAction.CallbackContext context) {
            if (context.started) {
                var input_vec_2d = context.ReadValue<Vector2>();

                // Purely vertical input is ignored; only the sign of x matters, so any non-zero x
                // moves the cursor one step.
                if (input_vec_2d.x == 0f) return;

                if (input_vec_2d.x < 0f) {
                    cursorCtrl.ChangeLeft();
                } else {
                    cursorCtrl.ChangeRight();
                }
            }
        }

        /// <summary>決定</summary>
        public void OnSubmit(InputAction.CallbackContext context) {
            dialogButtons[cursorCtrl.Idx].OnSelected();
            if (context.started) {
                Core.I.Sound.PlaySe("SE_002");

                // The focused button's Type, not its position, decides which action runs after
                // closing.
                switch (dialogButtons[cursorCtrl.Idx].Type) {
                    case DialogButton.BUTTON_TYPE.CONFILM:
                        Close(() => OnConfilm());
                        return;
                    case DialogButton.BUTTON_TYPE.CANCEL:
                        Close(() => OnCancel());
                        return;
                }
            }
        }
    }
}
