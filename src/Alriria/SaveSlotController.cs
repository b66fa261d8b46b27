/*
 * Manages the list of ten save slots. It builds the buttons, plays the entrance and exit through
 * SlotAnimController, and turns up, down, submit and cancel input into cursor moves, scrolling and
 * calls on the ISaveSlot owner. Initialize must run first. Show hides the real buttons while the
 * animated copies fly in, and the callback given during Initialize then enables input and reveals
 * the real buttons. Holding up or down repeats the move, driven from Update by timers that
 * OnStopInput resets.
 */
using DG.Tweening;
using DarkTonic.MasterAudio;
using Cymemex.Framework;
using Cymemex.UI;

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Serialization;

namespace Alriria
{
    public class SaveSlotController : MonoBehaviour
    {
        private enum SLOT_GIMMICK_TYPE
        {
            LARGE = 0,
            MEDIUM,
            SMALL
        }

        [SerializeField] private GameObject saveSlotPrefab;

        [SerializeField] private SaveSlotScrollController scrollController;

        [SerializeField] private BlurUiController cursorUi;

        /// <summary>
        /// Seconds a direction must be held before auto-repeat starts, and the spacing between
        /// repeated moves.
        /// </summary>
        private float PRESS_JUDGE_THRESHOLD = 0.5f;
        private float PRESS_MOVE_THRESHOLD = 0.1f;

        private CursorCtrl cursorCtrl;
        private SaveSlotInputController input;
        private SlotAnimController animController;
        private ISaveSlot iManagerInterface;

        private List<SaveSlotButton> saveSlotButtons;

        /// <summary>
        /// How many slots on each side of the cursor get a look graded by distance.
        /// </summary>
        private int SLOT_GIMMICK_RANGE = 3;

        private bool isUpPress;
        private bool isDownPress;
        private float pressJudgeTimer;
        private float pressMoveTimer;

        private float BLUR_DURATION = 1.5f;
        private float BLUR_MIN_TRANSMITTANCE = 0.15f;
        private bool isCallFromSavedataScene;

        void Awake()
        {
            cursorCtrl = GetComponentInChildren<CursorCtrl>(true);
            input = GetComponent<SaveSlotInputController>();
            saveSlotButtons = new List<SaveSlotButton>();
        }

        public void Initialize(ISaveSlot i_manager_interface, bool is_call_from_savedata_scene)
        {
            iManagerInterface = i_manager_interface;

            isCallFromSavedataScene = is_call_from_savedata_scene;

            input.Initialize();
            input.SetCallBack(OnUpEvent, OnDownEvent, OnSubmitEvent, OnCancel, OnStopInput);

            // Ten slots are built. Each index i loads save data i and is labelled i + 1.
            for (int i = 0; i < 10; i++)
            {
                var obj = Instantiate(saveSlotPrefab, cursorCtrl.transform, false);

                GameData.GameSaveData data = Core.I.App.gameData.Load(i);

                var saveSlotButton = obj.GetComponent<SaveSlotButton>();
                saveSlotButton.Initialize(i + 1, data);
                saveSlotButtons.Add(saveSlotButton);

                //ここで一旦オフにしておく（次のアニメーション制御で見やすくするため）
                saveSlotButton.SetActive(false);
            }

            animController = GetComponentInChildren<SlotAnimController>();
            // The animation controller flies its copies toward these world positions, so the real
            // buttons' positions are captured here.
            var position_list = saveSlotButtons.Select(x => x.transform.position).ToList();
            animController.Initialize(saveSlotPrefab, position_list, () =>
            {
                // Runs when the entrance animation finishes. Input comes back on and the real
                // buttons appear, the first focused and the rest in the farthest look. The cursor
                // and scroll then return to the top before the neighbours of slot 0 are restyled.
                SetEnable(true);

                //各セーブボタンを起動する
                foreach (var button in saveSlotButtons)
                {
                    button.SetActive(true);

                    //もし最初の要素だけなら、入力可能にしておく
                    if(saveSlotButtons.First() == button)
                    {
                        button.SetFocus(false, true);
                    }
                    else
                    {
                        button.SetNextToThree(false);
                    }
                }

                cursorCtrl.ResetCursor();
                scrollController.ResetPos();
                UpdateNextSlots(false);
            });

            cursorUi.Initialize(BLUR_MIN_TRANSMITTANCE, BLUR_DURATION, -1);

            cursorCtrl.Initialize(0, true);
            cursorCtrl.SetLayout(1, saveSlotButtons.Count);
            scrollController.Initialize();

            // Input and the cursor image stay off until the entrance animation's callback enables
            // them.
            SetEnable(false);
        }

        public void Show()
        {
            foreach (var slot in saveSlotButtons)
            {
                // The real buttons are hidden so only the animated copies show during the
                // entrance.
                slot.SetActive(false);
            }

            animController.Show();
        }

