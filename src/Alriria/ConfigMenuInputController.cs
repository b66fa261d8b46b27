/*
 * Maps the base input controller's up, down, submit and cancel hooks onto four callbacks supplied
 * by the menu controller. Hooks fire nothing until SetCallBack has run.
 */
using UnityEngine;

using Cymemex;
using System;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;

namespace Alriria
{
    public class ConfigMenuInputController : BaseInputController
    {
        private System.Action upSelectedEvent;
        private System.Action downSelectedEvent;
        private System.Action cancelEvent;
        private System.Action submitEvent;

        /// <summary>
        /// The third argument is submit and the fourth is cancel, the reverse of the field order.
        /// Each call replaces all four callbacks.
        /// </summary>
        public void SetCallBack(System.Action notice_up_selected_event, System.Action notice_down_selected_event,
            System.Action notice_submit, System.Action notice_cancel)
        {
            this.upSelectedEvent = notice_up_selected_event;
            this.downSelectedEvent = notice_down_selected_event;
            this.submitEvent = notice_submit;
            this.cancelEvent = notice_cancel;
        }

        protected override void OnUp()
        {
            this.upSelectedEvent?.Invoke();
        }

        protected override void OnDown()
        {
            this.downSelectedEvent?.Invoke();
        }

        protected override void OnCancel()
        {
            this.cancelEvent?.Invoke();
        }

        protected override void OnSubmit()
        {
            this.submitEvent?.Invoke();
        }
    }
}
