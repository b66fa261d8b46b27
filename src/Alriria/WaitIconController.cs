/*
 * Plays the input-wait icon's Init, Wait and Hide animator states and remembers which one was last
 * requested.
 */
using Cymemex.Utils;

using System.Collections.Generic;

using UnityEngine;

namespace Alriria
{
    public class WaitIconController : MonoBehaviour
    {
        /// <summary>
        /// The values are animator state names and must match the states in the icon's controller.
        /// </summary>
        private readonly Dictionary<STATE, string> ANIMATION_NAME_BY_STATE = new Dictionary<STATE, string>()
        {
            { STATE.INIT, "Init" },
            { STATE.WAIT, "Wait" },
            { STATE.HIDE, "Hide" },
        };

        private Animator animator = default;
        private STATE state = STATE.INIT;

        /// <summary>
        /// Reflects the last SetEnable argument, whichever animation actually played.
        /// </summary>
        public bool IsEnabled { get; private set; } = false;

        private void Awake()
        {
            state = STATE.INIT;
            IsEnabled = false;

            animator = GetComponent<Animator>();
        }

        public void Initialize()
        {
            PlayAnimationByState(STATE.INIT);
        }

        public void SetEnable(bool is_on)
        {
            IsEnabled = is_on;

            // オンオフでアニメーションを再生する
            if (is_on)
            {
                PlayAnimationByState(STATE.WAIT);
            }
            else
            {
                // 待機中のときだけ非表示アニメーションを再生する
                if (state == STATE.WAIT)
                {
                    PlayAnimationByState(STATE.HIDE);
                }
            }
        }

        public void ChangeVisible(bool is_on)
        {
            gameObject.SetActive(is_on);
        }

        private void PlayAnimationByState(STATE new_state)
        {
            state = new_state;

            // The state is recorded even while the object is inactive, but nothing plays then, and
            // ChangeVisible does not replay it. So hiding after a Wait that was requested while
            // inactive still plays Hide.
            if (gameObject.activeInHierarchy)
            {
                animator.Play(ANIMATION_NAME_BY_STATE[state]);
            }
        }

        private enum STATE
        {
            INIT,
            WAIT,
            HIDE,
        }
    }
}
