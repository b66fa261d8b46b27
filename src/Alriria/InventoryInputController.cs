/*
 * Turns Input System actions into plain C# events for the item box menus. Submit and cancel fire
 * once when the press starts. A direction fires once when either stick axis first passes 0.6, and
 * while it stays held, Update asks the nested LongPressCounter each frame whether to repeat that
 * direction. Awake builds the action map and registers this object for its callbacks, and OnEnable
 * and OnDisable switch the map on and off. The counter's BeginLongPressInput flag links the two
 * paths: OnSelect sets it after the first step, Update works only while it is set, and release,
 * submit, cancel or re-enabling clear it.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using Cymemex.Framework;
using static Cymemex.Framework.InputSystemControls;

namespace Alriria {
	/// <summary>
	/// アイテムボックスの入力操作
	/// </summary>
	public class InventoryInputController : MonoBehaviour, IInventoryActions
	{
		/// <summary>上選択で発火 </summary>
		public System.Action UpSelectedEvent = null;
		/// <summary>下選択で発火 </summary>
		public System.Action DownSelectedEvent = null;
		/// <summary>左選択で発火 </summary>
		public System.Action LeftSelectedEvent = null;
		/// <summary>右選択で発火 </summary>
		public System.Action RightSelectedEvent = null;
		/// <summary>決定で発火 </summary>
		public System.Action SubmitEvent = null;
		/// <summary>キャンセルで発火 </summary>
		public System.Action CancelEvent = null;
		/// <summary>タイピング停止通知で発火 </summary>
		public System.Action StopTypingEvent = null;
		
		/// <summary>入力操作 </summary>
		private InventoryActions input;
		/// <summary>十字ボタン長押しの判定クラス</summary>
		private LongPressCounter longPressCounter;
		/// <summary>スティックの入力ベクトル</summary>
		private Vector2 inputVector;
		
		/// <summary>入力を判定として扱うしきい値</summary>
		private float INPUT_JUDGMENT_THRESHOLD = 0.6f;

		/// <summary>
		/// Runs before OnEnable, which needs both objects. SetCallbacks routes the map's actions to
		/// OnSubmit, OnCancel and OnSelect on this instance.
		/// </summary>
		private void Awake() {
			longPressCounter = new LongPressCounter();
			input = new InventoryActions(new InputSystemControls());
			input.SetCallbacks(this);
		}

		private void OnEnable() {
			// Clears hold timing left from before the component was disabled, so re-enabling never
			// resumes a repeat halfway through.
			longPressCounter.Initialize();
			input.Enable();
		}

		private void OnDisable() {
			input.Disable();
		}

		private void Update() {
			//NOTE: 更新中にInputが消えることを考慮
			if (inputVector.Equals(Vector2.zero) || longPressCounter.BeginLongPressInput == false) return;

			// Each check counts only when the axis has its sign, so left and right never both fire
			// in one frame. A held diagonal can still fire one horizontal and one vertical event
			// in the same frame.
			if (longPressCounter.PressLeft(inputVector.x))  LeftSelectedEvent?.Invoke();
			if (longPressCounter.PressRight(inputVector.x)) RightSelectedEvent?.Invoke();
			if (longPressCounter.PressDown(inputVector.y))  DownSelectedEvent?.Invoke();
			if (longPressCounter.PressUp(inputVector.y))    UpSelectedEvent?.Invoke();
		}
		
		//------------------------------------------------------------
		// 実装するインターフェース
		//------------------------------------------------------------
		/// <summary>
		/// 決定ボタン
		/// </summary>
		/// <param name="context"></param>
		public void OnSubmit(InputAction.CallbackContext context) {
			// `started` comes once per press. Resetting the counter stops a direction held across
			// the submit from repeating.
			if (context.started) {
				longPressCounter.Initialize();
				SubmitEvent?.Invoke();
			}
		}
		
		/// <summary>
		/// キャンセルボタン
		/// </summary>
		/// <param name="context"></param>
		public void OnCancel(InputAction.CallbackContext context) {
			if (context.started) {
				longPressCounter.Initialize();
				CancelEvent?.Invoke();
			}
		}
		
		/// <summary>
		/// 十字ボタン
		/// </summary>
		/// <param name="context"></param>
		public void OnSelect(InputAction.CallbackContext context) {
			// `performed` comes on value changes, not every frame, so steps repeated while held
			// come only from Update.
			if (context.performed) {
				inputVector = context.ReadValue<Vector2>();
				
				// NOTE: X軸 -> Y軸 の処理順序で行うと、斜め入力判定が優先される
				if (Mathf.Abs(inputVector.x) > INPUT_JUDGMENT_THRESHOLD && longPressCounter.BeginLongPressInput == false) {
					// Setting the flag here also blocks the vertical branch below. For example,
					// (0.7, 0.7) fires only RightSelectedEvent. Later performed events fire
					// nothing until a release resets the flag.
					longPressCounter.BeginLongPress();
					if (inputVector.x < 0) LeftSelectedEvent?.Invoke();
					else                   RightSelectedEvent?.Invoke();
				}
				// The comparison is strict, so an axis of exactly 0.6 does not count as a step.
				if (Mathf.Abs(inputVector.y) > INPUT_JUDGMENT_THRESHOLD && longPressCounter.BeginLongPressInput == false) {
					longPressCounter.BeginLongPress();
					if (inputVector.y < 0) DownSelectedEvent?.Invoke();
					else                   UpSelectedEvent?.Invoke();
				}
			}
			else if (context.canceled) {
				// A zero vector makes Update return at once from the next frame on.
				inputVector = Vector2.zero;
				// The stop notice is sent only when the directional action is released, not for
				// submit or cancel.
				StopTypingEvent?.Invoke();
				longPressCounter.Initialize();
			}
		}
		
		//------------------------------------------------------------
		// 内部クラス
		//------------------------------------------------------------
		/// <summary>
		/// 長押し判定をベクトル(上下左右)で判定するクラス
		/// </summary>
		private class LongPressCounter
		{
			/// <summary>長押しと認める経過時間 </summary>
			const float LONG_PRESS_THRESHOLD = 0.5f;
			/// <summary>長押し完了時の発火間隔 </summary>
			const float LONG_PRESS_ACTION_INTERVAL = 0.1f;
			
			/// <summary>入力フレーム数(上) </summary>
			private float upInputTime;
			/// <summary>入力ホールド時のフレーム数(上) </summary>
			private float keepUpInputTime;
			/// <summary>入力フレーム数(下) </summary>
			private float downInputTime;
			/// <summary>入力ホールド時のフレーム数(下) </summary>
			private float keepDownInputTime;
			/// <summary>入力フレーム数(左) </summary>
			private float leftInputTime;
			/// <summary>入力ホールド時のフレーム数(左) </summary>
			private float keepLeftInputTime;
			/// <summary>入力フレーム数(右) </summary>
			private float rightInputTime;
			/// <summary>入力ホールド時のフレーム数(右) </summary>
			private float keepRightInputTime;

			/// <summary>長押しでの入力判定が開始されたかどうか </summary>
			public bool BeginLongPressInput { get; private set; } = false;

			//------------------------------------------------------------
			public void Initialize() {
				// Zeroes all eight timers and the flag. Called on enable, submit, cancel and
				// directional release.
				upInputTime         = 0;
				keepUpInputTime     = 0;
				downInputTime       = 0;
				keepDownInputTime   = 0;
				leftInputTime       = 0;
				keepLeftInputTime   = 0;
				rightInputTime      = 0;
				keepRightInputTime  = 0;
				BeginLongPressInput = false;
			}

			/// <summary>
			/// 長押し判定の開始
			/// </summary>
			public void BeginLongPress() => BeginLongPressInput = true;

			/// <summary>
			/// 左入力の長押しになるかの判定
			/// </summary>
			public bool PressLeft(float input_value) {
				// NOTE: 値が負の時が左入力
				if (input_value >= 0) return false;
				
				// Each direction keeps its own pair of timers, so time held left does not count
				// toward right.
				return ProcPress(ref leftInputTime, ref keepLeftInputTime);
			}
			
			/// <summary>
			/// 右入力の長押しになるかの判定
			/// </summary>
			public bool PressRight(float input_value) {
				// NOTE: 値が正の時が右入力
				if (input_value <= 0) return false;
				
				return ProcPress(ref rightInputTime, ref keepRightInputTime);
			}
			
			/// <summary>
			/// 上入力の長押しになるかの判定
			/// </summary>
			public bool PressUp(float input_value) {
				// NOTE: 値が正の時が上入力
				if (input_value <= 0) return false;
				
				return ProcPress(ref upInputTime, ref keepUpInputTime);
			}
			
			/// <summary>
			/// 下入力の長押しになるかの判定
			/// </summary>
			public bool PressDown(float input_value) {
				// NOTE: 値が負の時が下入力
				if (input_value >= 0) return false;
				
				return ProcPress(ref downInputTime, ref keepDownInputTime);
			}

			/// <summary>
			/// 長押し処理
			/// </summary>
			private bool ProcPress(ref float input_time, ref float keep_input_time) {
				// Timers hold seconds, since they add Time.deltaTime on every Update while that
				// direction is held. After 0.5 s, keep_input_time also grows until it reaches 0.1
				// s. The call that sees this returns true and zeroes it. At 60 fps, the first
				// repeat comes about 0.6 s into the hold, then roughly every seven frames, because
				// the firing call adds no time.
				input_time += Time.deltaTime;
				
				// 長押し時間に達しているかどうか
				if (input_time >= LONG_PRESS_THRESHOLD) {
					// 長押し中の実行判定を指定フレーム間隔で行う
					if (keep_input_time >= LONG_PRESS_ACTION_INTERVAL) {
						// 長押し時の経過時間をリセット
						keep_input_time = 0f;
						return true;
					}

					keep_input_time += Time.deltaTime;
				}

				return false;
			}
		}
	}
}
