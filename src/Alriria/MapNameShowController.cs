/*
 * Shows a map name with an underline that fills in, holds and then empties again. Show and Hide
 * each kill the running sequence without completing it, so a killed Show never reaches its Hide
 * call. Hide ends by clearing the text, which also resets the fill to zero.
 */
using DG.Tweening.Core;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Alriria
{
    public class MapNameShowController : MonoBehaviour
    {
        [SerializeField] private Image underLineImg;

        private const float UNDERLINE_SHOW_DRATION = 1.0f;

        private SuperTextMesh mapNameText;

        private Sequence tweenSeq;

        void Awake()
        {
            mapNameText = GetComponentInChildren<SuperTextMesh>();
            SetMapName(string.Empty);
            underLineImg.fillAmount = 0.0f;
        }

        public void SetMapName(string name)
        {
            mapNameText._text = name;
            mapNameText.Rebuild(false);
            underLineImg.fillAmount = 0f;
        }

        public void Show()
        {
            if (tweenSeq != null)
            {
                tweenSeq.Kill(false);
            }

            mapNameText.Read();

            // The tween reads and writes this local value, so the underline fill follows it from 0
            // to 1.
            var amount = 0f;

            tweenSeq = DOTween.Sequence()
                .Append(DOTween.To(
                     () => amount,
                     (val) => {
                         underLineImg.fillAmount = val;
                         amount = val;
                     },
                     UNDERLINE_SHOW_DRATION,
                     UNDERLINE_SHOW_DRATION))
                .AppendInterval(mapNameText.totalReadTime - UNDERLINE_SHOW_DRATION + 3f)
                .OnComplete(() => { Hide(); })
            ;

            tweenSeq.Play();
        }

        public void Hide()
        {
            if (tweenSeq != null)
            {
                tweenSeq.Kill(false);
            }

            mapNameText.Unread();

            var amount = 1f;

            tweenSeq = DOTween.Sequence()
                .Append(DOTween.To(
                        () => amount,
                        (val) => {
                            underLineImg.fillAmount = val;
                            amount = val;
                        },
                        0f,
                        UNDERLINE_SHOW_DRATION))
                        .SetAutoKill(true)
                        .OnComplete(() => { SetMapName(string.Empty); })
                ;
            tweenSeq.Play();
        }
    }
}
