/*
 * Forwards up, down, submit and cancel from the base input controller to callbacks set by the
 * extra menu. Missing callbacks are skipped, and presses before SetCallBack runs do nothing.
 */
using UnityEngine;

namespace Alriria
{
	public class ExtraMenuInputController : BaseInputController
	{
		private System.Action upSelectedEvent;
		private System.Action downSelectedEvent;

		private System.Action cancelEvent;
		private System.Action submitEvent;

		//--------------------------------------
		public void SetCallBack(System.Action notice_up_selected_event, System.Action notice_down_selected_event, System.Action notice_submit, System.Action notice_cancel)
		{
			upSelectedEvent = notice_up_selected_event;
			downSelectedEvent = notice_down_selected_event;

			submitEvent = notice_submit;
			cancelEvent = notice_cancel;
		}


        //--------------------------------------
        protected override void OnUp()
        {
            upSelectedEvent?.Invoke();
        }

        protected override void OnDown()
        {
            downSelectedEvent?.Invoke();
        }

        protected override void OnCancel()
        {
            cancelEvent?.Invoke();
        }

        protected override void OnSubmit()
        {
            submitEvent?.Invoke();
        }
    }
}
