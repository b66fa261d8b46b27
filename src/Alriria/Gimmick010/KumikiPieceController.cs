/*
 * Runs a sliding-block puzzle on a 7×7 grid held as a flat occupancy array, with index = row ×
 * LINE + column. Focusing a piece works out how far it can slide along its axis and shows a ghost
 * preview. Submitting slides the piece, then the map is rebuilt and the key piece's first cell is
 * compared with goalIdx. A match closes the reset button, slides the lid away and clears the
 * gimmick; otherwise the cursor returns and the focused piece's preview is refreshed.
 */
using System.Linq;
using UnityEngine;
using DG.Tweening;
using Cymemex.Framework;

namespace Alriria.Gimmick010
{
	public class KumikiPieceController : MonoBehaviour, IGimmickSelectable
	{
		[SerializeField]
		private GimmickUIButtonController resetButton;
		[SerializeField]
		private int goalIdx = 0;
		[SerializeField]
		private Transform lid = null;

		private readonly float SLIDE_DELAY = 0.3f;
        private readonly float SLIDE_X = 15;
        private readonly float SLIDE_DURATION = 1.8f;
        private readonly int ROW = 7;
		private readonly int LINE = 7;

		private PieceController[] pieces = null;
		private PieceController currentPiece = null;

		private bool[] map = null;
		private IGimmickController iGimmickController = null;
		private bool isClear = false;

		public void Initialize(IGimmickController i_gimmick_controller)
		{
			pieces = GetComponentsInChildren<PieceController>();
			iGimmickController = i_gimmick_controller;
			isClear = false;
			map = new bool[ROW * LINE];

			//ピースの初期化
			for (int i = 0; i < pieces.Length; i++)
			{
				// Each piece's id is its position in pieces, so the idx passed back through
				// OnFocus and OnSubmit indexes pieces directly.
				pieces[i].Initialize(LINE, this, i);
			}
			UpdateMap();

			//リセットボタン初期化
			resetButton.SetOnClickCallback(() => OnReset());
		}

		private void UpdateMap()
        {
			//マップ初期化
			for (int i = 0; i < map.Length; i++)
			{
				map[i] = false;
			}

			//マップ作成
			foreach (PieceController _current in pieces)
			{
				foreach (int _idx in _current.GetPieceData().idxs)
				{
					map[_idx] = true;
				}
			}
		}

		private void MoveComplete()
        {
			UpdateMap();

			//クリアか判定
			PieceController.PieceData data = pieces.Where(x => x.IsKey).FirstOrDefault().GetPieceData();
			isClear = data.firstIdx == goalIdx;
            if (isClear)
            {
				resetButton.Close();
				SingletonMonoBehaviour<Core>.I.Sound.PlaySe("SE_070", false, 0.0f, null);
				// The cursor stays disabled on clear, and Clear runs once the delayed lid tween
				// ends.
				lid.DOLocalMoveX(SLIDE_X, SLIDE_DURATION).SetDelay(SLIDE_DELAY).OnComplete(

				delegate ()
				{
					iGimmickController.Clear();
				}
			);
				return;
            }

            if (currentPiece != null)
            {
				UpdateMoveArea();
			}

			iGimmickController.EnableCursor();
        }

		/// <summary>
		/// Picks the direction along the piece's axis with more free cells and stores it as signed
		/// amounts: positive vertical means up, positive horizontal means right. Ties go up or
		/// left. Example: up 2, down 3 gives -3; up 2, down 2 gives +2.
		/// </summary>
		private void UpdateMoveArea()
        {
			PieceController.PieceData data = currentPiece.GetPieceData();
			switch (data.direction)
            {
				case PieceController.PieceData.DIRECTION.VERTICAL:

					// Scanning goes upward from the first (topmost) cell and downward from the
					// last (bottommost) cell, so the scan never hits the piece's own cells.
					int upValue = GetUpMoveMentAmount(data.firstIdx);
					int downValue = GetDownMoveMentAmount(data.lastIdx);
					//どっちのほうが移動量が多いか？
					bool currentUpChoice = upValue < downValue;
					currentPiece.SetMoveMentAmount(currentUpChoice ? -downValue : upValue, 0);
					break;

				case PieceController.PieceData.DIRECTION.HORIZONTAL:
					int leftValue = GetLeftMoveMentAmount(data.firstIdx);
					int rightValue = GetRightMoveMentAmount(data.lastIdx);
					bool currentLeftChoice = leftValue < rightValue;

					currentPiece.SetMoveMentAmount(0, currentLeftChoice ? rightValue : -leftValue);
					break;
			}

			currentPiece.SetEnableGhost(true);
		}

