/*
 * Plays the entrance and exit of the save slot list with its own ten copies of the slot button,
 * placed under this object. Show styles the copies as a stack, slides and rotates this parent into
 * place, then flies each copy to the real buttons' positions. When the first copy arrives it hides
 * them all and calls the completion event given to Initialize. Hide does the reverse: the copies
 * start at the real positions and gather at the parent's origin, and the parent rotates back
 * before the caller's event runs. Initialize must come before Show or Hide.
 */
using DG.Tweening.Core;
using DG.Tweening;
using DarkTonic.MasterAudio;
using Cymemex.Framework;

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Serialization;

namespace Alriria
{
    public class SlotAnimController : MonoBehaviour
    {
        [SerializeField] private Vector3 parentTargetPos;

        /// <summary>
        /// Z rotation of the parent when hidden. When shown it is 0.
        /// </summary>
        private readonly float PARENT_ANGLE = 70f;
        /// <summary>
        /// Time into the parent animation at which the show callback fires, before the 0.3-second
        /// parent move ends, so the slots start flying early.
        /// </summary>
        private readonly float SHOW_SLOT_DELAY = 0.2f;
        private readonly float PARENT_ANIM_DURATION = 0.3f;
        private readonly float SLOT_MOVE_DURATION = 0.3f;

        private List<SaveSlotButton> saveSlotButtons;
        private List<Vector3> targetPosList;
        private Action showCompleteEvent;

        private int SLOT_GIMMICK_RANGE = 3;


        Sequence showCloseSequence;

        private Vector3 parentFirstPos;

        /// <summary>
        /// Unlike SaveSlotController's enum this one starts with TOP, so each value equals the
        /// distance from the focused slot.
        /// </summary>
        private enum SLOT_GIMMICK_TYPE
        {
            TOP = 0,
            LARGE,
            MEDIUM,
            SMALL
        }

        public void Initialize(GameObject slot_prefab, List<Vector3> pos_list, Action complete_event)
        {
            showCompleteEvent = complete_event;
            targetPosList = pos_list;
            parentFirstPos = transform.localPosition;
            
            saveSlotButtons = new List<SaveSlotButton>();

            for (int i = 0; i < 10; i++)
            {
                var obj = Instantiate(slot_prefab, transform, false);
                // Each new copy goes first among its siblings, which leaves slot 0 last and so
                // drawn above the others.
                obj.transform.SetAsFirstSibling();
                GameData.GameSaveData data = Core.I.App.gameData.Load(i);

                var saveSlotButton = obj.GetComponent<SaveSlotButton>();
                saveSlotButton.Initialize(i + 1, data);
                saveSlotButtons.Add(saveSlotButton);
            }
        }

        public void Show()
        {
            for (int i = 0; i < saveSlotButtons.Count; i++)
            {
                var button = saveSlotButtons[i];
                button.OnFocusOut();

                // Index 0 is focused, indices 1 to 3 get the LARGE, MEDIUM and SMALL looks, and
                // every later index gets the same look as index 3.
                switch((SLOT_GIMMICK_TYPE)i)
                {
                    case SLOT_GIMMICK_TYPE.TOP:
                        button.SetFocus(false, true);
                        break;
                    case SLOT_GIMMICK_TYPE.LARGE:
                        button.SetNextToOne(true);
                        break;
                    case SLOT_GIMMICK_TYPE.MEDIUM:
                        button.SetNextToTow(true);
                        break;
                    case SLOT_GIMMICK_TYPE.SMALL:
                        button.SetNextToThree(true);
                        break;
                    default:
                        button.SetNextToThree(true);
                        break;
                }
            }

            UpdateSlot();

            ProcParentShowHideAnim(true, () =>
            {
                // Shared by every move tween's callback, so only the first tween to finish hides
                // the copies and fires the completion event.
                var isMoveFinish = false;
                for (int i = 0; i < saveSlotButtons.Count; i++)
                {
                    //移動させる
                    saveSlotButtons[i].transform.DOMove(targetPosList[i], SLOT_MOVE_DURATION).SetEase(Ease.Linear)
                        .OnComplete(() => {
                        if (!isMoveFinish)
                            {
                                isMoveFinish = true;

                                foreach (var button in saveSlotButtons)
                                {
                                    button.SetActive(false);
                                }

                                showCompleteEvent?.Invoke();
                            }
                        });
                }
            });
        }

