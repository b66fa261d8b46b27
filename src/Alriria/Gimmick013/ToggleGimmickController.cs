/*
 * Runs a puzzle made of the key toggles under this object. Submitting a key flips it and every key
 * in its link list. When all keys are on, it disables them, opens both doors and, after the gate
 * sound, clears the gimmick. Initialize must run first, to collect the child keys and give each
 * its index. The cursor is disabled for the whole flip and comes back only from the selected key's
 * completion callback when the keys are not yet all on.
 */
using UnityEngine;
using Cymemex.Framework;

namespace Alriria.Gimmick013
{
    public class ToggleGimmickController : MonoBehaviour, IGimmickSelectable
    {
        [SerializeField]
        Animator leftDoorAnim;
        [SerializeField]
        Animator rightDoorAnim;

        KeyToggleController[] keyToggleControllers;

        IGimmickController iGimmickController;

        public void Initialize(IGimmickController i_gimmick_controller)
        {
            iGimmickController = i_gimmick_controller;

            keyToggleControllers = this.GetComponentsInChildren<KeyToggleController>();

            for (int idx = 0; idx < keyToggleControllers.Length; idx++)
            {
                keyToggleControllers[idx].Initialize(idx, this);
            }
        }

        public void OnFocus(int idx)
        {
        }

        public void OnFocusOut(int idx)
        {
        }

        public void OnSubmit(int idx)
        {
            // 入力制御を一時的に無効にする
            iGimmickController.DisableCursor();

            var keyToggleData = keyToggleControllers[idx];
            // 変更と連鎖してるものを変更する
            keyToggleData.ChangeState(() => {
                // 全部ONか
                var is_all_on = true;
                // This check relies on the linked keys, flipped below, already being updated when
                // the selected key's sound callback runs.
                foreach(var data in keyToggleControllers)
                {
                    if(data.IsOn == false)
                    {
                        is_all_on = false;
                        break;
                    }
                }
                if(is_all_on)
                {
                    foreach(var data in keyToggleControllers)
                    {
                        data.Disable();
                    }
                    // ゲート開く音
                    Core.I.Sound.PlaySe("SE_073_02", false, 0, (track) => {
                        // 操作を封印する
                        iGimmickController.Clear();
                    });
                    // The door triggers fire right away, while Clear waits for the gate sound to
                    // finish.
                    leftDoorAnim.SetTrigger("Open");
                    rightDoorAnim.SetTrigger("Open");
                }
                else
                {
                    // 入力制御を戻す
                    iGimmickController.EnableCursor();
                }
            });

            // 連鎖するものを変更
            foreach(var data in keyToggleData.LinkList)
            {
                // Linked keys get a null callback, so only the selected key's completion decides
                // the outcome. Example: key 0 off, linking key 1 off; after a submit on key 0 both
                // are on.
                data.ChangeState(null);
            }
        }
    }
}
