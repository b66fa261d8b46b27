using System.Collections.Generic;
using UnityEngine;
using Cymemex.Framework;
using Cymemex.Framework.AudioFunction;

namespace Cymemex.UI
{
    /// <summary>
    /// SelectableBaseの並びの上を動くカーソル
    /// The items are the top-most SelectableBase of each branch under this object (itself left
    /// out, inactive ones too), in hierarchy order when Initialize runs; Idx indexes that list.
    /// Without a layout the items form one line: up and left go back, down and right go forward.
    /// SetLayout puts them on a grid of row columns and line rows, filled row by row, or column
    /// by column when vertical. At an end the cursor stays, or wraps round when isLoop is set.
    /// A move tells the item left OnFocusOut and the item reached OnFocus, and plays the cursor
    /// sound; with isSkipDisable it passes over items whose IsEnable is false.
    /// </summary>
    public class CursorCtrl : MonoBehaviour
    {
        private List<SelectableBase> selectables = new List<SelectableBase>();
        private int firstIdx;           // 初期位置（ResetCursorの戻り先）
        private bool isLoop;            // 端で反対側へ回り込むか
        private bool isSkipDisable;     // 無効な要素を飛ばすか
        private int row;                // 列数（0ならレイアウト無し）
        private int line;               // 行数
        private bool isVertical;        // 縦方向に並べる

        /// <summary>現在の位置</summary>
        public int Idx { get; private set; }

        /// <summary>
        /// 初期化：子の要素を集め、初期位置にフォーカスする
        /// </summary>
        /// <param name="firstIdx">初期位置</param>
        /// <param name="isLoop">端で回り込むならtrue</param>
        /// <param name="isSkipDisable">無効な要素を飛ばすならtrue</param>
        public void Initialize(int firstIdx, bool isLoop, bool isSkipDisable = true)
        {
            selectables.Clear();
            CollectSelectables(transform);

            this.firstIdx = firstIdx;
            this.isLoop = isLoop;
            this.isSkipDisable = isSkipDisable;
            Idx = firstIdx;
            selectables[Idx].OnFocus();
        }

        /// <summary>
        /// 格子状の並びを設定する
        /// </summary>
        /// <param name="row">列数</param>
        /// <param name="line">行数</param>
        /// <param name="is_vertical">縦方向に並べるならtrue</param>
        public void SetLayout(int row, int line, bool is_vertical = false)
        {
            this.row = row;
            this.line = line;
            isVertical = is_vertical;
        }

        public void ChangeUp()
        {
            Move(0, -1);
        }

        public void ChangeDown()
        {
            Move(0, 1);
        }

        public void ChangeLeft()
        {
            Move(-1, 0);
        }

        public void ChangeRight()
        {
            Move(1, 0);
        }

        /// <summary>
        /// 左端の列にいるか
        /// </summary>
        public bool GetIsLeftEnd()
        {
            if (!HasLayout()) {
                return Idx == 0;
            }
            return GetColumn(Idx) == 0;
        }

        /// <summary>
        /// 右端の列（その行の最後の要素）にいるか
        /// </summary>
        public bool GetIsRightEnd()
        {
            if (!HasLayout()) {
                return Idx == selectables.Count - 1;
            }
            int x = GetColumn(Idx);
            return x == row - 1 || ToIdx(x + 1, GetLine(Idx)) >= selectables.Count;
        }

        /// <summary>
        /// 決定
        /// </summary>
        public void Submit()
        {
            selectables[Idx].OnSelect();
            selectables[Idx].OnSelected();
            Core.I.Sound.PlaySe(UiSe.SUBMIT);
        }

        /// <summary>
        /// 初期位置に戻してフォーカスし直す
        /// </summary>
        public void ResetCursor()
        {
            if (Idx != firstIdx) {
                selectables[Idx].OnFocusOut();
            }
            Idx = firstIdx;
            selectables[Idx].OnFocus();
        }

        /// <summary>
        /// 指定の要素にカーソルを合わせる（並びに無ければ何もしない）
        /// </summary>
        public void SetSelectableCursor(SelectableBase selectable)
        {
            int idx = selectables.IndexOf(selectable);
            if (idx < 0) {
                return;
            }
            ChangeCursor(idx);
        }

        /// <summary>
        /// 現在の要素にフォーカスし直す
        /// </summary>
        public void UpdateCurrentFocus()
        {
            selectables[Idx].OnFocus();
        }

        private void CollectSelectables(Transform parent)
        {
            for (int i = 0; i < parent.childCount; ++i) {
                var child = parent.GetChild(i);
                var selectable = child.GetComponent<SelectableBase>();
                if (selectable != null) {
                    selectables.Add(selectable);
                    continue;
                }
                CollectSelectables(child);
            }
        }

        private void Move(int dx, int dy)
        {
            int next = Idx;
            for (int n = 0; n < selectables.Count; ++n) {
                next = GetNextIdx(next, dx, dy);
                if (next < 0) {
                    return;
                }
                if (!isSkipDisable || selectables[next].IsEnable) {
                    break;
                }
            }
            if (next == Idx || (isSkipDisable && !selectables[next].IsEnable)) {
                return;
            }
            ChangeCursor(next);
            Core.I.Sound.PlaySe(UiSe.CURSOR);
        }

        private void ChangeCursor(int idx)
        {
            if (idx == Idx) {
                selectables[Idx].OnFocus();
                return;
            }
            selectables[Idx].OnFocusOut();
            Idx = idx;
            selectables[Idx].OnFocus();
        }

        /// <summary>
        /// 一つ先の位置（端で止まるなら-1）。格子の空きマスは飛ばす
        /// </summary>
        private int GetNextIdx(int idx, int dx, int dy)
        {
            int count = selectables.Count;
            if (!HasLayout()) {
                int next = idx + dx + dy;
                if (next < 0 || next >= count) {
                    if (!isLoop) {
                        return -1;
                    }
                    next = (next + count) % count;
                }
                return next;
            }
            int x = GetColumn(idx);
            int y = GetLine(idx);
            for (int n = 0; n < row * line; ++n) {
                x += dx;
                y += dy;
                if (x < 0 || x >= row || y < 0 || y >= line) {
                    if (!isLoop) {
                        return -1;
                    }
                    x = (x + row) % row;
                    y = (y + line) % line;
                }
                int next = ToIdx(x, y);
                if (next < count) {
                    return next;
                }
            }
            return -1;
        }

        private bool HasLayout()
        {
            return row > 0 && line > 0;
        }

        private int GetColumn(int idx)
        {
            return isVertical ? idx / line : idx % row;
        }

        private int GetLine(int idx)
        {
            return isVertical ? idx % line : idx / row;
        }

        private int ToIdx(int x, int y)
        {
            return isVertical ? x * line + y : y * row + x;
        }
    }
}
