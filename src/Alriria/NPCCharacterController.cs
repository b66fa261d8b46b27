/*
 * Drives a non-player character on top of BaseSearchCharaController. Awake finds a child Light2D
 * and dims it to the low end of the brightness range, and Initialize then starts an endless
 * pulsing tween on that light, so Awake must run first. ForceMove turns the character toward a
 * target X, plays the named motion and tweens it there, returning to the wait motion on arrival.
 * SetActive switches the light together with the base state, and SetOperatable does nothing for
 * this character.
 */
using UnityEngine;
using UnityEngine.Assertions;
using DG.Tweening;

namespace Alriria
{
    /// <summary>
    /// NPCキャラ制御
    /// </summary>
    public class NPCCharacterController : BaseSearchCharaController
    {
        /// <summary>
        /// One forward pass brightens for 2 s, holds for 1 s and darkens for 2 s, 5 s in total.
        /// </summary>
        const float BRIGHTENS_BODY_DURATION = 2.0f; // 体を輝かせている時間
        const float KEEP_BRIGTENS_DURATION = 1.0f;  // 光らせ続けている時間
        const float DARKEN_BODY_DURATION = 2.0f;    // 体を暗くしている時間

        /// <summary>
        /// x is the dim intensity set in Awake and the low end of the pulse; y is the peak the
        /// pulse brightens to.
        /// </summary>
        [SerializeField, NaughtyAttributes.MinMaxSlider(0, 10), CustomLabel("体の明るさ")]
        private Vector2 bodyBrightenRange;

        UnityEngine.Experimental.Rendering.Universal.Light2D light2d;   // NPCの2Dライト

        public GameDefine.ACTOR Actor
        {
            get { return actor; }
        }

        //*********************************************************
        // UnityEvent
        //*********************************************************
        protected override void Awake()
        {
            base.Awake();

            // Passing true also searches inactive children, so the light is found even while its
            // object is switched off.
            light2d = GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.Light2D>(true);
            light2d.intensity = bodyBrightenRange.x;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            motionCtrl.Initialize();

            // The sequence loops forever (-1) in Yoyo mode, so each brighten-hold-darken pass is
            // followed by the same pass played backward. For example, a range of (1, 5) rises 1→5
            // over 2 s, holds, and then falls back to 1.
            DOTween.Sequence()
                .Append(DOTween.To(() => light2d.intensity, val => light2d.intensity = val, bodyBrightenRange.y, BRIGHTENS_BODY_DURATION))
                .AppendInterval(KEEP_BRIGTENS_DURATION)
                .Append(DOTween.To(() => light2d.intensity, val => light2d.intensity = val, bodyBrightenRange.x, DARKEN_BODY_DURATION))
                .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).Play();

        }

        /// <summary>
        /// アクティブ状態設定
        /// </summary>
        /// <param name="is_on">ON/OFF</param>
        public override void SetActive(bool is_on)
        {
            base.SetActive(is_on);

            light2d.enabled = is_on;
        }

        /// <summary>
        /// モーション名からモーションを指定して移動
        /// </summary>
        /// <param name="motion_name">モーション名</param>
        /// <param name="pos_x">移動先X座標</param>
        /// <param name="duration">所要時間</param>
        /// <param name="complete_callback">移動終了コールバック</param>
        public override void ForceMove(string motion_name, float pos_x, float duration, System.Action complete_callback)
        {
            // The character faces left only when the target X is smaller than its current local X,
            // so an equal X faces right.
            bool is_left = transform.localPosition.x > pos_x;
            SetDirection(is_left);
            motionCtrl.PlayMotionFromPoseName(motion_name);

            // Kill(true) completes a running move, which fires its OnComplete. That snaps the
            // character to the old target, starts the wait motion and invokes the old callback
            // before the new tween is created.
            if (forceMoveTween != null)
            {
                forceMoveTween.Kill(true);
            }

            forceMoveTween =
            transform
                .DOLocalMoveX(pos_x, duration)
                .SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    forceMoveTween = null;

                    // Writes the exact target X so the character ends precisely on it.
                    transform.SetLocalPositionX(pos_x);
                    motionCtrl.StartWait();
                    complete_callback?.Invoke();
                });
        }

        public override void SetOperatable(bool is_on)
        {
            // NOP
        }
    }
}
