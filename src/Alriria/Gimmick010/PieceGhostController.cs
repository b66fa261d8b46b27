/*
 * Shows a looping preview of where a piece would slide. The move ghost repeatedly tweens from its
 * rest position to the target offset, with both sprites shown and flipped toward the move
 * direction. Disabling hides both sprites and puts the ghost back at its rest position.
 */
using UnityEngine;
using DG.Tweening;

namespace Alriria.Gimmick010
{
	public class PieceGhostController : MonoBehaviour
	{
		//演出（秒数）
		private readonly float MOVE_SPEED = 0.5f;

		//移動が可能な時に表示されるゴーストオブジェクト
		[SerializeField]
		private Transform moveGhost = null;
		//上のゴーストオブジェクトのスプライト
		[SerializeField]
		private SpriteRenderer moveGhostSprite;
		//移動が不可能な時に表示されるゴーストオブジェクト
		[SerializeField]
		private SpriteRenderer notMoveGhostSprite = null;

		//繰り返しの演出に使用するシーケンス
		protected Sequence ghostSequence;

		private void Awake()
        {
			notMoveGhostSprite.enabled = false;
			moveGhostSprite.enabled = false;
		}

		public void SetEnableGhost(bool value, float horizontal_movement = 0.0f, float vertical_movement = 0.0f, float move_value = 0.0f)
        {
			// Killing the old sequence first keeps loops from stacking when the preview is
			// refreshed.
			if (ghostSequence != null)
			{
				ghostSequence.Kill();
				ghostSequence = null;
			}

			if (value)
			{
				Vector3 movePos = moveGhost.transform.localPosition;
				movePos.x = horizontal_movement * move_value;
				movePos.y = vertical_movement * move_value;
				movePos.z = 0;

				ghostSequence = DOTween.Sequence()
				.Append(moveGhost.DOLocalMove(movePos, MOVE_SPEED)).SetLoops(-1);

				// flipY follows the sign of the horizontal amount when it is nonzero, and
				// otherwise the sign of the vertical amount.
				moveGhostSprite.enabled = true;
				notMoveGhostSprite.enabled = true;

				//見た目を移動する側に藻に向ける
				if(horizontal_movement == 0)
                {
					moveGhostSprite.flipY = vertical_movement < 0.0f;
					notMoveGhostSprite.flipY = vertical_movement < 0.0f;
				}
				else
                {
					moveGhostSprite.flipY = horizontal_movement < 0.0f;
					notMoveGhostSprite.flipY = horizontal_movement < 0.0f;
				}
			}
			else
            {
				moveGhost.transform.localPosition = Vector2.zero;
				moveGhostSprite.enabled = false;
				notMoveGhostSprite.enabled = false;
			}
		}
	}
}
