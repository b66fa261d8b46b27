/*
 * Relays the base input controller's up, down, submit, cancel and stop-input hooks to the
 * delegates given to SetCallBack. Before SetCallBack is called, the hooks do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;

using static Cymemex.Framework.InputSystemControls.SaveSlotControls;

namespace Alriria
{
    public class SaveSlotInputController : BaseInputController
    {
        private Action upSelectedEvent;
        private Action downSelectedEvent;
        private Action cancelEvent;
        private Action submitEvent;

        private Action stopInputEvent;

        /// <summary>
        /// The parameter order is up, down, submit, cancel, stop, and SaveSlotController passes its
        /// handlers in this same order.
        /// </summary>
        public void SetCallBack(Action notice_up_selected_event, Action notice_down_selected_event, Action notice_submit, Action notice_cancel, Action notice_stop_input_event)
        {
            this.upSelectedEvent = notice_up_selected_event;
            this.downSelectedEvent = notice_down_selected_event;
            this.submitEvent = notice_submit;
            this.cancelEvent = notice_cancel;
            this.stopInputEvent = notice_stop_input_event;
        }

        protected override void OnUp() { upSelectedEvent?.Invoke(); }
        protected override void OnDown() { downSelectedEvent?.Invoke(); }
        protected override void OnCancel() { cancelEvent?.Invoke(); }
        protected override void OnSubmit() { submitEvent?.Invoke(); }

        protected override void OnStopInput()
        {
            stopInputEvent?.Invoke();
        }
    }
}
