/*
 * Drives the emission rate of the ParticleSystem on the same object. Awake caches the emission
 * module, Initialize sets the rate to zero and SetDamageStrength sets particles per second, so
 * Awake must run before either call.
 */
using UnityEngine;

namespace Alriria
{
    public class DamageEffectController : MonoBehaviour
    {
        private const float INITIAL_PARTICLE_NUM = 0f; 

        private ParticleSystem.EmissionModule damageEffect;

        private void Awake()
        {
            // EmissionModule is a handle onto the particle system, so later writes to this cached
            // value change the live emitter.
            damageEffect = GetComponent<ParticleSystem>().emission;
        }

        public void Initialize()
        {
            damageEffect.rateOverTime = new ParticleSystem.MinMaxCurve(INITIAL_PARTICLE_NUM);
        }

        /// <summary>
        /// 強度（放出レート）を設定する。
        /// </summary>
        public void SetDamageStrength(int rate) 
        {
            damageEffect.rateOverTime = new ParticleSystem.MinMaxCurve(rate);
        }
    }
}
