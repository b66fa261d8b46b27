/*
 * Moves this object's local position by a direction scaled by elapsed time and the serialized
 * scrollSpeed, clamping x and y between rightTop and leftBottom. Scrolling happens when ProcScroll
 * is called directly, or in Update while autoScrollDuration is above zero. Initialize restores the
 * position recorded in Awake and clears the auto-scroll state.
 */
using UnityEngine;

namespace Alriria{
	public class BackgroundScrollController : MonoBehaviour{

        /// <summary>
        /// スクロールする速度
        /// </summary>
        [SerializeField, CustomLabel("スクロール速度")]
        private float scrollSpeed;

        /// <summary>
        /// スクロール位置：左下
        /// </summary>
        [SerializeField, CustomLabel("スクロール制限：左下")]
        private Vector2 leftBottom = Vector2.zero;

        /// <summary>
        /// スクロール位置：右上
        /// </summary>
        [SerializeField, CustomLabel("スクロール制限：右上")]
        private Vector2 rightTop = Vector2.zero;

        Vector2 initialPosition;
        Vector2 autoScrollDir;
        float autoScrollDuration;

        void Awake(){
            initialPosition = transform.localPosition;
        }

        void Update(){
            if(autoScrollDuration > 0){
                float delta = Time.deltaTime;
                autoScrollDuration -= delta;
                ProcScroll(autoScrollDir, delta);
            }
        }

        public void Initialize(){
            transform.localPosition = initialPosition;
            autoScrollDir = Vector2.zero;
            autoScrollDuration = 0f;
        }

        /// <summary>
        /// A delta of -1 or less means "use this frame's Time.deltaTime"; any larger value,
        /// including 0, is used as given.
        /// </summary>
        public void ProcScroll(Vector2 direction, float delta = -1f){
            if(delta <= -1){
                delta = Time.deltaTime;
            }
            // The Vector2 direction becomes a Vector3 with z = 0, so the z position never changes.
            Vector3 next_pos = transform.localPosition + (Vector3)direction*delta*scrollSpeed;
			// rightTop is the minimum and leftBottom the maximum on each axis; example: rightTop.x
			// = -100, leftBottom.x = 0 and next x = -130 gives -100. The leftBottom checks run
			// last, so they win if the two limits cross.
			if(next_pos.y <= rightTop.y){
				next_pos.y = rightTop.y;
			}
			if(next_pos.x <= rightTop.x){
				next_pos.x = rightTop.x;
			}
			if(next_pos.y >= leftBottom.y){
				next_pos.y = leftBottom.y;
			}
			if(next_pos.x >= leftBottom.x){
				next_pos.x = leftBottom.x;
			}

			transform.localPosition = next_pos;

        }
	}
}
