/*
 * Forwards the six inputs (up, down, left, right, submit, cancel) from the base input controller
 * to callbacks set by the gallery panel. A missing callback is skipped, so unset directions do
 * nothing.
 */
using UnityEngine;

namespace Alriria
{
	public class GalleryPanelInputController : BaseInputController
	{
		private System.Action upSelectedEvent;
		private System.Action downSelectedEvent;

		private System.Action leftSelectedEvent;
		private System.Action rightSelectedEvent;

		private System.Action cancelEvent;
		private System.Action submitEvent;

		//--------------------------------------
		public void SetCallBack(System.Action notice_up_selected_event, System.Action notice_down_selected_event,
                                System.Action notice_left_selected_event, System.Action notice_right_selected_event,
                                System.Action notice_submit_event, System.Action notice_cancel)
		{
			upSelectedEvent = notice_up_selected_event;
			downSelectedEvent = notice_down_selected_event;

			leftSelectedEvent = notice_left_selected_event;
			rightSelectedEvent = notice_right_selected_event;

			submitEvent = notice_submit_event;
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

        protected override void OnLeft()
        {
            leftSelectedEvent?.Invoke();
        }

        protected override void OnRight()
        {
            rightSelectedEvent?.Invoke();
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
