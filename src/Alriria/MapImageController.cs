/*
 * Animates one map Image. Initialize shows a sprite centred at x 0, or a transparent image when
 * there is nothing to show. ChangeMapImage chains Close and then Open, so the old sprite slides
 * out and fades while the new one slides in from the opposite side. Each half takes 0.25 s, so a
 * full swap lasts about 0.5 s before complete_callback runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Alriria
{
    /// <summary>
    /// マップ画像を表示するためのコントローラ
    /// </summary>
    public class MapImageController : MonoBehaviour
    {
        /// <summary>
        /// White with zero alpha; fading between this and Color.white changes only transparency.
        /// </summary>
        private readonly Color MAP_CLOSE_FINAL_COLOR = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        // マップUIの初期座標
        private const float MAP_OPEN_INITIAL_POS_X = 240f;
        // マップを開くまでの時間（s）
        private const float MAP_OPEN_DURATION = 0.25f;
        // マップUIの最終座標
        private const float MAP_CLOSE_FINAL_POS_X = -240f;
        // マップを閉じるまでの時間（s）
        private const float MAP_CLOSE_DURATION = 0.25f;

        // マップ画像
        private Image mapImage;

        private void Awake()
        {
            // コンポーネント取得
            mapImage = GetComponent<Image>();
        }

        /// <summary>
        /// マップ画像を初期化する
        /// </summary>
        /// <param name="map_sprite">マップSprite</param>
        /// <param name="is_empty">所持アイテムが0個で空か</param>
        public void Initialize(Sprite map_sprite, bool is_empty)
        {
            // 初期表示
            mapImage.sprite = map_sprite;
            // An empty box shows a fully transparent image rather than a white one.
            mapImage.color = (is_empty) ? MAP_CLOSE_FINAL_COLOR : Color.white;

            // 適切な位置に移動
            transform.SetLocalPositionX(0f);
        }

        /// <summary>
        /// マップ画像を変更する
        /// </summary>
        /// <param name="map_sprite">ページ変更する画像</param>
        /// <param name="is_left">左へ動くか 右へ動くか</param>
        /// <param name="complete_callback">処理完了後のコールバック</param>
        public void ChangeMapImage(Sprite map_sprite, bool is_left, Action complete_callback)
        {
            // 演出開始
            Close(is_left, () =>
            {
                // The sprite is swapped only after Close has faded the image out, so the change is
                // hidden.
                Open(map_sprite, is_left, complete_callback);
            });
        }

        /// <summary>
        /// マップ画像を開く演出
        /// </summary>
        /// <param name="map_sprite">ページ変更する画像</param>
        /// <param name="is_left">左へ動くか 右へ動くか</param>
        /// <param name="complete_callback">処理完了後のコールバック</param>
        private void Open(Sprite map_sprite, bool is_left, Action complete_callback)
        {
            // is_left true starts the new image at +240 and slides it to 0; false starts it at
            // -240. This mirrors Close, so the image leaves on one side and enters from the other.
            float initial_pos_x = (is_left) ? MAP_OPEN_INITIAL_POS_X : MAP_CLOSE_FINAL_POS_X;
            mapImage.sprite = map_sprite;
            mapImage.color = MAP_CLOSE_FINAL_COLOR;
            transform.SetLocalPositionX(initial_pos_x);
            // The move is not awaited; completion is tied to the colour tween below, which has the
            // same 0.25 s duration.
            transform.DOLocalMoveX(0f, MAP_OPEN_DURATION);

            mapImage.DOColor(Color.white, MAP_OPEN_DURATION)
                .OnComplete(() =>
                {
                    complete_callback?.Invoke();
                });
        }

        /// <summary>
        /// マップ画像を閉じる演出
        /// </summary>
        /// <param name="is_left">左へ動くか 右へ動くか</param>
        /// <param name="complete_callback">処理完了後のコールバック</param>
        private void Close(bool is_left, Action complete_callback)
        {
            // is_left true sends the old image to -240; false sends it to +240.
            float final_pos_x = (is_left) ? MAP_CLOSE_FINAL_POS_X : MAP_OPEN_INITIAL_POS_X;
            transform.DOLocalMoveX(final_pos_x, MAP_CLOSE_DURATION);

            mapImage.DOColor(MAP_CLOSE_FINAL_COLOR, MAP_CLOSE_DURATION)
                .OnComplete(() =>
                {
                    complete_callback?.Invoke();
                });
        }
    }
}
