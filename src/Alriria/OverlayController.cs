/*
 * Shows and hides an overlay with two effect strips. Awake hides it and records the strips'
 * starting positions. Show makes it visible at once and nudges each strip diagonally. Close fades
 * the group out over 0.5 s and only then puts the strips back, so the next Show starts from the
 * same place.
 */
using UnityEngine;
using DG.Tweening;

namespace Alriria
{
    /// <summary>
    /// 画面中央付近のオーバーレイ演出
    /// </summary>
    public class OverlayController : MonoBehaviour
    {
        private const float FADE_DURATION = 0.5f;

        private const float EFFECT_DURATION = 0.5f;
        /// <summary>
        /// Offsets applied relative to the current position: the left strip moves 20 left and 20
        /// up, the right strip the opposite way.
        /// </summary>
        private readonly Vector3 leftEffectMoveDelta = new Vector3(-20.0f, 20.0f, 0.0f);
        private readonly Vector3 rightEffectMoveDelta = new Vector3(20.0f, -20.0f, 0.0f);

        [SerializeField]
        private Transform leftEffect;
        [SerializeField]
        private Transform rightEffect;

        // 演出用に初期座標を保持しておく
        private Vector3 leftEffectinitialPos;
        private Vector3 rightEffectinitialPos;

        private CanvasGroup canvasGroup;

        private void Awake()
        {
            canvasGroup = GetComponent<CanvasGroup>();
            // Hidden until Show is called.
            canvasGroup.alpha = 0.0f;

            leftEffectinitialPos = leftEffect.localPosition;
            rightEffectinitialPos = rightEffect.localPosition;
        }

        // エフェクト帯を表示する
        public void Show()
        {
            // 表示
            canvasGroup.alpha = 1.0f;

            // 左右でそれぞれ斜め方向に、現在の位置から少しだけ移動する
            // 移動演出は完了まで指定秒数かけて行う
            leftEffect.DOLocalMove(leftEffectMoveDelta, EFFECT_DURATION).SetRelative().SetEase(Ease.OutQuart);
            // SetRelative makes each vector an offset, so a strip at (0,0,0) ends at (-20,20,0);
            // calling Show twice without Close moves the strips another step.
            rightEffect.DOLocalMove(rightEffectMoveDelta, EFFECT_DURATION).SetRelative().SetEase(Ease.OutQuart);
        }

        // エフェクト帯を非表示にする
        public void Close()
        {
            // The fade always runs from 1 to 0, whatever the current alpha is.
            DOVirtual.Float(1.0f, 0.0f, FADE_DURATION, (float value) =>
            {
                // Float値でキャンバスグループのアルファ値を管理する
                canvasGroup.alpha = value;
            })
            .OnComplete(() =>
            {
                // 元の座標に戻しておく
                leftEffect.localPosition = leftEffectinitialPos;
                // Positions are reset only after the fade completes, so the jump back is not
                // visible.
                rightEffect.localPosition = rightEffectinitialPos;
            });
        }

        // Tweenの終了処理
        private void OnDestroy()
        {
            // Kills tweens whose target is this component or either strip transform, so none keep
            // running after destruction.
            this.DOKill();
            leftEffect.DOKill();
            rightEffect.DOKill();
        }
    }
}
