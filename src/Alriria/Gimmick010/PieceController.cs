/*
 * Holds one sliding block's grid cells and scene position. The owner sets signed movement amounts,
 * toggles the ghost preview and calls Move. Move shifts the cell indices, tweens the transform by
 * MOVE_VALUE per cell, and then invokes the completion callback. Focus and Activate forward this
 * piece's id to the owner.
 */
using UnityEngine;
using DG.Tweening;
using Cymemex.Framework;

namespace Alriria.Gimmick010
{
	public class PieceController : MonoBehaviour, IActivatable
	{
		public class PieceData
        {
			public enum DIRECTION
			{
				VERTICAL,
				HORIZONTAL,
			}

			public DIRECTION direction = DIRECTION.VERTICAL;
			/// <summary>
			/// SetIdx stores the piece's own array, not a copy, and reads its ends. Cells are kept
			/// in ascending order, so firstIdx is the top or left end.
			/// </summary>
			public int[] idxs = null;
			public int firstIdx = 0;
			public int lastIdx = 0;

			public PieceData(DIRECTION _direction)
			{
				direction = _direction;
			}

			public void SetIdx(int[] _idxs)
			{
				idxs = _idxs;
				//先頭
				firstIdx = idxs[0];
				//最後尾
				lastIdx = idxs[idxs.Length - 1];
			}
		}

		//演出（秒数）
		private readonly float MOVE_SPEED = 0.3f;
		private readonly float MOVE_VALUE = 1.28f;
		private readonly float GOAL_ADDITIONAL_MOVE_VALUE = 0.1f;

		//演出用ゴーストオブジェクト
		private PieceGhostController ghostController = null;

		//操作者（親）
		private IGimmickSelectable iPieceController = null;

		//ギミック方向
		[SerializeField]
		private PieceData.DIRECTION direction = PieceData.DIRECTION.VERTICAL;
		//配置された起点となるマップ
		[SerializeField]
		private int firstIdx = 0;
		//ギミックの大きさ（１ならブロック１つ、２なら２つ連結したブロック）
		[SerializeField]
		private int length = 0;

		//マップを全部使うから最後のピースだけにマップ情報を入れることでクリアを動かやすくする機能
		[SerializeField]
		private bool isKey = false;
		//情報を欲しい時はこっちを参照する
		public PieceData pieceData = null;

		//Fieldの識別子
		private int discriminationIdx = 0;
		//初期位置
		private Vector2 firstPos = Vector2.zero;

		//ブロックが持っていいるマップ
		private int[] idxs = null;
		//行
		private int line = 0;

		//移動量
		private int verticalMoveMentAmount = 0;

		//移動量
		private int horizontalMoveMentAmount = 0;

		public bool IsKey { get { return isKey; } }

		private void Awake()
        {
			// The start position comes from the scene layout, and OnReset restores it.
			firstPos = transform.localPosition;
			ghostController = GetComponentInChildren<PieceGhostController>();
			idxs = new int[length];
			pieceData = new PieceData(direction);
		}

		public void Initialize(int _line, IGimmickSelectable i_piece_controller, int discrimination_idx)
        {
			// line must be set before OnReset, which spaces vertical cells line apart.
			line = _line;
			iPieceController = i_piece_controller;
			discriminationIdx = discrimination_idx;

			OnReset();
        }

		//移動量
		public void SetMoveMentAmount(int vertical, int horizontal)
        {
			verticalMoveMentAmount = vertical;
			horizontalMoveMentAmount = horizontal;
        }

		public void SetEnableGhost(bool value)
        {
			ghostController.SetEnableGhost(value, horizontalMoveMentAmount, verticalMoveMentAmount, MOVE_VALUE);
        }

        public void Move(System.Action conplete_event, int goal_idx)
        {

			//演出
			if (verticalMoveMentAmount != 0 || horizontalMoveMentAmount != 0)
			{ 
				SingletonMonoBehaviour<Core>.I.Sound.PlaySe("SE_069", false, 0.0f, null);

			}

			// The ghost is hidden before moving. With zero amounts no sound plays, but the tweens
			// below still run and call the completion, so the owner's MoveComplete always follows.
			SetEnableGhost(false);

			switch (direction)
            {
				case PieceData.DIRECTION.VERTICAL:
					
					for(int i = 0; i < idxs.Length; i++)
                    {
						idxs[i] += line * (-verticalMoveMentAmount);
					}

					transform.DOLocalMoveY(transform.localPosition.y + (verticalMoveMentAmount * MOVE_VALUE), MOVE_SPEED).OnComplete(

						delegate ()
						{
							conplete_event?.Invoke();
						}
					);
					break;
				case PieceData.DIRECTION.HORIZONTAL:

					for (int i = 0; i < idxs.Length; i++)
					{
						idxs[i] += horizontalMoveMentAmount;
					}

					// When the key piece's new first cell equals goal_idx, it travels an extra 0.1
					// cell: amount 3 gives (3 + 0.1) × 1.28 = 3.968.
					float goalValue = idxs[0] == goal_idx && isKey ? GOAL_ADDITIONAL_MOVE_VALUE : 0.0f;
					transform.DOLocalMoveX(transform.localPosition.x + ((horizontalMoveMentAmount + goalValue) * MOVE_VALUE), MOVE_SPEED).OnComplete(

						delegate ()
						{
							conplete_event?.Invoke();
						}
					);
					break;
			}
		}

		public void OnReset()
        {
			transform.localPosition = firstPos;

			for (int i = 0; i < idxs.Length; i++)
            {
                switch (direction)
                {
					case PieceData.DIRECTION.VERTICAL:
						idxs[i] = firstIdx + (i * line);
						break;
					case PieceData.DIRECTION.HORIZONTAL:
						idxs[i] = firstIdx + i;
						break;
				}
            }
        }

		public PieceData GetPieceData()
        {
			// Refreshes firstIdx and lastIdx from the current cells on every call, so callers read
			// post-move values.
			pieceData.SetIdx(idxs);
			return pieceData;
        }

		public void Activate(bool is_auto)
		{
			iPieceController.OnSubmit(discriminationIdx);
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
			if(is_focus)
            {
				iPieceController.OnFocus(discriminationIdx);
			}
			else
            {
				iPieceController.OnFocusOut(discriminationIdx);
			}
		}

		public void PlayAnimation(string animation_state_name)
		{
		}
	}
}
