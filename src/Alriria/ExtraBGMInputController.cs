/*
 * Maps the base input controller's left-trigger press to one callback, which the BGM controller
 * uses to advance the track.
 */
using UnityEngine;
using Cymemex.Framework;

namespace Alriria
{
	public class ExtraBGMInputController : BaseInputController
	{
		private System.Action ZLSelectedEvent;

		//--------------------------------------
		public void SetCallBack(System.Action notice_zl_selected_event)
		{
			ZLSelectedEvent = notice_zl_selected_event;
		}


        //-------------------------------------------------//
        // Unity Functions
        //-------------------------------------------------//
		
        protected override void OnLeftTrigger()
		{
			ZLSelectedEvent?.Invoke();
		}
	}
}
