/*
 * Scrolls this object vertically between two serialized Y limits at scrollValue units per second,
 * moving one frame's worth per ProcScroll call. Initialize restores the Y recorded in Awake and
 * deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alriria{
	public class ZoomBgController : MonoBehaviour{
        /// <summary>
        /// スクロールY座標：上限
        /// </summary>
        [SerializeField, CustomLabel("スクロールY座標:上限")]
        private float topPositionY;

        /// <summary>
        /// スクロールY座標：下限
        /// </summary>
        [SerializeField, CustomLabel("スクロールY座標:下限")]
        private float bottomPositionY;

        /// <summary>
        /// スクロール量
        /// </summary>
        [SerializeField, CustomLabel("スクロール量")]
        private float scrollValue;

        float initialPositionY;
        
        void Awake(){
            initialPositionY = transform.localPosition.y;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize(){
            transform.SetLocalPositionY(initialPositionY);
            
            // The object is left inactive, so something else must activate it to show it.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// スクロール処理
        /// </summary>
        public void ProcScroll(bool goto_top){
            float delta = Time.deltaTime;

            // goto_top subtracts, so "top" is the smaller Y. Example: scrollValue 300 at delta
            // 0.02 moves 6 units.
            float nextPositionY = transform.localPosition.y + (goto_top ? -scrollValue*delta : scrollValue*delta);

            // topPositionY is the minimum and bottomPositionY the maximum; the bottom check runs
            // last, so it wins if the limits cross.
            if(nextPositionY <= topPositionY){
                nextPositionY = topPositionY;
            }
            if(nextPositionY >= bottomPositionY){
                nextPositionY = bottomPositionY;
            }

            transform.SetLocalPositionY(nextPositionY);
        }

	}
}
