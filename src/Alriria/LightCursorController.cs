/*
 * Secondary cursor collider that activates the IActivatable on any collider tagged ReactLight as
 * soon as it touches it.
 */
using UnityEngine;

namespace Alriria {
    public class LightCursorController : MonoBehaviour {


        public void OnTriggerEnter2D( Collider2D collision ) {

			if( collision.tag.Equals( "ReactLight" ) ) {
				Debug.Log( "カーソル接触(光反応型): " + collision.gameObject.name );
				collision.GetComponent< IActivatable >()?.Activate( false );
			}
		} // LightCursorController::OnTriggerEnter2D()


    } // class LightCursorController
} // namespace
