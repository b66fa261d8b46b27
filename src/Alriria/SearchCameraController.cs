/*
 * Controls the search-scene camera, which moves through its parent transform and shakes through
 * its own local position. Awake caches the parent's starting Z, the DepthOfField and Vignette
 * overrides with their starting values, a child CanvasGroup letterbox and a child Light2D, whose
 * intensity it stores and then zeroes. FixedUpdate eases the parent toward the focus target inside
 * the limits given to SetMoveLimit. ScrollTo, ChangeHideMode and the blur, zoom, light and shake
 * methods start DOTween tweens on these cached objects. Initialize clears the follow state and
 * resets the letterbox, vignette and shake.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.Experimental.Rendering.Universal;
using DG.Tweening;

namespace Alriria
{
    /// <summary>
    /// 探査カメラ制御
    /// </summary>
    public class SearchCameraController : CameraMonoBehaviour
    {
        /// <summary>
        /// Each physics step closes 10% of the remaining gap, so a target 10 units away is 9 units
        /// away after one step and 8.1 after two.
        /// </summary>
        const float FOLLOW_LERP_RATE = 0.1f;  // 追従割合
        const float CHANGE_HIDE_MODE_DURATION = 0.75f; // 隠れ演出に入るまでにかかる時間
        const float HIDING_VIGNETTE_FINAL_VAL = 0.6f; // 隠れてるとき時のVignette効果の強さ
        /// <summary>
        /// Multiplies the initial orthographic size, so hiding halves the visible area's height.
        /// </summary>
        const float HIDING_ZOOM_IN_FINAL_RATE = 0.5f; // 隠れてるとき時の倍率

        CanvasGroup letterBox;          // レターボックス用のUI
        Vector2 moveLimitForLeftBottom; // 移動制限左下
        Vector2 moveLimitForRightTop;   // 移動制限右上
        bool isIgnoreLimit;             // 移動制限を無視するかどうか
        Transform focusTarget;          // フォーカスするトランスフォーム情報

        /// <summary>
        /// Reused as the Z of every follow, scroll and hide target, so those moves keep the
        /// camera's depth.
        /// </summary>
        float initialPositionZ;                   // 初期配置時のカメラのZ座標  
        DepthOfField blurEffect;                  // ブラー効果
        Vignette vignetteEffect;                  // Vignette効果    
        float initialvignetteIntensity;           // 初期Vignette効果の強さ
        float initialBlurRate;                    // 初期ブラー具合
        Light2D hidingLight;                      // 隠れるときのライト
        float hidingLightFinalIntensity;          // 最終的なライトの強さ
        Tweener vibrateTween;                     // 振動Tween

        //*********************************************************
        // UnityEvent
        //*********************************************************
        protected override void Awake()
        {
            base.Awake();

            initialPositionZ = transform.parent.localPosition.z;

            postProcessVolume.profile.TryGet<DepthOfField>(out blurEffect);
            // The focus distance at load counts as the unblurred value that SetBlur scales from.
            initialBlurRate = blurEffect.focusDistance.value;

            postProcessVolume.profile.TryGet<Vignette>(out vignetteEffect);
            initialvignetteIntensity = vignetteEffect.intensity.value;

            letterBox = GetComponentInChildren<CanvasGroup>();

            hidingLight = GetComponentInChildren<Light2D>();
            hidingLightFinalIntensity = hidingLight.intensity;
            // The light starts dark; ChangeLightForHide tweens between 0 and this stored
            // intensity.
            hidingLight.intensity = 0.0f;
        }

        /// <summary>
        /// ブラー効果設定
        /// </summary>
        /// <param name="is_active">ブラー効果が有効か？</param>
        /// <param name="duration">効果の持続時間</param>
        public void SetBlur(bool is_active, float duration)
        {
            Debug.Log(string.Format("SearchCamera::ブラー設定 {0} / {1}", is_active, duration));
            // Returns early when the override is already in the requested state, so repeated calls
            // do not restart the fade.
            if (is_active == blurEffect.active)
            {
                return;
            }

            if (is_active)
            {
                blurEffect.active = true;
                blurEffect.focusDistance.value = initialBlurRate;

                letterBox.alpha = 0.0f;
            }
            else
            {
                letterBox.alpha = 1.0f;
                blurEffect.focusDistance.value = 0.1f;
            }

            // Turning blur on tweens val from 0 to 1, so the focus distance falls from its initial
            // value to 0 while the letterbox fades in. Turning it off runs 1→0; with an initial
            // value of 10, the distance rises 0→10 as the letterbox fades out.
            var rate = is_active ? 0.0f : 1.0f;
            DOTween.To(() => rate, val =>
            {
                blurEffect.focusDistance.value = (1.0f - val) * initialBlurRate;
                letterBox.alpha = val;
            }, 1.0f - rate, duration)
            .OnComplete(() =>
            {
                // The override is switched off only after the fade-out ends, so the blur stays
                // visible while it eases back.
                blurEffect.active = is_active;
            });
        }

        /// <summary>
        /// 物理挙動更新
        /// </summary>
        void FixedUpdate()
        {
            // Tweens of the parent from ScrollTo and ChangeHideMode write the same position, so
            // following keeps pulling toward the target while they run unless limits are ignored.
            FollowTarget(false);
        }

        /// <summary>
        /// 対象を追従する
        /// </summary>
        void FollowTarget(bool is_immediate)
        {
            // Ignoring limits stops following altogether rather than following without clamping.
            if (isIgnoreLimit || focusTarget == null)
            {
                return;
            }

            var next_pos = focusTarget.position;
            next_pos.z = initialPositionZ;

            // Each axis is clamped on its own; for example, limits (0,0)–(20,5) and a target at
            // (-3,8) give (0,5).
            if (next_pos.x < moveLimitForLeftBottom.x)
            {
                next_pos.x = moveLimitForLeftBottom.x;
            }
            else if (next_pos.x > moveLimitForRightTop.x)
            {
                next_pos.x = moveLimitForRightTop.x;
            }

            if (next_pos.y < moveLimitForLeftBottom.y)
            {
                next_pos.y = moveLimitForLeftBottom.y;
            }
            else if (next_pos.y > moveLimitForRightTop.y)
            {
                next_pos.y = moveLimitForRightTop.y;
            }

            // The fixed lerp rate is applied once per FixedUpdate, so the approach speed depends
            // on the physics step rate.
            transform.parent.position = is_immediate ? next_pos : Vector3.Lerp(transform.parent.position, next_pos, FOLLOW_LERP_RATE);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            isIgnoreLimit = false;
            focusTarget = null;
            letterBox.alpha = 0.0f;
            vignetteEffect.intensity.value = initialvignetteIntensity;
            // Also returns the camera to a zero local offset if a shake was running.
            StopVibration();
        }

        /// <summary>
        /// 移動制限設定
        /// </summary>
        public void SetMoveLimit(Vector2 left_bottom, Vector2 right_top)
        {
            moveLimitForLeftBottom = left_bottom;
            moveLimitForRightTop = right_top;
        }

        /// <summary>
        /// 強制カメラピント合わせ
        /// </summary>
        public void ForceCameraFocus()
        {
            // Snaps straight to the clamped target instead of easing, with the same target and
            // ignore checks.
            FollowTarget(true);
        }

        /// <summary>
        /// 追従対象設定
        /// </summary>
        public void SetFocusTarget(Transform target)
        {
            focusTarget = target;
        }

        /// <summary>
        /// 座標制限無視設定
        /// </summary>
        /// <param name="is_on">無視するか？</param>
        public void SetMoveLimitIgnore(bool is_on)
        {
            isIgnoreLimit = is_on;
        }

        public void ScrollTo(Vector2 to_position, float duration, System.Action complete_callback)
        {
            // The Vector2 converts with Z 0, which is then replaced by the stored depth; this move
            // is not clamped to the limits.
            Vector3 next_pos = to_position;
            next_pos.z = initialPositionZ;

            transform.parent.DOMove(next_pos, duration)
                .OnComplete(() =>
                {
                    if (complete_callback != null)
                    {
                        complete_callback();
                    }
                });
        }

        public void ZoomInOut(float zoom_rate, float duration, System.Action complete_callback)
        {
            // The rate is relative to the initial size, not the current one: on an initial size of
            // 5, a rate of 0.5 gives 2.5 and 1.0 restores 5.
            var to_zoom = initialOrthographicSize * zoom_rate;
            var tween = DOTween.To(() => thisCamera.orthographicSize, value => thisCamera.orthographicSize = value, to_zoom, duration)
                .OnComplete(() =>
                {
                    if (complete_callback != null)
                    {
                        complete_callback();
                    }
                });
        }

        public void ChangeLightForHide(bool is_on, float duration)
        {
            DOTween.To(() => hidingLight.intensity, val => hidingLight.intensity = val, is_on ? hidingLightFinalIntensity : 0.0f, duration);
        }

        /// <summary>
        /// 隠れるモードの変更
        /// </summary>
        /// <param name="is_on">ONか？</param>
        public void ChangeHideMode(bool is_on, float duration = CHANGE_HIDE_MODE_DURATION, System.Action complete_callback = null)
        {
            DOTween.To(() => vignetteEffect.intensity.value, val => vignetteEffect.intensity.value = val,
                is_on ? HIDING_VIGNETTE_FINAL_VAL : initialvignetteIntensity, duration);

            // Reads focusTarget, so a target must be set first. The vignette, move and zoom share
            // one duration, and only the zoom reports completion.
            var next_pos = focusTarget.position;
            next_pos.z = initialPositionZ;
            transform.parent.DOMove(next_pos, duration);

            ZoomInOut(is_on ? HIDING_ZOOM_IN_FINAL_RATE : 1.0f, duration, complete_callback);
        }

        public void PlayVibration(float duration)
        {
            StopVibration();

            // A negative duration shakes in 1 s cycles that loop until StopVibration; any other
            // duration shakes once for that time. Only Y moves, by at most 0.02, with a vibrato of
            // 5.
            if (duration < 0.0f)
            {
                vibrateTween = transform.DOShakePosition(1.0f, new Vector3(0, 0.02f, 0), 5
                    ).SetLoops(-1);
            }
            else
            {
                vibrateTween = transform.DOShakePosition(duration, new Vector3(0, 0.02f, 0), 5
                    );
            }
        }

        public void StopVibration()
        {
            if (vibrateTween != null)
            {
                // Kill(false) stops without completing the shake, so the local offset is reset by
                // hand to rest the camera on its parent.
                vibrateTween.Kill(false);
                vibrateTween = null;
                transform.localPosition = Vector3.zero;
            }
        }
    }
}
