/*
 * Shows a vertical list of memo icons in a snap scroll view, one per item of the given type, with
 * a cursor on the selected entry and a viewer that shows its details. Initialize creates one icon
 * per item, fills it from the script values and then creates the cursor. UpdateContents refreshes
 * the counts and the viewer. Up and down input moves cursorIdx, and ChangeFocus then moves the
 * cursor, scrolls the view and updates the viewer. Opening and closing slide and fade the box
 * while the viewer is opened or closed alongside it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Cymemex.Framework;
using Cymemex.Framework.Localize;

namespace Alriria
{
    /// <summary>
    /// メモ表示ボックスの制御
    /// </summary>
    public class MemoBoxController : BaseItemBoxController
    {
        // アイテムボックスのフェード/SE開始までの時間（s）
        private const float BOX_FADE_DURATION = 0.5f;

        // インスペクタパラメータ

        [CustomLabel("初期X座標"), SerializeField]
        private float initialPosX;        
        [CustomLabel("アイコン複製元"), SerializeField]
        private GameObject memoIconBase;
        [CustomLabel("カーソル"), SerializeField]
        private GameObject cursorObj;

        // 内部データ
        private float finalPosX;

        // スクロールビュー
        private SnapScrollRect scrollView;

        // アイテムリストの構造体
        private class ItemInfo
        {
            public int itemId;
            public MemoIconController controller;
        }
        /// <summary>
        /// Built in the same order as the item list and the scroll view elements, so cursorIdx
        /// indexes all three alike.
        /// </summary>
        private List<ItemInfo> itemInfoList;

        // アイテムカーソル
        private ItemCursorController cursorCtrl;

        protected override void Awake()
        {
            // The scene x position becomes the open position, and the box starts at initialPosX,
            // where closing also returns it.
            base.Awake();

            scrollView = GetComponentInChildren<SnapScrollRect>();
            itemInfoList = new List<ItemInfo>();

            // 最終座標保持
            finalPosX = transform.localPosition.x;

            // 開始位置移動
            this.transform.SetLocalPositionX(initialPosX);
        }

        public override void Initialize(IViewer viewer, int item_type)
        {
            Debug.Log(string.Format("MemoBoxController::Initialize( item_type = {0} )", item_type));
            base.Initialize(viewer, item_type);

            // ゲームデータ
            GameDataModel model = SingletonMonoBehaviour<Core>.I.App.gameDataModel;

            // 指定アイテムタイプのリストを取得して生成
            List<GameDataModel.ItemData> item_list = model.GetItemDataList(item_type);
            foreach (GameDataModel.ItemData item_data in item_list)
            {
                // Icons are added under the scroll content, and nothing here removes earlier ones,
                // so each Initialize call appends a full set.
                MemoIconController icon_ctrl = Instantiate(memoIconBase, scrollView.content).GetComponent<MemoIconController>();

                // アイコンと名前の初期化
                icon_ctrl.Initialize(item_data.nameLocalizeLabel, item_data.sprite);

                // スクリプトパラメータにより所持数を更新
                int num = model.GetScriptValue(item_data.label);
                // The held count comes from the script value; 0 or less shows the blank icon.
                icon_ctrl.UpdateContents(num);

                // 管理リストに登録
                itemInfoList.Add(new ItemInfo() { itemId = item_data.itemId, controller = icon_ctrl });
            }
            // Tells the scroll view how many elements it snaps between, matching the icons just
            // created.
            scrollView.SetElementCount(item_list.Count);

            // カーソルの生成
            cursorCtrl = Instantiate(cursorObj, scrollView.viewport).GetComponent<ItemCursorController>();

            // 非表示要素の最背面へ移動
            cursorCtrl.transform.SetAsFirstSibling();
        }

        // Viewer表示更新
        public override void UpdateContents()
        {
            GameDataModel model = SingletonMonoBehaviour<Core>.I.App.gameDataModel;

            // 各項目表示更新
            for (int i = 0; i < itemInfoList.Count; i++)
            {
                GameDataModel.ItemData item_data = model.GetItemData(itemInfoList[i].itemId);
                int have_num = model.GetScriptValue(item_data.label);
                itemInfoList[i].controller.UpdateContents(have_num);

                // Only the entry under the cursor is sent to the viewer; the others just refresh
                // their icons.
                if (i == cursorIdx)
                {
                    viewer.UpdateView(item_data.itemId);
                }
            }
        }

        protected override void ChangeFocus(int pre_cursor_idx)
        {
            // Both indices are read straight from itemInfoList, so the list must be non-empty;
            // Open calls this too.
            ItemInfo pre_info = itemInfoList[pre_cursor_idx];
            ItemInfo next_info = itemInfoList[cursorIdx];

            // フォーカスを合わせ直す
            cursorCtrl.SetFocusTarget(next_info.controller.transform);

            // カーソルのスクロールビュー補正
            scrollView.SetFocusIdx(cursorIdx);

            // メモ情報欄の更新
            viewer.UpdateView(next_info.itemId);
        }

        public override void Open(Action complete_callback, Action<bool> close_action)
        {
            Debug.Log("MemoBoxController::Open()");

            // カーソル位置の初期化
            ChangeFocus(cursorIdx);

            base.Open(complete_callback, close_action);
        }

        protected override void ProcOpenCloseAnimation(bool is_open, Action complete_callback)
        {
            // Tweenのクリア
            if (openCloseSequence != null)
            {
                openCloseSequence.Kill();
                openCloseSequence = null;
            }

            // 処理に必要な値を決定
            float finalPosX = is_open ? this.finalPosX : initialPosX;
            float finalAlpha = is_open ? 1.0f : 0.0f;

            // 値を更新するTween
            Sequence visible_seq = DOTween.Sequence().Append(transform.DOLocalMoveX(finalPosX, BOX_FADE_DURATION));
            Sequence result_tween = visible_seq.Join(DOTween.To(() => canvasGroup.alpha, val => { canvasGroup.alpha = val; }, finalAlpha, BOX_FADE_DURATION));

            // 一連のシーケンスを定義してPlay
            openCloseSequence = result_tween;

            openCloseSequence.Play();

            // 指定タイミングでViewerを更新
            if (is_open)
            {
                viewer.Open(complete_callback);
            }
            else
            {
                viewer.Close(complete_callback);
            }
        }

        /// <summary>
        /// カーソルを上へ移動
        /// </summary>
        public override void OnCursorUp()
        {
            int pre_idx = cursorIdx;

            // For example, at index 0 nothing moves and no sound plays.
            if (cursorIdx > 0)
            {
                // SE再生
                SingletonMonoBehaviour<Core>.I.Sound.PlaySe("SE_004");

                cursorIdx--;
                ChangeFocus(pre_idx);
            }
        }

        /// <summary>
        /// カーソルを下へ移動
        /// </summary>
        public override void OnCursorDown()
        {
            int pre_idx = cursorIdx;

            // With 5 items, index 4 is the last; moving down from there does nothing.
            if (cursorIdx < (itemInfoList.Count - 1))
            {
                // SE再生
                SingletonMonoBehaviour<Core>.I.Sound.PlaySe("SE_004");

                cursorIdx++;
                ChangeFocus(pre_idx);
            }
        }

        /// <summary>
        /// キャンセル時のアクション
        /// </summary>
        public override void OnCancel()
        {
            // SE再生
            SingletonMonoBehaviour<Core>.I.Sound.PlaySe("SE_003");

            // Unlike the map box, there is no in-progress guard, so cancel always sends the close
            // notification.
            NotifyClose?.Invoke(true);
        }

        /// <summary>
        /// 決定時のアクション
        /// </summary>
        public override void OnSubmit() {}
    }
}
