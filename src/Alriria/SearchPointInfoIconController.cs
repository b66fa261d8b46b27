/*
 * Shows a map icon sprite that fades in once the player has stayed in this trigger for 0.2 seconds
 * and fades out when the player leaves. stayTime works as a small state: -1 means idle, a positive
 * value counts down, and 0 means the icon has been shown. For example, the player enters, the
 * value is set to 0.2, and frames of 0.1 and 0.15 seconds bring it to -0.05, which is clamped to 0
 * and starts a 0.25 second fade to full opacity.
 */
using DG.Tweening;
using NaughtyAttributes;
using Cymemex.Framework;
using UnityEngine;

namespace Alriria
{
    public class SearchPointInfoIconController : MonoBehaviour
    {
        private const float STAY_TIME_FOR_SHOW_ICON = 0.2f;        // 見えるまでの滞在時間.
        private const float FADE_DURATION = 0.25f;                 // フェード時間.
        /// <summary>
        /// White at zero alpha, so the icon starts invisible until the fade-in.
        /// </summary>
        private readonly Color initialColor = new Color(1, 1, 1, 0f);

        [SerializeField]
        private MapIconTableData mapIconTableData;

        [SerializeField]
        private MapIconTableData.ICON_TYPE iconType;

        [SerializeField]
        private bool isEnabled = true;

        private SpriteRenderer spriteRenderer;

        private float stayTime;

        private void Awake()
        {
            this.stayTime = -1f;
            this.spriteRenderer = GetComponent<SpriteRenderer>();

            this.spriteRenderer.color = this.initialColor;
            // The sprite is chosen once, from the icon type and enabled flag.
            this.spriteRenderer.sprite = this.mapIconTableData.GetIconSprite(this.iconType, this.isEnabled);
        }

        private void Update()
        {
            if( this.stayTime > 0f )
            {
                this.stayTime -= Time.deltaTime;
                if( this.stayTime < 0f )
                {
                    this.stayTime = 0f;
                    this.spriteRenderer.DOFade(1, FADE_DURATION);
                }
            }
        }

        private void OnDestroy()
        {
            // Stops any fade still running on the renderer when this object is destroyed.
            this.spriteRenderer?.DOKill();
        }

        /// <summary>
        /// プレイヤーの滞在時間を記録.
        /// </summary>
        /// <param name="collision"></param>
        public void OnTriggerStay2D(Collider2D collision)
        {
            if (collision.CompareTag("Player") == false)
            {
                return;
            }

            // The countdown starts only from idle, so staying in the trigger does not restart it
            // and no second fade begins once the icon is shown.
            if( this.stayTime <= -1f )
            {
                this.stayTime = STAY_TIME_FOR_SHOW_ICON;
            }
        }

        /// <summary>
        /// フェードアウトさせる.
        /// </summary>
        /// <param name="collision"></param>
        public void OnTriggerExit2D(Collider2D collision)
        {
            if( collision.CompareTag("Player") == false )
            {
                return;
            }

            // Returning to idle lets the next visit start a new 0.2 second countdown.
            this.stayTime = -1f;
            this.spriteRenderer.DOFade(0f, FADE_DURATION);
        }
    }
}
