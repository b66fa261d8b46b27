/*
 * Runs the ending scene. On start it stops the BGM and runs the framework's TransitionOut. For a
 * BAD end it plays a staff roll with its own BGM; otherwise it returns to Title after one frame.
 * The staff-roll coroutine loads and starts the BGM, enables the Animator, waits the first state's
 * length minus the fade time, fades the BGM and changes scene. Submit skips the roll only while
 * isStafrollStart is set. On close it shows a notification for each new unlock, clears those
 * flags, saves and transitions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using Cymemex;
using Cymemex.Framework;

namespace Alriria
{
    public class StaffRollManager : SceneBase
    {
        const float BGM_FADEOUT_DURATION = 3.0f;

        OpenExtraContentsNotificator openExtraContentsNotificator;

        Animator staffrollAnimator;

        bool isStafrollStart;

        Coroutine staffrollCoroutine;

        void Awake()
        {
            openExtraContentsNotificator = GetComponentInChildren<OpenExtraContentsNotificator>(true);
            staffrollAnimator = GetComponentInChildren<Animator>(true);
            // Held off until the BGM has loaded, so the roll starts together with the music.
            staffrollAnimator.enabled = false;
            isStafrollStart = false;
        }

        // スタッフロールの終了待ち
        IEnumerator WaitForEndStaffroll()
        {
            const string bgm_id = "BGM_005";
            yield return Core.I.App.LoadBgm(() =>
            {
                Core.I.Sound.PlayBgm(bgm_id, 0.0f);
            }, bgm_id);

            staffrollAnimator.enabled = true;

            var state_info = staffrollAnimator.GetCurrentAnimatorStateInfo(0);
            // Set only once the roll is running, so submit cannot skip during BGM loading.
            isStafrollStart = true;
            // Example: a 60 s state waits 57 s, then the BGM fades over the last 3 s.
            yield return new WaitForSeconds(state_info.length - BGM_FADEOUT_DURATION);

            Core.I.Sound.StopBgm(BGM_FADEOUT_DURATION);
            yield return new WaitForSeconds(BGM_FADEOUT_DURATION);
            
            isStafrollStart = false;

            yield return null;
            ChangeScene("Title");
        }
        IEnumerator WaitForEnd()
        {
            yield return null;
            ChangeScene("Title");
        }

        public override void OnSubmit(InputAction.CallbackContext context)
        {
            // Only the press phase counts, and only during the roll, so the non-BAD path cannot be
            // skipped.
            if(!isStafrollStart || context.started == false)
            {
                return;
            }

            if(staffrollCoroutine != null)
            {
                staffrollAnimator.Play("", 0, 1.0f);
                // Stopping the coroutine keeps its own ChangeScene from running later, so the
                // scene changes once.
                StopCoroutine(staffrollCoroutine);
                staffrollCoroutine = null;
            }

            isStafrollStart = false;
            Core.I.Sound.StopBgm(0.0f);
            ChangeScene("Title");
        }

        protected override IEnumerator OnClose()
        {
            Core.I.Sound.StopBgm(0.0f);

            var game_data = Core.I.App.gameData;

            // エクストラコンテンツが解禁
            if(game_data.IsExtraOpenNow)
            {
                // Each notification is awaited in turn, so several unlocks appear one after
                // another.
                yield return openExtraContentsNotificator.Show("OPEN_EXTRA");
            }
            // 回想が解禁
            if(game_data.IsGetNewStill)
            {
                yield return openExtraContentsNotificator.Show("OPEN_STILL");
            }
            // エンディングが解禁
            if(game_data.IsGetNewEnding)
            {
                yield return openExtraContentsNotificator.Show("OPEN_ENDING");
            }
            // The flags are cleared before saving, so the same unlocks are not announced again.
            game_data.ResetExtraDataOpenFlags(true);
            
            Core.I.SaveData(false);
            yield return Core.I.TransitionIn(false);
        }

        protected override IEnumerator OnOpen()
        {
            yield break;
        }

        protected override IEnumerator OnStart()
        {
            Core.I.Sound.StopBgm(0.0f);
            yield return Core.I.TransitionOut(false);

            if(Core.I.App.gameEndType == GameDefine.END_TYPE.BAD)
            {
                // スタッフロール開始
                staffrollCoroutine = StartCoroutine(WaitForEndStaffroll());
            }
            else
            {
                // Not stored in staffrollCoroutine, and isStafrollStart stays false, so submit
                // does nothing on this path.
                StartCoroutine(WaitForEnd());
            }
        }
    }
}