        public void Hide(Action complete_event)
        {
            //スロットを見えなくする
            foreach (var slot in saveSlotButtons)
            {
                slot.SetActive(false);
            }

            SetEnable(false);

            //ボタンの座標を記録する
            var position_list = saveSlotButtons.Select(x => x.transform.position).ToList();
            //アニメーションで戻す
            animController.Hide(complete_event, position_list, cursorCtrl.Idx);
        }

        public void UpdateSaveSlot(int idx)
        {
            //セーブデータのロード
            GameData.GameSaveData data = Core.I.App.gameData.Load(idx);
            // idx indexes both the save data and the button list, so it is zero-based, one less
            // than the slot number shown.
            saveSlotButtons[idx].Reflect(data);
        }

        void Update()
        {
            // Hold-to-repeat: once a move has set a press flag, the judge timer runs. After 0.5
            // seconds the move timer runs, and each time it passes 0.1 seconds another move fires
            // and the timer restarts. Up wins if both flags are set.
            if (isUpPress || isDownPress)
            {
                pressJudgeTimer += Time.deltaTime;
            }

            if (pressJudgeTimer > PRESS_JUDGE_THRESHOLD)
            {
                pressMoveTimer += Time.deltaTime;

                if (pressMoveTimer > PRESS_MOVE_THRESHOLD )
                {
                    if (isUpPress)
                    {
                        OnUpEvent();
                        pressMoveTimer = 0f;
                    }
                    else
                    {
                        OnDownEvent();
                        pressMoveTimer = 0f;
                    }
                }
            }
        }

        public void SetEnable(bool value)
        {
            cursorUi.SetImageEnable(value);
            input.SetEnable(value);
        }


        private void UpdateNextSlots(bool is_play_anim)
        {
            // Distance 1 from the cursor maps to LARGE, 2 to MEDIUM and 3 to SMALL. For cursor 4
            // that restyles slots 3 and 5, then 2 and 6, then 1 and 7, skipping indices off either
            // end.
            var current_idx = cursorCtrl.Idx;
            for (int i = 0; i < SLOT_GIMMICK_RANGE; i++)
            {
                var pre_idx = current_idx - (i + 1);

                if (pre_idx >= 0)
                {
                    switch((SLOT_GIMMICK_TYPE)i)
                    {
                        case SLOT_GIMMICK_TYPE.LARGE:
                            saveSlotButtons[pre_idx].SetNextToOne(is_play_anim);
                            break;
                        case SLOT_GIMMICK_TYPE.MEDIUM:
                            saveSlotButtons[pre_idx].SetNextToTow(is_play_anim);
                            break;
                        case SLOT_GIMMICK_TYPE.SMALL:
                            saveSlotButtons[pre_idx].SetNextToThree(is_play_anim);
                            break;
                    }
                }

                var next_idx = current_idx + (i + 1);

                if (next_idx < saveSlotButtons.Count)
                {
                    switch((SLOT_GIMMICK_TYPE)i)
                    {
                        case SLOT_GIMMICK_TYPE.LARGE:
                            saveSlotButtons[next_idx].SetNextToOne(is_play_anim);
                            break;
                        case SLOT_GIMMICK_TYPE.MEDIUM:
                            saveSlotButtons[next_idx].SetNextToTow(is_play_anim);
                            break;
                        case SLOT_GIMMICK_TYPE.SMALL:
                            saveSlotButtons[next_idx].SetNextToThree(is_play_anim);
                            break;
                    }
                }
            }
        }

        public void OnUpEvent()
        {
            // Moves only when the cursor is not already on the first slot. The press flag is set
            // only when the cursor actually moved, so a hold that starts at the top never begins
            // repeating.
            if (cursorCtrl.Idx > 0)
            {                
                cursorCtrl.ChangeUp();
                scrollController.ScrollUp();
                isUpPress = true;
                UpdateNextSlots(true);
            }
        }

        public void OnDownEvent()
        {
            if (cursorCtrl.Idx < saveSlotButtons.Count - 1)
            {
                cursorCtrl.ChangeDown();
                scrollController.ScrollDown();
                isDownPress = true;
                UpdateNextSlots(true);
            }
        }

        public void OnSubmitEvent()
        {
            var is_empty = saveSlotButtons[cursorCtrl.Idx].IsEmpty;
            // From the save data scene an empty slot cannot be chosen. Otherwise the owner opens
            // its menu and this list stops taking input.
            if (isCallFromSavedataScene && is_empty) return;

            iManagerInterface.OpenMenu(cursorCtrl.Idx);
            SetEnable(false);
            
        }

        public void OnCancel()
        {
            iManagerInterface.Cancel();
        }

        public void OnStopInput()
        {
            // Clearing the flags and timers ends any repeat in progress.
            isUpPress = false;
            isDownPress = false;
            pressJudgeTimer = 0f;
            pressMoveTimer = 0f;
        }
    }
}
