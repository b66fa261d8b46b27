/*
 * Creates a cursor from a prefab as a child at a fixed offset and shows or hides its sprite. The
 * sprite starts hidden and SetEnable switches it. A "SearchLight"-tagged collider leaving this
 * trigger hides it again.
 */
using UnityEngine;

namespace Alriria
{
    public class LightReaction : MonoBehaviour
    {
        [SerializeField]
        private GameObject cursorPrefab;
        [SerializeField]
        private Vector2 offset;

        private GameObject cursorInstanse;
        private SpriteRenderer spriteRenderer;

        private void Start()
        {
            // spriteRenderer is only assigned here, so SetEnable depends on Start having run
            // first.
            if (cursorInstanse == null) 
            {
                cursorInstanse = Instantiate(cursorPrefab, this.transform);
                cursorInstanse.transform.SetLocalPosition(offset.x, offset.y);
                spriteRenderer = cursorInstanse.GetComponentInChildren<SpriteRenderer>(true);
            }
            spriteRenderer.enabled = false;
        }

        public void SetEnable(bool is_on)
        {
            spriteRenderer.enabled = is_on;
        }

        public void OnTriggerExit2D(Collider2D collision)
        {
            if (!collision.CompareTag("SearchLight"))
            {
                return;
            }

            spriteRenderer.enabled = false;
        }
    }
}
