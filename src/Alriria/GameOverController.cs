/*
 * Drives the game-over screen. Awake hides the canvas and stops the animator, and StartEffect
 * shows the screen and plays the intro in a coroutine. The effect ends either when the wait runs
 * out or when Submit skips it, and both paths meet in ProcAfterCompleteEffect, which turns input
 * off, shows the game-over footer and fires the stored callback, then clears it. Initialize
 * returns the screen to its hidden state.
 */
using DG.Tweening.Core;
using DG.Tweening;
using Cymemex.Framework;
using static Cymemex.Framework.InputSystemControls;

using System;
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;
using static AppDefine;

namespace Alriria
{
    public class GameOverController : MonoBehaviour, IGameOverActions
    {
        private readonly string EFFECT_START_NAME = "In";
        private readonly string EFFECT_FINISH_STATE = "Loop";
        private const float TO_FINISH_INTERVAL = 5f;

        private Canvas uiCanvas;
        private CanvasGroup canvasGroup;
        private Animator animator;

        private Coroutine effectCoroutine;
        private Action completeCallback;

        private GameOverActions input;

        void Awake()
        {
            // Registers this object to receive the game-over action callbacks, so OnSubmit is
            // called once the actions are enabled.
            input = new GameOverActions(new InputSystemControls());
            input.SetCallbacks(this);
            animator = this.GetComponentInChildren<Animator>();
            animator.enabled = false;

            canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = 0f;

            uiCanvas = GetComponent<Canvas>();
            uiCanvas.enabled = false;
        }

        public void Initialize(GameDefine.GAMEOVER_EFFECT effect_type)
        {
            input.Disable();

            canvasGroup.alpha = 0f;
            uiCanvas.enabled = false;
            animator.enabled = false;
        }

        public void StartEffect(Action complete_callback)
        {
            completeCallback = complete_callback;
            effectCoroutine = StartCoroutine(ProcEffect());
        }

        IEnumerator ProcEffect()
        {
            uiCanvas.enabled = true;
            canvasGroup.alpha = 1f;
            animator.enabled = true;
            animator.Play(EFFECT_START_NAME);
            // Waiting one frame lets the Play call take effect, so the state info read below
            // belongs to the intro state. It also keeps input off until the effect has begun.
            yield return null;
            input.Enable();

            //ステートが終わるまで待つ
            var anim_info = animator.GetCurrentAnimatorStateInfo(0);
            yield return new WaitForSeconds(anim_info.length);

            //一定時間待つ
            yield return new WaitForSeconds(TO_FINISH_INTERVAL);

            // Cleared before completing, so a later Submit finds no running effect and cannot
            // complete it a second time.
            effectCoroutine = null;
            ProcAfterCompleteEffect();
        }

        void ProcAfterCompleteEffect()
        {
            input.Disable();
            Core.I.ShowFooter(FOOTER_TYPE.GAMEOVER);
            completeCallback?.Invoke();
            completeCallback = null;
        }

        public void OnSubmit(InputAction.CallbackContext context)
        {
            if (context.started && effectCoroutine != null)
            {
                StopCoroutine(effectCoroutine);
                effectCoroutine = null;
                // Skipping jumps the animator to the loop state and completes at once, instead of
                // waiting for the intro length plus the five-second interval.
                animator.Play(EFFECT_FINISH_STATE);
                ProcAfterCompleteEffect();
            }
        }
    }
}
