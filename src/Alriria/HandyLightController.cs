/*
 * Drives the hand-held light, which rides on a character bone, switches on and off, tilts its beam
 * with the stick and reports nearby light-reactive objects. Stick input only sets an acceleration;
 * Update folds it into a smoothed angle in [-1, 1] and sends it out as a rate in [0, 1]. Trigger
 * callbacks keep a table of overlapping ReactLight colliders with their distances. While the light
 * is lit, the nearest distance is reported through NotifyInteractableTarget. Turning the light off
 * disables its input.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using Cymemex.Framework;
using static Cymemex.Framework.InputSystemControls;
using Cymemex.Utils;

namespace Alriria
{
	/// <summary>
	/// 懐中電灯の操作コントローラー.
	/// </summary>
	public class HandyLightController : MonoBehaviour, IHandyLightActions, IPosable
	{
		private const string		LIGHT_BONE_NAME			= "bone_light";
		private const int			INTERACT_TARGET_CAPACITY= 20;
		private const float			LIGHT_BLINK_INTERVAL	= 0.1f;
		private const float			LIGHT_ANGLE_APPLY_LERP_RATE = 0.2f;

		[SerializeField, CustomLabel("ライトボーンの検索先")]
		Transform lightBornSearchTarget;

		[SerializeField, CustomLabel("ライト加速度の比重")]
		float lightAngleAccelRate = 0.25f;

		HandyLightActions input;				// キャラクターの操作.
		LightSwitcher lightComp;				// ライトのオンオフを管理するコンポーネント.
		Coroutine lightBlinkCoroutine;

		/// <summary>
		/// Entries are kept even while the light is off, so switching it on can report a target at
		/// once.
		/// </summary>
		Dictionary<Collider2D, float> inStayInteractableTargetList;	// 光に当たっている相互性持ちのコライダーとキャラまでの距離のリスト　＊キー＝コライダー.
        /// <summary>
        /// Sent with every target notification as the reference range; it is 0 when the object has
        /// no BoxCollider2D.
        /// </summary>
        float detectRangeMax;								// 判定距離（＊コライダーのX幅）

		float lightAngleAcceleration;						// ライトの角度加速度.
		float currentLightAngle;							// ライトの現在角度.

		public System.Action<bool, float, float> NotifyInteractableTarget;
		public System.Action<float>	SendLightAngleRate;

		public bool LightActivation	{ get; private set; }


		/// <summary>
		/// 初期化前処理
		/// </summary>
		void Awake()
		{
			inStayInteractableTargetList = new Dictionary<Collider2D, float>(INTERACT_TARGET_CAPACITY);

			input = new HandyLightActions(new InputSystemControls());
			input.SetCallbacks(this);

			lightComp	= GetComponentInChildren<LightSwitcher>(true);

			var search_range_col = GetComponent<BoxCollider2D>();
			detectRangeMax = search_range_col != null ? search_range_col.size.x : 0.0f;

			// Parenting to the bone and zeroing the local pose makes the light follow the bone's
			// animation.
			var bone = lightBornSearchTarget.FindRecursive(LIGHT_BONE_NAME);
			transform.SetParent(bone);
			transform.localPosition		= Vector3.zero;
			transform.localRotation		= Quaternion.identity;
		}
		void OnDestroy()
		{
			if(lightBlinkCoroutine != null)
			{
				StopCoroutine(lightBlinkCoroutine);
				lightBlinkCoroutine	= null;
			}
			input.Disable();
		}

		void Update()
		{
			if(LightActivation && input.enabled)
			{
				ChangeAngle();
			}
		}

		public void Initialize()
		{
			lightComp.ChangeType(LightSwitcher.TYPE.RED_MASK);

			ChangeTurnOnorOff(false, false);
			input.Disable();
			ResetAngle();
			inStayInteractableTargetList.Clear();
		}
		
		/// <summary>
		/// ライトの向きを変更する.
		/// </summary>
		public void ChangeDirection(bool is_left)
		{
			if(is_left)
			{
				lightComp.ChangeType(LightSwitcher.TYPE.BLUE_MASK);
			}
			else
			{
				lightComp.ChangeType(LightSwitcher.TYPE.RED_MASK);
			}
		}

		/// <summary>
		/// ライトを任意の角度に変更を強制する.
		/// </summary>
		public void ForceChangeAngle(float rate)
		{
			lightAngleAcceleration		= 0.0f;
			// Maps a 0..1 rate to the internal -1..1 angle; for example, rate 0.75 gives 0.5.
			// Leftover acceleration is cleared, and no rate is sent until the next ChangeAngle or
			// ResetAngle.
			currentLightAngle			= (rate - 0.5f) * 2.0f;
		}

		/// <summary>
		/// ライトのオンオフを切り替える.
		/// </summary>
		public void ChangeTurnOnorOff(bool is_on, bool is_operatable)
		{
			lightComp.SetEnable(is_on);

			LightActivation		= is_on;
			if (is_on)
			{
				// When not operatable the light is lit but cannot be tilted, because Update
				// changes the angle only while input is enabled.
				if (is_operatable)
				{
					input.Enable();
				}
				else
				{
					input.Disable();
				}

				// Reports a target that was already in the beam before the light came on.
				if(inStayInteractableTargetList.Count > 0)
				{
					NotifyInteractableTarget?.Invoke(true, GetMinInteractableTargetDistance(), detectRangeMax);
				}
			}
			else
			{
				input.Disable();
				// -1 marks that no distance is available.
				NotifyInteractableTarget?.Invoke(false, -1.0f, detectRangeMax);
			}
		}

		/// <summary>
		/// ライトの角度をリセットする.
		/// </summary>
		public void ResetAngle()
		{
			lightAngleAcceleration	= 0.0f;
			currentLightAngle		= 0.0f;
			// A centred angle of 0 is sent as rate 0.5.
			SendLightAngleRate?.Invoke((currentLightAngle + 1.0f) * 0.5f);
		}

		public void SetOperatable(bool is_on)
		{
			if (is_on)
			{
				input.Enable();
			}
			else
			{
				input.Disable();
			}
		}

		/// <summary>
		/// ライトを暗転・点灯させる.
		/// </summary>
		public void Blink(System.Action complete_callback)
        {
			// With the light off there is nothing to blink, so the callback runs at once.
			if (!LightActivation)
            {
				complete_callback();
				return;
            }
			// Stopping a running blink means its complete_callback is never called.
			if (lightBlinkCoroutine != null)
			{
				StopCoroutine(lightBlinkCoroutine);
				lightBlinkCoroutine = null;
			}

			lightBlinkCoroutine = StartCoroutine(ProcBlink(complete_callback));
        }

		/// <summary>
		/// ライトを操作把握の角度に変更する.
		/// </summary>
		void ChangeAngle()
		{
			// Each frame the target moves by the acceleration, and the angle eases 20% of the way
			// toward it. From 0 with acceleration 0.25, the target is 0.25, the angle becomes 0.05
			// and the sent rate is (0.05 + 1) * 0.5 = 0.525.
			float next_val				= Mathf.Clamp(currentLightAngle + lightAngleAcceleration, -1.0f, 1.0f);
			currentLightAngle			= Mathf.Lerp(currentLightAngle, next_val, LIGHT_ANGLE_APPLY_LERP_RATE);
			SendLightAngleRate?.Invoke((currentLightAngle + 1.0f) * 0.5f);
		}

		/// <summary>
		/// Five 0.1 s waits, about 0.5 s in all, alternate off and on so the light ends lit before
		/// complete_callback runs.
		/// </summary>
		System.Collections.IEnumerator ProcBlink(System.Action complete_callback)
        {
			// 1回目
			lightComp.SetEnable(false);
			yield return new WaitForSeconds(LIGHT_BLINK_INTERVAL);
			lightComp.SetEnable(true);
			yield return new WaitForSeconds(LIGHT_BLINK_INTERVAL);
			lightComp.SetEnable(false);
			yield return new WaitForSeconds(LIGHT_BLINK_INTERVAL);
			// 2回目
			lightComp.SetEnable(true);
			yield return new WaitForSeconds(LIGHT_BLINK_INTERVAL);
			lightComp.SetEnable(false);
			yield return new WaitForSeconds(LIGHT_BLINK_INTERVAL);
			// 3回目
			lightComp.SetEnable(true);

			complete_callback();
		}

		/// <summary>
		/// 今のライト位置から一番近いインタラクト対象の距離を取る.
		/// </summary>
		float GetMinInteractableTargetDistance()
        {
			// Returns float.MaxValue for an empty table, but both callers reach it only with at
			// least one entry.
			float dist = float.MaxValue;
			foreach(var data in inStayInteractableTargetList)
            {
				if(dist > data.Value)
                {
					dist = data.Value;
                }
            }
			return dist;
        }

		/// <summary>
		/// ポーズ開始
		/// </summary>
		public void Pause()
		{
			SetOperatable(false);
		}

		/// <summary>
		/// ポーズ解除
		/// </summary>
		public void Resume()
		{
			SetOperatable(true);
		}

        public void OnMove(InputAction.CallbackContext context)
        {
			// Only the vertical axis is used, and the value persists until the next OnMove, so a
			// held stick keeps moving the angle every frame.
			lightAngleAcceleration	= context.ReadValue<Vector2>().y * lightAngleAccelRate;
        }

		/// <summary>
		/// 接触イベント（光）
		/// </summary>
		public void OnTriggerStay2D(Collider2D collision)
		{
			if(!collision.tag.Equals("ReactLight"))
            {
				return;
            }

			// The distance is refreshed on every stay callback, so the reported nearest target
			// follows moving objects.
			float dist = Vector2.Distance(transform.position, collision.transform.position);
			if (inStayInteractableTargetList == null)
			{
				return;
			}
			if (inStayInteractableTargetList.ContainsKey(collision))
            {
				inStayInteractableTargetList[collision]	= dist;
			}
			else
            {
				inStayInteractableTargetList.Add(collision, dist);			
			}

			// Targets are tracked while dark but reported only while lit.
			if (!LightActivation)
            {
				return;
            }
			NotifyInteractableTarget?.Invoke(true, GetMinInteractableTargetDistance(), detectRangeMax);
		}

		/// <summary>
		/// 接触終了イベント（光）
		/// </summary>
		public void OnTriggerExit2D(Collider2D collision)
		{
			if(!collision.tag.Equals("ReactLight"))
            {
				return;
            }

			if (inStayInteractableTargetList.ContainsKey(collision))
			{
				inStayInteractableTargetList.Remove(collision);
				// Clearing is reported only when the last tracked target leaves, whether or not
				// the light is on.
				if(inStayInteractableTargetList.Count == 0)
                {
					NotifyInteractableTarget?.Invoke(false, -1.0f, detectRangeMax);
				}
			}
		}
	}
}
