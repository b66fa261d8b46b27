/*
 * Swaps the sprite of the SpriteRenderer on the same object between two serialized sprites. Awake
 * must run before SetSprite, because Awake caches the renderer.
 */
using UnityEngine;

namespace Alriria
{
    public class GimmickOnOffSpriteChangeController : MonoBehaviour
    {
        [SerializeField]
        private Sprite onSprite;
        [SerializeField]
        private Sprite offSprite;

        private SpriteRenderer spriteRenderer;

        public void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        public void SetSprite(bool is_on) 
        {
            spriteRenderer.sprite = is_on ? onSprite : offSprite;
        }
    }
}
