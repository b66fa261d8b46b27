/*
 * Slides a result lamp vertically: down by SLIDE_VALUE for a right digit, up for a wrong one, and
 * back to zero when the entry resets.
 */
using UnityEngine;
using DG.Tweening;

namespace Alriria.Gimmick005
{
	public class LampController : MonoBehaviour
	{
		//演出（秒数）
		private readonly float SLIDE_VALUE = 0.72f;
		private readonly float SLIDE_DURATION = 0.1f;

		public void Initialize()
        {
			transform.SetLocalPositionY(0);
		}

		public void SetNormal()
        {
			transform.DOLocalMoveY(0, SLIDE_DURATION);
		}

		public void SetCorrectAnswer()
        {
			transform.DOLocalMoveY(-SLIDE_VALUE, SLIDE_DURATION);
        }
        public void SetIncorrectAcswer()
        {
			transform.DOLocalMoveY(SLIDE_VALUE, SLIDE_DURATION);
		}
	}
}
