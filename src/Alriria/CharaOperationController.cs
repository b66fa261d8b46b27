/*
 * Turns Input System player actions into simple callbacks for the character. Movement is
 * dead-zoned into a mostly digital horizontal rate plus a strong vertical push that requests going
 * back or to the front. Each button press is forwarded through its own Notify delegate. Input
 * flows only while the action map is enabled, which SetOperatable, Pause and Resume toggle and
 * IsOperatable reports.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using Cymemex.Framework;
using static Cymemex.Framework.InputSystemControls;
using Cymemex.Utils;

namespace Alriria
{
	/// <summary>
	/// キャラ操作コントローラー.
	/// </summary>
	public class CharaOperationController : BaseOperationController, IPlayerActions
	{
		private const float INPUT_Y_THRESHOLD_FOR_GOTO_BACK = 0.8f;
		private const float INPUT_Y_THRESHOLD_FOR_GOTO_FRONT = -0.8f;
		/// <summary>
		/// Horizontal magnitude at or below 0.2 counts as no input, and above 0.5 it snaps to ±1.
		/// Values between stay analog unless moveState is RUNAWAY.
		/// </summary>
		private const float MOVE_START_THRESHOLD = 0.2f;
		private const float MOVE_FULL_SPEED_THRESHOLD = 0.5f;

		/// <summary>
		/// プレイヤー入力.
		/// </summary>
		PlayerActions playerInput;

		/// <summary>
		/// 現段階ではそのキーのdown時処理.
		/// </summary>
		public System.Action NotifyActivate;
		public System.Action NotifyCancel;
		public System.Action<bool> NotifyIntoAction;
		public System.Action NotifyChangeChara;
		public System.Action NotifyLightOnOff;
		public System.Action NotifyOpenMenu;
		public System.Action NotifyRequestReturnToTitle;

		/// <summary>
		/// オペレーター状態.
		/// </summary>
		public override bool IsOperatable { get { return playerInput.enabled; } }

		/// <summary>
		/// 初期化前処理
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			// New action maps start disabled, so no callback reaches this object until
			// SetOperatable(true) or Resume enables it.
			playerInput = new PlayerActions(new InputSystemControls());
			playerInput.SetCallbacks(this);
		}

		public void SetOperatable(bool is_on)
		{
			if (is_on)
			{
				playerInput.Enable();
			}
			else
			{
				playerInput.Disable();
			}
		}
		void OnDestroy()
		{
			playerInput.Disable();
		}

		/// <summary>
		/// ポーズ開始
		/// </summary>
		public override void Pause()
		{
			base.Pause();

			playerInput.Disable();
		}

		/// <summary>
		/// ポーズ解除
		/// </summary>
		public override void Resume()
		{
			base.Resume();

			// Enables input regardless of an earlier SetOperatable(false), so a pause and resume
			// leaves the controller operable.
			playerInput.Enable();
		}

		public void OnMove(InputAction.CallbackContext context)
		{
			moveInputVector = context.ReadValue<Vector2>();

			float x_abs_val = Mathf.Abs(moveInputVector.x);
			// Example: x = 0.15 becomes 0, and x = -0.7 becomes -1. x = 0.35 stays 0.35, but
			// becomes 1 while running away.
			if (x_abs_val <= MOVE_START_THRESHOLD)
			{
				moveInputVector.x = 0.0f;
			}
			else if (x_abs_val > MOVE_FULL_SPEED_THRESHOLD)
			{
				moveInputVector.x = (moveInputVector.x > 0.0f) ? 1 : -1;
			}
			else if(moveState == CharacterParameter.MOVE_STATE.RUNAWAY)
            {
				moveInputVector.x = (moveInputVector.x > 0.0f) ? 1 : -1;
			}	
			if (Mathf.Abs(moveInputVector.y) <= MOVE_START_THRESHOLD)
			{
				moveInputVector.y = 0.0f;
			}
			// Applied after the dead zones, so a disabled move zeroes both axes and also
			// suppresses the back/front request below.
			if (isDisableMove)
			{
				moveInputVector.x = moveInputVector.y = 0.0f;
			}

			if (!context.canceled)
			{
				if (moveInputVector.y > INPUT_Y_THRESHOLD_FOR_GOTO_BACK || moveInputVector.y < INPUT_Y_THRESHOLD_FOR_GOTO_FRONT)
				{
					NotifyIntoAction?.Invoke(moveInputVector.y > INPUT_Y_THRESHOLD_FOR_GOTO_BACK);
				}
			}
			
			// Only the horizontal magnitude is sent, so the value lies in [0, 1] and the direction
			// is dropped.
			NotifyMoveRate?.Invoke(Math.Abs(moveInputVector.x));
		}

		public void OnInterract(InputAction.CallbackContext context)
		{
			if (context.started)
			{
				NotifyActivate?.Invoke();
			}
		}

		public void OnCancel(InputAction.CallbackContext context)
		{
			if (context.started)
            {
				NotifyCancel?.Invoke();
            }
		}

		public void OnChangeCharaNext(InputAction.CallbackContext context)
		{
			// Fires only when the control reads as pressed and its value reaches 1.0, so a partly
			// pressed analog control does not switch characters.
			if (context.ReadValueAsButton() && context.ReadValue<float>() >= 1.0f)
			{
				NotifyChangeChara?.Invoke();
			}
		}

		public void OnSwitchLight(InputAction.CallbackContext context)
		{
			if (context.started)
			{
				NotifyLightOnOff?.Invoke();
			}
		}

		public void OnOpenMenu(InputAction.CallbackContext context)
		{
			if (context.started)
            {
				NotifyOpenMenu?.Invoke();
            }
		}

		public void OnReturnToTitle(InputAction.CallbackContext context)
		{
			if (context.started)
			{
				NotifyRequestReturnToTitle?.Invoke();
			}
		}
	}
}