        public void Hide(Action complete_event, List<Vector3> button_pos_list, int cursor_idx)
        {
            // The cursor slot is raised to draw on top during the exit. Its sibling index is saved
            // so it can be restored after the parent closes.
            var topButton = saveSlotButtons[cursor_idx];
            int childIdx = topButton.transform.GetSiblingIndex();
            topButton.transform.SetAsLastSibling();

            for (int i = 0; i < saveSlotButtons.Count; i++)
            {
                var button = saveSlotButtons[i];
                // Copies start exactly where the real buttons are, which SaveSlotController hides
                // before calling.
                button.transform.position = button_pos_list[i];
                if (i == cursor_idx)
                {
                    button.SetFocus(false, true);
                }
                else
                {
                    button.SetNextToThree(true);
                    button.OnFocusOut();
                }
            }

            // Restyles the neighbours of the cursor slot, replacing the SMALL look set above.
            UpdateNextSlots(cursor_idx);
            UpdateSlot();

            // As in Show, only the first slot move to finish starts the parent's closing
            // animation.
            var isSlotMoveFinish = false;
            for (int i = 0; i < saveSlotButtons.Count; i++)
            {
                var button = saveSlotButtons[i];
                button.SetFocus(true, i == cursor_idx);
                //移動させる
                button.transform.DOLocalMove(Vector3.zero, SLOT_MOVE_DURATION).SetEase(Ease.Linear)
                    .OnComplete(() => {
                        if (!isSlotMoveFinish)
                        {
                            isSlotMoveFinish = true;

                            ProcParentShowHideAnim(false, () =>
                            {
                                topButton.transform.SetSiblingIndex(childIdx);

                                complete_event?.Invoke();
                            });
                        }
                    });


            }
        }

        private void ProcParentShowHideAnim(bool is_show, Action complete_event)
        {
            // Any running parent sequence is killed first, so two show/hide animations never fight
            // over the transform.
            if (showCloseSequence != null)
            {
                showCloseSequence.Kill();
                showCloseSequence = null;
            }

            var angle = transform.eulerAngles;
            // Showing levels the parent and moves it to parentTargetPos. Hiding tilts it to 70
            // degrees and moves it back to the position saved in Initialize.
            angle.z = is_show ? 0 : PARENT_ANGLE;


            showCloseSequence = DOTween.Sequence()
                .Append(transform.DOLocalRotate(angle, PARENT_ANIM_DURATION))
                .Join(transform.DOLocalMove(is_show ? parentTargetPos : parentFirstPos, PARENT_ANIM_DURATION))
                .InsertCallback(SHOW_SLOT_DELAY, () => {

                    // The show callback fires at 0.2 seconds, partway through the animation. The
                    // hide callback waits for the whole sequence in OnComplete.
                    if (is_show)
                    {
                        complete_event?.Invoke();
                    }
                })
                .OnComplete(() => {
                    if (!is_show)
                    {
                        complete_event?.Invoke();
                    }
                })
                .Play();
        }

        private void UpdateSlot()
        {
            for (var i = 0; i < saveSlotButtons.Count; i++)
            {
                // Every copy is activated and refreshed from current save data, so Show and Hide
                // reflect saves made since Initialize.
                GameData.GameSaveData data = Core.I.App.gameData.Load(i);
                var button = saveSlotButtons[i];

                button.SetActive(true);

                button.Reflect(data);
            }
        }

        private void UpdateNextSlots(int _idx)
        {
            var current_idx = _idx;
            for (int i = 0; i < SLOT_GIMMICK_RANGE; i++)
            {
                var pre_idx = current_idx - (i + 1);

                if (pre_idx >= 0)
                {
                    // Shifting by one matches this enum's TOP-first order, so distance 1 is LARGE.
                    // For cursor 4, slots 3 and 5 become LARGE, 2 and 6 MEDIUM, and 1 and 7 SMALL,
                    // with indices off either end skipped.
                    switch ((SLOT_GIMMICK_TYPE)(i + 1))
                    {
                        case SLOT_GIMMICK_TYPE.LARGE:
                            saveSlotButtons[pre_idx].SetNextToOne(false);
                            break;
                        case SLOT_GIMMICK_TYPE.MEDIUM:
                            saveSlotButtons[pre_idx].SetNextToTow(false);
                            break;
                        case SLOT_GIMMICK_TYPE.SMALL:
                            saveSlotButtons[pre_idx].SetNextToThree(false);
                            break;
                    }
                }

                var next_idx = current_idx + (i + 1);

                if (next_idx < saveSlotButtons.Count)
                {
                    switch ((SLOT_GIMMICK_TYPE)(i + 1))
                    {
                        case SLOT_GIMMICK_TYPE.LARGE:
                            saveSlotButtons[next_idx].SetNextToOne(false);
                            break;
                        case SLOT_GIMMICK_TYPE.MEDIUM:
                            saveSlotButtons[next_idx].SetNextToTow(false);
                            break;
                        case SLOT_GIMMICK_TYPE.SMALL:
                            saveSlotButtons[next_idx].SetNextToThree(false);
                            break;
                    }
                }
            }
        }
    }
}
