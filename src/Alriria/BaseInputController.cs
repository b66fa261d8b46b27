/*
 * Turns out-of-game input actions into one-shot menu hooks that subclasses override. Awake creates
 * the action set and registers this component as its callback target, but does not enable it.
 * Initialize or SetEnable(true) enables it, and OnDestroy disables it again. Submit, cancel and
 * left trigger fire their hook once, on the started phase. Directional input is edge-triggered
 * through the isStickInput latch, so a held stick produces one move until it is released.
 */
using UnityEngine;
using Cymemex.Framework;
using UnityEngine.InputSystem;
using static Cymemex.Framework.InputSystemControls;
using Cymemex.Framework.AudioFunction;

namespace Alriria {
	public abstract class BaseInputController : MonoBehaviour, Cymemex.Framework.InputSystemControls.IOutGameActions {
        /// <summary>
        /// Magnitude a stick axis must exceed to count as a press; with 0.6, a reading of 0.5 is
        /// treated as neutral.
        /// </summary>
        private float INPUT_JUDGMENT_THRESHOLD = 0.6f;
        /// <summary>アナログスティックを操作済みかどうか</summary>
        private bool isStickInput = false;

        /// <summary>入力アクション</summary>
        private OutGameActions input;

        private void Awake() {
            // 入力生成
            input = new OutGameActions(new Cymemex.Framework.InputSystemControls());
            // Registering this object routes each action's callbacks to the public context
            // overloads below.
            input.SetCallbacks(this);
        }

        /// <summary>インプットの有効化設定、及び内部情報の初期化</summary>
        public void Initialize() {
            // Clears the latch so a stick still held from an earlier session does not block the
            // first move.
            isStickInput = false;
            input.Enable();
        }

        /// <summary>インプットの有効化設定</summary>
        /// <param name="value">有効化ならtrue。</param>
        public void SetEnable(bool value) {
            if (value) {
                input.Enable();
            } else {
                input.Disable();
            }
        }

        /// <summary>
        /// Empty by default, so subclasses override only the hooks they need; the public context
        /// overloads call them.
        /// </summary>
        protected virtual void OnUp() { }
        protected virtual void OnDown() { }
        protected virtual void OnLeft() { }
        protected virtual void OnRight() { }
        protected virtual void OnSubmit() { }
        protected virtual void OnCancel() { }
        protected virtual void OnLeftTrigger() { }
        protected virtual void OnStopInput() { }

        /// <summary>キャンセル</summary>
        public void OnCancel(InputAction.CallbackContext context) {
            if (context.started) {
                // The sound plays before the subclass hook runs.
                Core.I.Sound.PlaySe("SE_003");

                OnCancel();
            }
        }

        /// <summary>方向選択</summary>
        public void OnSelect(InputAction.CallbackContext context) {
            if (context.performed) {
                var input_vec_2d = context.ReadValue<Vector2>();
                // The x axis is checked first, so a diagonal such as (0.7, 0.9) fires OnRight, not
                // OnUp.
                if (Mathf.Abs(input_vec_2d.x) > INPUT_JUDGMENT_THRESHOLD) {
                    if (isStickInput != true) {
                        if (input_vec_2d.x < 0) {
                            OnLeft();
                        } else {
                            OnRight();
                        }
                        isStickInput = true;
                    }
                } else if (Mathf.Abs(input_vec_2d.y) > INPUT_JUDGMENT_THRESHOLD) {
                    if (isStickInput != true) {
                        if (input_vec_2d.y < 0) {
                            OnDown();
                        } else {
                            OnUp();
                        }
                        isStickInput = true;
                    }
                } else {
                    // Both axes inside the threshold count as a release: the latch resets and
                    // OnStopInput runs on every such performed event.
                    isStickInput = false;
                    OnStopInput();
                }
            }
            if (context.canceled) {
                // When the action ends, the latch also resets, so OnStopInput can run here even
                // after the branch above already called it.
                isStickInput = false;
                OnStopInput();
            }
        }

        /// <summary>決定</summary>
        public void OnSubmit(InputAction.CallbackContext context) {
            if (context.started) {
                OnSubmit();
            }
        }

        public void OnLeftTrigger(InputAction.CallbackContext context) {
            if (context.started) {
                OnLeftTrigger();
            }
        }

        /// <summary>終了</summary>
        private void OnDestroy() {
            input.Disable();
        }
    }
}
