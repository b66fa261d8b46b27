/*
 * Rerolls a row of glyph images: each image gets a random sprite from baseCharImgList, and only
 * the first show_num images are enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Alriria {
    public class GhoastCharUpdator : MonoBehaviour {

        [SerializeField, CustomLabel( "最低表示数" )]
        private int limitMinNum = 1;

        [SerializeField]
        private List<Sprite> baseCharImgList;

        private Image[] charList;

        private void Awake() {
            charList = transform.GetComponentsInChildren<Image>();
        }


        public void UpdateContent() {

            // Integer Random.Range excludes its upper bound, so with five images and limitMinNum
            // 1, show_num is 1 to 4.
            var show_num = Random.Range( this.limitMinNum, charList.Length );

            for( int i = 0; i < charList.Length; i++ ) {
                var rand_num  = Random.Range( 0, baseCharImgList.Count );
                var char_img = charList[ i ];
                char_img.sprite = baseCharImgList[ rand_num ];
                char_img.enabled = ( i < show_num );
            }
        }
    }
} // namespace
