/*
 * Jitters this object's local position by a random amount whose width scales with a rate, and
 * ChangeEffect moves that rate linearly to a target over a duration. Each LateUpdate first
 * advances that change, then takes away last frame's offset and adds a fresh one, so the jitter
 * never builds up and moves made elsewhere are kept.
 */
using System;
using UnityEngine;

namespace Cymemex.PostProcess
{
    /// <summary>
    /// カメラを振動させるエフェクト
    /// 振動の強さ（レート）を指定時間かけて変化させ、強さに応じてカメラの位置を毎フレーム揺らす
    /// </summary>
    public class CameraShakeEffect : MonoBehaviour
    {
        /// <summary>
        /// レート1の時の最大振れ幅
        /// </summary>
        [SerializeField] private float shakeWidth = 0.1f;

        private float rate = 0f;
        private float startRate = 0f;
        private float targetRate = 0f;
        private float duration = 0f;
        private float elapsedTime = 0f;
        private bool isChanging = false;
        /// <summary>
        /// Cleared before it is invoked, so a callback that calls ChangeEffect again keeps its new
        /// callback.
        /// </summary>
        private Action completeCallback = null;
        /// <summary>
        /// 前フレームで加えた揺れ分。次のフレームで戻してから揺らし直す
        /// </summary>
        private Vector3 shakeOffset = Vector3.zero;

        /// <summary>
        /// 振動中かどうか
        /// </summary>
        public bool IsActive => rate > 0f;

        /// <summary>
        /// 初期化（振動を止め、位置を戻す）
        /// </summary>
        public void Initialize()
        {
            ResetOffset();
            rate = 0f;
            isChanging = false;
            completeCallback = null;
        }

        /// <summary>
        /// 振動の強さを変化させる
        /// </summary>
        /// <param name="rate">目標の強さ（0で停止）</param>
        /// <param name="duration">変化にかける時間（秒）。0以下なら即時</param>
        /// <param name="complete_callback">変化し終えた時に呼ばれる</param>
        public void ChangeEffect(float rate, float duration, Action complete_callback)
        {
            // Starting from the current rate keeps a change made midway smooth; 0.5 toward 0 over
            // 2 s gives 0.25 after 1 s.
            startRate = this.rate;
            targetRate = rate;
            this.duration = duration;
            elapsedTime = 0f;
            completeCallback = complete_callback;
            isChanging = true;
            if (duration <= 0f)
            {
                FinishChange();
            }
        }

        private void LateUpdate()
        {
            if (isChanging)
            {
                // Scaled time, so the change stands still while Time.timeScale is 0.
                elapsedTime += Time.deltaTime;
                if (elapsedTime >= duration)
                {
                    FinishChange();
                }
                else
                {
                    rate = Mathf.Lerp(startRate, targetRate, elapsedTime / duration);
                }
            }

            ResetOffset();
            if (rate > 0f)
            {
                var width = shakeWidth * rate;
                // The width is shakeWidth times rate, e.g. 0.1 × 0.5 gives up to ±0.05 on x and y,
                // and z is left alone.
                shakeOffset = new Vector3(UnityEngine.Random.Range(-width, width), UnityEngine.Random.Range(-width, width), 0f);
                transform.localPosition += shakeOffset;
            }
        }

        private void FinishChange()
        {
            rate = targetRate;
            isChanging = false;
            if (rate <= 0f)
            {
                ResetOffset();
            }
            var callback = completeCallback;
            completeCallback = null;
            callback?.Invoke();
        }

        private void ResetOffset()
        {
            // Only the recorded offset is undone, so a second call in a row changes nothing.
            transform.localPosition -= shakeOffset;
            shakeOffset = Vector3.zero;
        }
    }
}
