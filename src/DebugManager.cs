/*
 * Handles the standard input action callbacks for a debug screen, where only the select action
 * does work, keeping its state in bit 1 of inputBit while every other handler is empty. It holds
 * references to the variable, scenario and map lists, an in-game manager, an action set and a
 * canvas group, none of which are read here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using static Cymemex.Framework.InputSystemControls;
using Alriria;

public class DebugManager : MonoBehaviour, IStandardActions
{
	DebugVariableList variableList;
	DebugScenarioList scenarioList;
	DebugMapList mapList;
	InGameManager inGameMngr;

	StandardActions input;
	uint inputBit = 0;

	CanvasGroup canvasGroup;

	public void OnCancel(InputAction.CallbackContext context) { }

	public void OnLeftstick(InputAction.CallbackContext context) { }

	public void OnLShoulder(InputAction.CallbackContext context) { }

	public void OnLTrigger(InputAction.CallbackContext context) { }

	public void OnRightStick(InputAction.CallbackContext context) { }

	public void OnRShoulder(InputAction.CallbackContext context) { }

	public void OnRTrigger(InputAction.CallbackContext context) { }

	public void OnSelect(InputAction.CallbackContext context)
	{
		// キーアップのとき
		if (context.canceled)
		{
			// Release flips bit 1 (value 2) with XOR, so after a press set it to 1 this returns it
			// to 0.
			inputBit ^= 0b00000010;
		}
		// キーダウン入力
		else
		{
			// Press sets bit 1 with OR and leaves other bits untouched, so repeated presses keep
			// it at 1.
			inputBit |= 0b00000010;
		}
	}

	public void OnStart(InputAction.CallbackContext context) { }

	public void OnSubmit(InputAction.CallbackContext context) { }

	public void OnXButton(InputAction.CallbackContext context) { }

	public void OnYButton(InputAction.CallbackContext context) { }
}
