/*
 * Runs a piece-assembly puzzle. Submitting on a free piece grabs it, submitting again releases it
 * onto a snap target, and the held piece can be rotated or cancelled. Pieces are stacked by z, and
 * the piece being released moves to the end of the stacking order. After each release every piece
 * is checked; when all pass, a sound plays, both doors get the Open trigger, and the gimmick
 * clears in the sound's callback. Event objects are switched off once a piece is grabbed and back
 * on after a cancel or an unsolved release.
 */
using UnityEngine;
using Cymemex.Framework;

namespace Alriria.Gimmick011
{
    public class KumikiPieceController : MonoBehaviour, IGimmickSelectable
    {
        [SerializeField]
		private Animator leftDoorAnim = null;
        [SerializeField]
		private Animator rightDoorAnim = null;
        [SerializeField]
		private GameObject[] eventObjectList = null;

		private PieceController[] pieces = null;
		private PieceController[] orderPieces = null;
        public bool IsGrab { get; private set; } = false;

		private IGimmickController iGimmickController = null;
		private PieceController currentPiece = null;

		public void Initialize(IGimmickController i_gimmick_controller)
		{
			pieces = GetComponentsInChildren<PieceController>();
			// This is a second, separate array. Reordering it for stacking leaves pieces
			// unchanged, and the indices in pieces are the piece ids.
			orderPieces = GetComponentsInChildren<PieceController>();
			iGimmickController = i_gimmick_controller;

			for (int i = 0; i < pieces.Length; i++)
			{
				pieces[i].Initialize(this, i);

				Vector3 pos = pieces[i].transform.position;
				// The initial z is -i, so each piece starts at its own depth.
				pos.z = -i;

				pieces[i].SetPos(pos);
			}

			SetEnableEventObjects(true);
		}

		public void OnCancel()
		{
			iGimmickController.DisableCursor();
			IsGrab = false;

			// Requires a piece to have been grabbed earlier so that currentPiece is set.
			currentPiece.OnCancel(
				() =>
				{
					iGimmickController.EnableCursor();
					SetEnableEventObjects(true);
				});
		}

		public void RightRotation()
		{
			if (IsGrab)
			{
				iGimmickController.DisableCursor();
				currentPiece.RightRotation(() =>
				{
                    iGimmickController.EnableCursor();
				});
			}
		}

		public void LeftRotation()
		{
			if (IsGrab)
			{
				iGimmickController.DisableCursor();
				currentPiece.LeftRotation(() =>
				{
                    iGimmickController.EnableCursor();
				});
			}
		}

		private void SetEnableEventObjects(bool is_on)
        {
			foreach(GameObject targetObject in eventObjectList)
            {
				targetObject.SetActive(is_on);
            }
        }

		public void OnFocus(int idx)
        {
        }

        public void OnFocusOut(int idx)
        {
        }

		public void OnSubmit(int idx)
        {
			if (IsGrab)
            {
				iGimmickController.DisableCursor();

				//並び変え
				for (int i = 0; i < orderPieces.Length; i++)
				{
					PieceController current = orderPieces[i];
					if(current == currentPiece)
                    {
						if(i >= orderPieces.Length - 1)
                        {
							break;
                        }

						PieceController nextPieces = orderPieces[i + 1];
						orderPieces[i + 1] = current;
						orderPieces[i] = nextPieces;
					}
				}
				//移動
				for (int i = 0; i < orderPieces.Length; i++)
                {
					PieceController current = orderPieces[i];
					current.transform.position = new Vector3(current.transform.position.x, current.transform.position.y, -i);
                }

				// The piece reports whether it is still held because it had no snap target; the
				// answer check runs either way.
				currentPiece.Release((_is_grab) =>
                {
					IsGrab = _is_grab;

                    //ピースが全部揃っていた
                    bool answerFlag = true;
                    foreach (PieceController _current in pieces)
					{
						// Stops at the first piece that fails, so answerFlag is true only if every
						// piece passes.
						answerFlag = _current.CheckCorrectAnswer();
						if (!answerFlag)
						{
							break;
						}
					}
					if (answerFlag)
					{
						//クリア
						SingletonMonoBehaviour<Core>.I.Sound.PlaySe("SE_073_01", false, 0.0f, (track) =>
						{
							iGimmickController.Clear();
						});
						leftDoorAnim.SetTrigger("Open");
						rightDoorAnim.SetTrigger("Open");
					}
					else
					{
						//相互クリックを直す
						iGimmickController.EnableCursor();
						SetEnableEventObjects(true);
					}
				});
            }
			else
            {
				currentPiece = pieces[idx];

				iGimmickController.DisableCursor();
				IsGrab = true;

				// A z of -(count + 1) lies beyond every stacked depth; with 4 pieces it is -5.
				currentPiece.Grab(-pieces.Length- 1, () => 
				{
					iGimmickController.EnableCursor();
					SetEnableEventObjects(false);
				}); 
            }
        }
    }
}
