/*
 * Moves one assembly piece. While grabbed it follows a tracked transform with a fixed offset and a
 * forced z, and on release or cancel it snaps to a position given by its
 * AdsorptionJudgmentController. It also rotates in 90° steps and checks its own rotation and
 * placement. On Light-tagged triggers it calls the flicker controller's StartAddition when
 * entering and StartSubtraction when leaving. Initialize must run before use, and the followed
 * transform comes from trigger contacts.
 */
using UnityEngine;
using DG.Tweening;
using Cymemex.Framework;

namespace Alriria.Gimmick011
{
	public class PieceController : MonoBehaviour, IActivatable
	{
		//演出（秒数）
		private readonly float ADSORPTION_DURATION = 0.5f;
		private readonly float ADSORPTION_DURATION_FOR_CANCEL = 0.2f;
		private readonly float EXPANSION_VALUE = 1.1f;
		private readonly float SCALE_DURATION = 0.3f;
		private readonly float ONCE_ANGLE = 90.0f;
		private readonly float ROTATION_DURATION = 0.5f;

		private IGimmickSelectable iPieceController = null;
		private Transform followingTransform = null;
		private AdsorptionJudgmentController cdsorptionController = null;
		private bool isGrab = false;
		private int idx = 0;
		private Vector3 difference = Vector3.zero;
		private float posZ = 0;
		private GimmickLightFlickeringController lightFlickering = null;
		private Transform firstPosTransform = null;

		public void Initialize(IGimmickSelectable i_piece_controller, int _idx)
		{
			iPieceController = i_piece_controller;
			cdsorptionController = GetComponentInChildren<AdsorptionJudgmentController>();
			lightFlickering = GetComponentInChildren<GimmickLightFlickeringController>();
			isGrab = false;
			idx = _idx;

			//初期位置設定
			firstPosTransform = new GameObject("firstPos").transform;
			firstPosTransform.SetParent(transform.parent);
			firstPosTransform.position = transform.position;
		}

		private void Update()
		{
			//指でなぞった際に移動、演出を行う
			if (isGrab)
			{
				Vector3 movePos = followingTransform.position;
				movePos += difference;
				// The offset is the one captured in Activate, so the piece does not jump onto the
				// follower. z is forced to the grab depth every frame.
				movePos.z = posZ;

				SetPos(movePos);
			}
		}

		public void SetPos(Vector3 pos)
        {
			transform.position = pos;
        }

		public bool CheckCorrectAnswer()
        {
			//角度のチェック
			if(Mathf.Round(transform.eulerAngles.z) % 360.0f != 0)
            {
				return false;
            }
			//座標のチェック
			return cdsorptionController.CheckCorrectAnswer();
		}

		public void Grab(float pos_z, System.Action complete_event)
        {
			SingletonMonoBehaviour<Core>.I.Sound.PlaySe("SE_071", false, 0.0f, null);
			posZ = pos_z;
			isGrab = true;

			transform.DOScale(Vector3.one * EXPANSION_VALUE, SCALE_DURATION).OnComplete(

				delegate ()
				{
					complete_event?.Invoke();
				}
			); 
		}

		public void Release(System.Action<bool> complete_event)
		{
			//一番近い場所に移動した場合は演出
			Vector2 moveValue = cdsorptionController.GetAdsorptionPosOnSubmit();
            // A zero result means no snap target. The piece stays grabbed and scales to 1 and back
            // (Yoyo over 2 loops), and the callback receives true.
            if (moveValue == Vector2.zero)
            {
				transform.DOScale(Vector3.one, SCALE_DURATION).SetLoops(2, LoopType.Yoyo).OnComplete(

				delegate ()
				{
					complete_event?.Invoke(isGrab);
				}
			);
				return;
            }

            transform.DOScale(Vector3.one, SCALE_DURATION);
			// isGrab is cleared before the tweens so that Update stops overriding the position. X
			// and Y share one duration, and the callback fired from the Y tween receives false.
			isGrab = false;
			SingletonMonoBehaviour<Core>.I.Sound.PlaySe("SE_071_01", false, 0.0f, null);
            transform.DOMoveX(moveValue.x, ADSORPTION_DURATION);

			transform.DOMoveY(moveValue.y, ADSORPTION_DURATION).OnComplete(

				delegate ()
				{
					complete_event?.Invoke(isGrab);
				}
			);
		}

		public void OnCancel(System.Action complete_event)
        {
			SingletonMonoBehaviour<Core>.I.Sound.PlaySe("SE_071_01", false, 0.0f, null);
			Vector2 moveValue = cdsorptionController.GetAdsorptionPosOnCancel();
            if (moveValue == Vector2.zero)
            {
				// With no cancel snap target, the piece returns to its recorded start position.
				moveValue = firstPosTransform.position;
            }
			transform.DOScale(Vector3.one, SCALE_DURATION);
			isGrab = false;
			transform.DOMoveX(moveValue.x, ADSORPTION_DURATION_FOR_CANCEL);

			transform.DOMoveY(moveValue.y, ADSORPTION_DURATION_FOR_CANCEL).OnComplete(

				delegate ()
				{
					complete_event?.Invoke();
				}
			);
		}

		public void LeftRotation(System.Action complete_event)
        {
			Vector3 rotationValue = transform.eulerAngles;
			// Positive z is counterclockwise, so left adds 90° to the current angle and right
			// subtracts it.
			rotationValue.z += ONCE_ANGLE;

			transform.DORotate(rotationValue, ROTATION_DURATION).OnComplete(

				delegate ()
				{
					complete_event?.Invoke();
				}
			);
        }

		public void RightRotation(System.Action complete_event)
        {
			Vector3 rotationValue = transform.eulerAngles;
			rotationValue.z -= ONCE_ANGLE;

			transform.DORotate(rotationValue, ROTATION_DURATION).OnComplete(

				delegate ()
				{
					complete_event?.Invoke();
				}
			);
		}

		public void OnTriggerEnter2D(Collider2D collision)
		{
			//指でなぞる時に影響を与えないオブジェクトは指でなぞった際に追従しないようにする
			if (collision.GetComponent<AdsorptionJudgmentController>() == null && !collision.tag.Equals("Gimmick") && !collision.tag.Equals("Light"))
            {
				// A collider becomes the follow target only if it has no
				// AdsorptionJudgmentController and is not tagged Gimmick or Light.
				followingTransform = collision.transform;
            }

			if (collision.tag.Equals("Light"))
            {
				lightFlickering.StartAddition();
            }
		}

		public void OnTriggerExit2D(Collider2D collision)
		{
			if (collision.tag.Equals("Light"))
			{
				lightFlickering.StartSubtraction();
			}
		}
		public void Activate(bool is_auto)
		{
			if (!isGrab)
			{
				// The offset is taken only while not yet grabbed, before OnSubmit grabs, so
				// following starts from the current position. This needs a follow target to be set
				// already.
				difference = transform.position - followingTransform.position;
			}

			iPieceController.OnSubmit(idx);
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
