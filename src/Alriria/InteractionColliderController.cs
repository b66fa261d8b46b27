/*
 * Tracks which interactable objects this trigger touches and passes them on. Only colliders whose
 * tag matches the name given to Initialize count. A TOUCH-type IActivatable is activated right
 * away. Any other type is reported to the callback with true on enter, and every type with false
 * on exit. isRecheck makes OnTriggerStay2D rerun the enter logic after re-enabling or after a
 * target leaves, so targets still overlapping are found without a new enter event. It clears once
 * one target has been handled.
 */
using UnityEngine;

namespace Alriria
{
    public class InteractionColliderController : MonoBehaviour
    {
        private string collisionTagName;
        private System.Action<bool, IActivatable> NotifyCollisionEvent;
        private Collider2D myCollider;
        private bool isRecheck;
        private bool isEnabled;

        void Awake()
        {
            myCollider = GetComponent<Collider2D>();
            isRecheck = false;
            isEnabled = true;
        }

        public void SetCallback(System.Action<bool, IActivatable> notify_collision_callback)
        {
            NotifyCollisionEvent = notify_collision_callback;
        }

        public void Initialize(string collision_tag_name)
        {
            collisionTagName = collision_tag_name;
            isRecheck = false;
            isEnabled = true;
        }

        public void SetEnable(bool is_on)
        {
            myCollider.enabled = is_on;
            isEnabled = is_on;
            if(isEnabled)
            {
                isRecheck = true;
            }
        }

        public void SetDetectable(bool is_on)
        {
            // Changing this object's tag decides whether scripts that compare against
            // "SearchLight", such as LightReaction, react to it.
            this.gameObject.tag = is_on ? "SearchLight" : "Untagged";
        }

        public void OnTriggerEnter2D(Collider2D collision)
        {
            if(isEnabled == false)
            {
                return;
            }

            if (collision.tag.Equals(collisionTagName)) 
            {
                var target = collision.GetComponentInParent<IActivatable>();
                if (target != null)
                {
                    // TOUCH targets are activated here with is_auto false, and their enter is
                    // never passed to the callback.
                    if (target.GetActivateType().Equals(GameDefine.ACTIVATE_TYPE.TOUCH))
                    {
                        target.Activate(false);
                    }
                    else
                    {
                        NotifyCollisionEvent?.Invoke(true, target);
                    }

                    isRecheck = false;
                }
            }
        }

        private void OnTriggerStay2D(Collider2D collision)
        {
            if (isEnabled == false)
            {
                return;
            }

            if (isRecheck)
            {
                OnTriggerEnter2D(collision);
            }
        }

        /// <summary>
        /// Exit is handled even while the collider is disabled, and it is reported for every target
        /// type, including TOUCH targets whose enter was not reported.
        /// </summary>
        public void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.tag.Equals(collisionTagName)) 
            {
                var target = collision.GetComponentInParent<IActivatable>();
                if (target != null)
                {
                    NotifyCollisionEvent?.Invoke(false, target);
                    isRecheck = true;
                }
            }
        }
    }
}
