/*
 * Shows and hides the ring mark with scale tweens. Enabling activates the object, loads the icon
 * of the item stored under the 使用アイテム script value and grows the mark. Only when that grow tween
 * finishes do the ping-pong mover start and IsActive turn true. Disabling clears IsActive and
 * stops the mover at once, then shrinks the mark and deactivates the object.
 */
using DG.Tweening;
using Cymemex.Framework;
using UnityEngine;

namespace Alriria
{
    /// <summary>
    /// 「輪」のマークのコントローラー
    /// </summary>
    public class UseItemMarkController : MonoBehaviour
    {
        private const float SHOW_HIDE_DURATION = 0.25f;     // 表示・非表示処理の時間

        [SerializeField] private SpriteRenderer itemIcon;   // アイテムアイコン

        public bool IsActive { get; private set; }          // アイテム使用中か
        private PingPongMover mover;                        // オブジェクトをピンポン移動させるスクリプト

        private void Awake()
        {
            mover = GetComponent<PingPongMover>();
            mover.enabled = false;              // ピンポン移動無効
            gameObject.SetActive(false);        // 非アクティブ化
            // Starting at scale zero makes the first show grow from nothing.
            transform.localScale = Vector3.zero;// マークのスケールを初期化

            IsActive = false;
        }

        /// <summary>
        /// 左右反転処理
        /// </summary>
        /// <param name="is_flip">左右反転するか</param>
        public void FlipX(bool is_flip)
        {
            itemIcon.flipX = is_flip;
        }

        /// <summary>
        /// 有効化処理
        /// </summary>
        /// <param name="is_on"></param>
        public void SetEnable(bool is_on)
        {
            if (is_on)
            {
                gameObject.SetActive(true);

                // 現在選択しているアイテムのアイコンを設定
                var gameDataModel = Core.I.App.gameDataModel;
                var itemId = gameDataModel.GetScriptValue("使用アイテム");
                var itemImage = gameDataModel.GetItemImage(itemId);
                itemIcon.sprite = itemImage;

                // 表示処理 完了後にピンポン移動開始
                transform.DOKill();
                transform.DOScale(1f, SHOW_HIDE_DURATION).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    mover.enabled = true;
                    IsActive = true;
                });
            }
            else
            {
                // IsActive is cleared before the tween, so cancel handlers stop treating the mark
                // as active immediately.
                IsActive = false;

                // ピンポン移動を停止
                mover.enabled = false;

                // 非表示処理 完了後にGameObjectを非アクティブ化
                transform.DOScale(0, SHOW_HIDE_DURATION).SetEase(Ease.InBack).OnComplete(()=> 
                {
                    gameObject.SetActive(false);
                });
            }
        }
    }
}
