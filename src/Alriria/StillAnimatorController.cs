/*
 * Thin wrapper over the Animator on this object. Initialize hands the receiver to each
 * StateController behaviour, and StartAnimation cross-fades to a named state on a layer. Layer
 * weights switch between 0 and 1, and Pause and Resume set the animator speed.
 */
using UnityEngine;
using Cymemex.Utils;

namespace Alriria{
	/// <summary>
	/// 静止画系のアニメーション用コントローラ
	/// </summary>
	public class StillAnimatorController : MonoBehaviour, IPosable{
		/// <summary>
		/// アニメーションを制御するアニメータ
		/// </summary>
		private Animator animator;

		private void Awake(){
            animator = GetComponent<Animator>();
            // With this false, disabling the object resets the animator, so re-enabling starts
            // from the default state.
            animator.keepAnimatorControllerStateOnDisable = false;
		}

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize(IAnimatorStateEventReceiver receiver){
            // Every StateController behaviour on the controller gets the receiver; this needs the
            // animator found in Awake.
            var scripts = animator.GetBehaviours<StateController>();
			foreach(var script in scripts){
				script.SetEventReceiver(receiver);
			}
        }

		/// <summary>
		/// レイヤーのウェイトを設定する
		/// </summary>
		/// <param name="layer_idx">レイヤー番号</param>
		/// <param name="is_max">最大ウェイトにするか</param>
		public void SetLayerWeight(int layer_idx, bool is_max){
			animator.SetLayerWeight(layer_idx, is_max ? 1f : 0f);
		}

		/// <summary>
		/// 新たなアニメーションを再生する
		/// </summary>
		/// <param name="layer_idx">レイヤー番号</param>
		/// <param name="state_name">ステート名</param>
		public void StartAnimation(int layer_idx, string state_name, float cross_fade_duration = 0.25f){
			// The cross-fade length is in seconds and defaults to 0.25.
			animator.CrossFadeInFixedTime(state_name, cross_fade_duration, layer_idx);
		}

		public void Pause(){
			animator.speed = 0.0f;
		}

		public void Resume(){
			// Resume always sets speed 1, whatever speed was set before Pause.
			animator.speed = 1.0f;

		}
	}
}
