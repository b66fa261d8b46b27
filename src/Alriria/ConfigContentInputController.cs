/*
 * Turns the base input controller's up, down, left, right, cancel and stop-input hooks into six
 * stored callbacks supplied by the content controller. Each hook uses a null-conditional invoke,
 * so input that arrives before SetCallBack is ignored.
 */
using Cymemex;
using UnityEngine;

using System;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;

namespace Alriria
{
    public class ConfigContentInputController : BaseInputController
    {
        private System.Action upSelectedEvent;
        private System.Action downSelectedEvent;
        private System.Action leftSelectedEvent;
        private System.Action rightSelectedEvent;
        private System.Action cancelEvent;
        private System.Action stopTypingEvent;

        /// <summary>
        /// Argument order fixes the mapping: the fifth argument becomes the cancel action and the
        /// sixth the stop-typing action. A later call replaces all six.
        /// </summary>
        public void SetCallBack(System.Action notice_up_selected_event, System.Action notice_down_selected_event,
            System.Action notice_left_selected_event, System.Action notice_right_selected_event,
            System.Action notice_cancel, System.Action notice_stoptyping)
        {
            this.upSelectedEvent = notice_up_selected_event;
            this.downSelectedEvent = notice_down_selected_event;
            this.leftSelectedEvent = notice_left_selected_event;
            this.rightSelectedEvent = notice_right_selected_event;
            this.cancelEvent = notice_cancel;
            this.stopTypingEvent = notice_stoptyping;
        }

        protected override void OnUp()
        {
            this.upSelectedEvent?.Invoke();
        }

        protected override void OnDown()
        {
            this.downSelectedEvent?.Invoke();
        }

        protected override void OnLeft()
        {
            this.leftSelectedEvent?.Invoke();
        }

        protected override void OnRight()
        {
            this.rightSelectedEvent?.Invoke();
        }

        protected override void OnCancel()
        {
            this.cancelEvent?.Invoke();
        }

        /// <summary>
        /// The base stop-input hook is passed on under the stop-typing name that the pages use.
        /// </summary>
        protected override void OnStopInput()
        {
            this.stopTypingEvent?.Invoke();
        }
    }
}
