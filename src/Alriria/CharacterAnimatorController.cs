/*
 * Wraps a Unity Animator so callers can cross-fade states, read and write float parameters and
 * change playback speed. Pausing sets the speed to zero. The last speed chosen by Initialize or
 * ChangeAnimationSpeed is kept aside so Resume can restore it.
 */
using Cymemex.Utils;

using UnityEngine;

namespace Alriria
{
    public class CharacterAnimatorController : MonoBehaviour, IPosable
    {
        private const float DEFAULT_ANIMATION_SPEED = 1.0f;

        private Animator animator = default;

        private float currentAnimationSpeed = default;

        protected Vector3 initialScale = default;

        protected virtual void Awake()
		{
            animator = GetComponent<Animator>();
            // Keeps the controller's state while the object is disabled, so a character that is
            // hidden and shown again carries on from the same state.
            animator.keepAnimatorControllerStateOnDisable = true;
            gameObject.SetLayerRecursively(gameObject.layer);

            initialScale = transform.localScale;
        }

        public virtual void Initialize(IAnimatorStateEventReceiver receiver)
        {
            foreach (var tmp_state in animator.GetBehaviours<StateController>())
            {
                tmp_state.SetEventReceiver(receiver);
            }

            // Captures the starting speed. Resume before Initialize would restore the field's
            // default of zero and leave the animator stopped.
            currentAnimationSpeed = animator.speed;
        }

        public virtual void StartAnimation(int layer_idx, string state_name, float cross_fade_duration = 0.25F)
        {
            animator.CrossFadeInFixedTime(state_name, cross_fade_duration, layer_idx);
        }

        public virtual void SetFloatValue(string parameter_name, float value)
        {
            animator.SetFloat(parameter_name, value);
        }

        public virtual float GetFloatValue(string parameter_name)
        {
            return animator.GetFloat(parameter_name);
        }

        public virtual void ChangeAnimationSpeed(float rate)
        {
            animator.speed = rate;
            // Example: ChangeAnimationSpeed(2), then Pause, then Resume leaves the animator at
            // speed 2.
            currentAnimationSpeed = animator.speed;
        }

        public virtual void Pause()
        {
            animator.speed = 0.0F;
        }

        public virtual void Resume()
        {
            animator.speed = currentAnimationSpeed;
        }
    }
}
