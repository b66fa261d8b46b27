using System.Collections;
using UnityEngine;

namespace Cymemex.Framework
{
    /// <summary>
    /// シーン遷移時の暗幕
    /// Open fades the cover out to show the scene, Close fades it in. In exclusive mode the cover
    /// is held by its owner, so Open and Close leave it as it is.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class LoadingTransition : TransitionBase
    {
        private CanvasGroup canvasGroup;
        private bool isExclusiveMode = false;

        public override bool IsOpen { get { return Cover.alpha <= 0f; } }

        private CanvasGroup Cover {
            get {
                if (canvasGroup == null) {
                    canvasGroup = GetComponent<CanvasGroup>() ?? gameObject.AddComponent<CanvasGroup>();
                }
                return canvasGroup;
            }
        }

        /// <summary>
        /// 排他モード切替
        /// </summary>
        public void SetExclusiveMode(bool is_on)
        {
            isExclusiveMode = is_on;
        }

        public override IEnumerator Open(float interval)
        {
            if (isExclusiveMode) {
                yield break;
            }
            yield return Fade(0f, interval);
            Cover.blocksRaycasts = false;
        }

        public override IEnumerator Close(float interval)
        {
            if (isExclusiveMode) {
                yield break;
            }
            Cover.blocksRaycasts = true;
            yield return Fade(1f, interval);
        }

        private IEnumerator Fade(float to, float interval)
        {
            float from = Cover.alpha;
            for (float t = 0f; t < interval; t += Time.unscaledDeltaTime) {
                Cover.alpha = Mathf.Lerp(from, to, t / interval);
                yield return null;
            }
            Cover.alpha = to;
        }
    }
}