		//上に移動できる量を取得
		private int GetUpMoveMentAmount(int idx)
        {
			// Counts free cells straight up one row (LINE) at a time, stopping at the top edge or
			// an occupied cell. With an empty map and idx 17, cells 10 and 3 are free and -4 stops
			// the scan, so the result is 2.
			int moveMenutAmount = 0;
			for (int i = 0; i < LINE; i++)
			{
				int	current = idx - ((LINE * i) + LINE);

				//すでに端まで行ったか、ブロックが存在する場合ループを抜ける
				if (current < 0 || map[current])
				{
					break;
				}

				moveMenutAmount++;
			}
			return moveMenutAmount;
		}

		//下に移動できる量を取得
		private int GetDownMoveMentAmount(int idx)
		{
			int moveMenutAmount = 0;
			for (int i = 0; i < LINE; i++)
			{
				// Works like the upward scan but steps by +LINE and stops past the last cell,
				// index 48.
				int current = idx + ((LINE * i) + LINE);
				//すでに端まで行ったか、ブロックが存在する場合ループを抜ける
				if (current > (LINE * ROW) - 1 || map[current])
				{
					break;
				}

				moveMenutAmount++;
			}
			return moveMenutAmount;
		}

		//左に移動できる量
		private int GetLeftMoveMentAmount(int idx)
		{
			int moveMenutAmount = 0;

			// A piece already in column 0 cannot move left. Otherwise cells are counted leftward
			// until an occupied cell, or until column 0, which is counted and then ends the scan.
			// For example, idx 15 on an empty map gives 1 (cell 14).
			bool leftEdgeFlag = idx % ROW == 0;
            if (leftEdgeFlag)
            {
				return moveMenutAmount;
            }

			for (int i = 0; i < ROW; i++)
			{
				int current = idx - (i + 1);
				//すでに端まで行ったか、ブロックが存在する場合ループを抜ける
				if (current < 0 || map[current])
				{
					break;
				}

				moveMenutAmount++;
				if (current % ROW == 0)
                {
					break;
                }
			}
			return moveMenutAmount;
		}
		//右に移動できる量
		private int GetRightMoveMentAmount(int idx)
		{
			int moveMenutAmount = 0;

			bool rightEdgeFlag = (idx + 1) % ROW == 0;
			if (rightEdgeFlag)
			{
				return moveMenutAmount;
			}
			for (int i = 0; i < ROW; i++)
			{
				int current = idx + (i + 1);
				//すでに端まで行ったか、ブロックが存在する場合ループを抜ける
				if (map[current])
				{
					break;
				}
				moveMenutAmount++;
				if ((current + 1) % ROW == 0)
				{
					break;
				}

			}
			return moveMenutAmount;
		}

		public void OnReset()
        {
			foreach(PieceController _current in pieces)
            {
				_current.OnReset();
            }

			UpdateMap();
		}

		public void OnFocus(int idx)
		{
			//クリアだったらスルー
			if (isClear)
            {
				return;
            }

			if (currentPiece != null)
            {
				currentPiece.SetEnableGhost(false);
			}
			 
			currentPiece = pieces[idx];
			UpdateMoveArea();
		}

		public void OnFocusOut(int idx)
		{
			//クリアだったらスルー
			if (isClear)
			{
				return;
			}
			currentPiece.SetEnableGhost(false);
			currentPiece = null;
		}

		public void OnSubmit(int idx)
		{
			// The piece's tween calls MoveComplete when it finishes, and that re-enables the
			// cursor disabled here unless the puzzle is cleared.
			currentPiece.Move(MoveComplete, goalIdx);
			iGimmickController.DisableCursor();
		}
	}
}
