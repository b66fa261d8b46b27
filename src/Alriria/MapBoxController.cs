/*
 * Slides a map panel in and out and pages through the map sprites the player currently holds.
 * UpdateContents rebuilds mapImageList from the item data of itemType, keeping only items whose
 * script value is positive. Open puts the cursor back on the first map and sets the arrows and the
 * input guide. Left and right input moves cursorIdx and calls ChangeFocus, which hands the swap
 * animation to MapImageController. isChanging stays true for the whole swap, so further left,
 * right and cancel input is ignored until the animation callback clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Cymemex.Framework;

namespace Alriria
{
    /// <summary>
    /// マップ表示ボックスの制御
    /// </summary>
    public class MapBoxController : BaseItemBoxController
    {
        // アイテムボックスのフェード/SE開始までの時間（s）
        private const float BOX_FADE_DURATION = 0.5f;

        // インスペクタパラメータ

        [CustomLabel("初期X座標"), SerializeField]
        private float initialPosX;
        /// <summary>
        /// Each arrow is shown only while a further map exists on that side.
        /// </summary>
        [SerializeField]
        private Image leftArrow;
        [SerializeField]
        private Image rightArrow;   
        [SerializeField]
        private GameObject inputGuide;

        // 内部データ
        private float finalPosX;
        /// <summary>
        /// Item type whose held items supply the maps; stored in Initialize and read by
        /// UpdateContents.
        /// </summary>
        private int itemType;

        // マップ画像
        private MapImageController mapImageCtrl;
        /// <summary>
        /// Sprites of held maps in GetItemDataList order; cursorIdx indexes this list.
        /// </summary>
        private List<Sprite> mapImageList = null;

        // マップ画像切替中チェック用フラグ
        private bool isChanging;

        protected override void Awake()
        {
            // The x position placed in the scene is kept as the open position, and the box is then
            // moved to initialPosX, which is also where the close animation sends it.
            base.Awake();

            mapImageCtrl = GetComponentInChildren<MapImageController>();
            mapImageList = new List<Sprite>();

            // 最終座標保持
            finalPosX = transform.localPosition.x;

            // 開始位置移動
            this.transform.SetLocalPositionX(initialPosX);
        }

        public override void Initialize(IViewer viewer, int item_type)
        {
            // Stored before UpdateContents runs below, since that method reads itemType.
            itemType = item_type;
            Debug.Log(string.Format("MapBoxController::Initialize( item_type = {0} )", itemType));

            // 基底クラス初期化
            base.Initialize(viewer, itemType);

            UpdateContents();
            // Cleared so that input is accepted after initialization.
            isChanging = false;
        }

        public override void Open(Action complete_callback, Action<bool> close_action)
        {
            Debug.Log("MapBoxController::Open()");

            // Every Open starts at the first map. With 3 maps the right arrow and the guide are
            // shown and the left arrow is hidden; with 1 map all three are hidden.
            cursorIdx = 0;
            leftArrow.enabled = false;
            rightArrow.enabled = mapImageList.Count > 1;
            if (mapImageList.Count > 0)
            {
                mapImageCtrl.Initialize(mapImageList[cursorIdx], false);
            }
            else
            {
                // With no maps held, the image gets no sprite and is_empty makes it fully
                // transparent.
                mapImageCtrl.Initialize(null, true);
            }

            inputGuide.SetActive(mapImageList.Count > 1);
            
            base.Open(complete_callback, close_action);
        }

        public override void UpdateContents()
        {
            GameDataModel model = SingletonMonoBehaviour<Core>.I.App.gameDataModel;

            // 所持データ取得
            List<GameDataModel.ItemData> use_item_list = model.GetItemDataList(itemType);

            // 内容更新
            mapImageList.Clear();
            foreach (GameDataModel.ItemData item_data in use_item_list)
            {
                // 所持していないアイテムは除く
                if (model.GetScriptValue(item_data.label) <= 0) continue;

                mapImageList.Add(item_data.sprite);
            }
        }

        protected override void ChangeFocus(int pre_cursor_idx)
        {
            isChanging = true;

            // Moving right (for example from 0 to 1) gives true: the old image leaves toward -240
            // and the new one enters from +240; moving left does the reverse.
            mapImageCtrl.ChangeMapImage(mapImageList[cursorIdx],
                (pre_cursor_idx < cursorIdx),
                () =>
                {
                    // 表示タブを切り替えた際の矢印表示
                    leftArrow.enabled = (cursorIdx > 0);
                    // Arrows update only after the swap finishes. With 3 maps and the cursor at 2,
                    // left is shown and right is hidden.
                    rightArrow.enabled = (cursorIdx < mapImageList.Count - 1);

                    isChanging = false;
                });
        }

        protected override void ProcOpenCloseAnimation(bool is_open, Action complete_callback)
        {
            // Tweenのクリア
            if (openCloseSequence != null)
            {
                // Stops a running open or close tween so that two tweens never drive the position
                // and alpha at once.
                openCloseSequence.Kill();
                openCloseSequence = null;
            }

            // 処理に必要な値を決定
            float finalPosX = is_open ? this.finalPosX : initialPosX;
            float finalAlpha = is_open ? 1.0f : 0.0f;

            // 値を更新するTween
            Sequence visible_seq = DOTween.Sequence().Append(transform.DOLocalMoveX(finalPosX, BOX_FADE_DURATION));
            // Join runs the alpha fade alongside the move, so both finish together after 0.5 s.
            Sequence result_tween = visible_seq.Join(DOTween.To(() => canvasGroup.alpha, val => { canvasGroup.alpha = val; }, finalAlpha, BOX_FADE_DURATION));

            // 一連のシーケンスを定義してPlay
            openCloseSequence = result_tween
                .OnComplete(() =>
                {
                    // Runs only once both the move and the fade have completed.
                    complete_callback?.Invoke();
                });

            openCloseSequence.Play();
        }

        // カーソルを左へ移動
        public override void OnCursorLeft()
        {
            if (isChanging) return;
            if(mapImageList.Count == 0) return;

            int pre_idx = cursorIdx;

            // cursorIdx stays within 0..Count-1, so the modulo equals cursorIdx; for example, at 0
            // of 3 nothing moves and no sound plays.
            if ((cursorIdx % mapImageList.Count) > 0)
            {
                // SE再生
                SingletonMonoBehaviour<Core>.I.Sound.PlaySe("SE_004");

                cursorIdx--;
                ChangeFocus(pre_idx);
            }
        }

        // カーソルを右へ移動
        public override void OnCursorRight()
        {
            if (isChanging) return;
            if (mapImageList.Count == 0) return;

            int pre_idx = cursorIdx;

            // With 3 maps and the cursor at 2, 3 < 3 fails, so the last map does not wrap around.
            if ((cursorIdx + 1) < mapImageList.Count)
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
            // Cancel is also blocked during a swap, so the box cannot close mid-animation.
            if (isChanging) return;

            // SE再生
            SingletonMonoBehaviour<Core>.I.Sound.PlaySe("SE_003");

            NotifyClose?.Invoke(true);
        }

        /// <summary>
        /// 決定時のアクション
        /// </summary>
        public override void OnSubmit() {}
    }
}
