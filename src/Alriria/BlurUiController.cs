using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

namespace Alriria {
	/// <summary>
	/// Pulses an Image's alpha with a DOTween sequence that fades to a minimum transmittance and
	/// back. Initialize must run after Awake and before SetImageEnable or SetBlurEnable, because
	/// both use the sequence it builds.
	/// </summary>
	public class BlurUiController : MonoBehaviour {
        private Image blurImage;
        private Sequence sequence;

        private void Awake() {
            blurImage = GetComponent<Image>();
        }

        /// <summary>自身の初期化を行います</summary>
        /// <param name="min_transmittance">最小透過率</param>
        /// <param name="duration">アニメーション時間</param>
        /// <param name="loop_cnt">ループの回数</param>
        public void Initialize(float min_transmittance, float duration, int loop_cnt) {
            // Fades from the image's current alpha to min_transmittance; the Yoyo loops then play
            // the fade back.
            var fade = blurImage.DOFade(min_transmittance, duration);

            sequence = DOTween.Sequence();
            sequence.Append(fade)
                .SetLoops(loop_cnt, LoopType.Yoyo);

            SetImageEnable(false);
        }

        public void SetBlurEnable(bool value) {
            if (value) {
                sequence.Play();
            } else {
                sequence.Pause();
            }
        }

        /// <summary>自身の表示状態を変更します</summary>
        /// <param name="value">trueなら表示</param>
        public void SetImageEnable(bool value) {
            blurImage.enabled = value;
            // Restarts from the beginning on every call, whether the image is being shown or
            // hidden.
            sequence.Restart();
        }

        private void OnDestroy() {
            sequence?.Kill();
        }
    }
}
