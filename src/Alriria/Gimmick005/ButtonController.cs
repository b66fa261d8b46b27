/*
 * Handles one numbered button of a code-entry puzzle. On activation it plays a sound, shows its
 * pressed sprite for a fixed time, then reports its number to the owner through OnSubmit. A
 * pressed flag blocks further activations until that report, and Initialize must run first to set
 * the number, the owner and the sprite controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cymemex.Framework;

namespace Alriria.Gimmick005
{
	public class ButtonController : MonoBehaviour, IActivatable
	{
		private float WAITING_TIME_UNTIL_NEXTPRESS = 0.3f;

		private GimmickOnOffSpriteChangeController spriteChangeController = null;
		private IGimmickSelectable iSelectable = null;
		private bool isPush = false;

		public int No { get; private set; } = 0;

		public void Initialize(int _no, IGimmickSelectable i_selectable)
		{
			No = _no;
			iSelectable = i_selectable;
			spriteChangeController = GetComponent<GimmickOnOffSpriteChangeController>();
		}

		/// <summary>
		/// The sprite stays on for WAITING_TIME_UNTIL_NEXTPRESS (0.3 s). isPush is cleared before
		/// OnSubmit, so the button can be pressed again while the owner handles the report.
		/// </summary>
		private IEnumerator WaitUnitilTheNextPressCoroutine()
		{
			spriteChangeController.SetSprite(true);
			yield return new WaitForSeconds(WAITING_TIME_UNTIL_NEXTPRESS);
			spriteChangeController.SetSprite(false);
			isPush = false;
			iSelectable.OnSubmit(No);
		}

		public void Activate(bool is_auto)
		{
			
			if (!isPush)
			{
				SingletonMonoBehaviour<Core>.I.Sound.PlaySe("SE_059", false, 0f, null);

				isPush = true;
				StartCoroutine(WaitUnitilTheNextPressCoroutine());
			}
		}

		public string GetName()
		{
			return gameObject.name;
		}

		public GameDefine.ACTIVATE_TYPE GetActivateType()
		{
			return GameDefine.ACTIVATE_TYPE.SEARCH;
		}

		public Vector2 GetPosition()
		{
			return transform.localPosition;
		}

		public void Focus(bool is_focus)
		{
		}
		public void PlayAnimation(string animation_state_name)
		{
		}
	}
}
