/*
 * Reports hits on this object's 2D colliders through one callback, filtered by a list of allowed
 * tags. Trigger entries fire in both modes, and in STAY mode each physics step of continued
 * overlap fires again. SetEnable turns all colliders on or off. When enabling, it checks at once
 * what they already overlap, so objects already inside count as hits.
 */
using System.Linq;
using UnityEngine;

namespace Alriria
{
    public class HitCheckSender : MonoBehaviour
    {
        public enum TYPE 
        { 
            TRIGGER,
            STAY,
        }
        [SerializeField]
        private TYPE checkTimingType = TYPE.TRIGGER;

        private System.Action NotifyHitSend;

        private Collider2D[] myColliderList;
        private string[] allowCollisionTagList;
        private ContactFilter2D contactFitter2d;
        private Collider2D[] contactedColliders;
        /// <summary>
        /// Size of the shared overlap buffer. OverlapCollider fills at most this many results per
        /// collider.
        /// </summary>
        const int CONTACTED_COLLIDER_NUM = 10;

        void Awake()
        {
            myColliderList = GetComponents<Collider2D>();
            // useTriggers = true makes the overlap query include trigger colliders as well as
            // solid ones.
            contactFitter2d = new ContactFilter2D
            {
                useTriggers = true,
            };
            contactedColliders = new Collider2D[CONTACTED_COLLIDER_NUM];
        }

        public void SetCallback(System.Action notify_hit_send)
        {
            NotifyHitSend = notify_hit_send;
        }

        public void SetAllowCollisionTag(params string[] tags)
        {
            allowCollisionTagList = tags;
        }

        public void SetEnable(bool is_on)
        {
            foreach (var item in myColliderList)
            {
                item.enabled = is_on;
                if (is_on)
                {
                    // The one buffer is refilled for each collider, so its results are handled
                    // before the next collider's query overwrites them.
                    var contactedCollidersLength = item.OverlapCollider(contactFitter2d, contactedColliders);
                    for (int i = 0; i < contactedCollidersLength; i++)
                    {
                        OnTriggerEnter2D(contactedColliders[i]);
                    }
                }
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Nothing fires until SetAllowCollisionTag has set a list. Tags must match exactly,
            // including case.
            if (allowCollisionTagList != null && allowCollisionTagList.Any(x => x.Equals(collision.tag))) 
            {
                NotifyHitSend?.Invoke();
            }
        }

        private void OnTriggerStay2D(Collider2D collision)
        {
            if(checkTimingType == TYPE.STAY && allowCollisionTagList != null && allowCollisionTagList.Any(x => x.Equals(collision.tag)))
            {
                NotifyHitSend?.Invoke();
            }
        }
    }
}
