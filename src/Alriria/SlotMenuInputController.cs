/*
 * Adapts the base controller's up, down, submit and cancel hooks to four callbacks supplied
 * through SetCallBack. A hook whose callback is unset does nothing. Submit comes before cancel in
 * the parameter list, unlike the field order, so passing arguments by position must follow that
 * order.
 */
using System;
using UnityEngine;

using Cymemex.Framework;

namespace Alriria
{
    public class SlotMenuInputController : BaseInputController
    {
        Action upSelectedEvent;
        Action downSelectedEvent;
        Action cancelEvent;
        Action submitEvent;

        public void SetCallBack(Action notice_up_selected_event, Action notice_down_selected_event, Action notice_submit, Action notice_cancel)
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
