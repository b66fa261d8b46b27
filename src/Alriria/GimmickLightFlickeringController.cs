/*
 * Ramps a 2D light's intensity every frame. In ADD it rises by flickeringSpeed per second until it
 * reaches maxBright, in SUB it falls until it reaches minBright, and NONE leaves it alone. With
 * isYoyo set, reaching a limit flips the direction, so the light bounces between the limits.
 * Without it, the ramp simply stops at the limit. StartAddition and StartSubtraction switch the
 * direction at any time, and the serialized state sets where it begins.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

namespace Alriria
{
    public class GimmickLightFlickeringController : MonoBehaviour
    {
        private enum STATE 
        { 
            NONE,
            ADD,
            SUB,
        }

        [SerializeField]
        private float flickeringSpeed;
        [SerializeField]
        private float minBright;
        [SerializeField]
        private float maxBright;
        [SerializeField]
        private bool isYoyo;
        [SerializeField]
        private STATE state;

        private UnityEngine.Experimental.Rendering.Universal.Light2D light2d;

        public void Awake()
        {
            light2d = GetComponent<UnityEngine.Experimental.Rendering.Universal.Light2D>();
        }

        private void Update() 
        {
            switch (state)
            {
                case STATE.NONE:
                    break;
                case STATE.ADD:
                    // Intensity can pass maxBright by up to one frame's step. For example, speed 2
                    // at 0.1 s per frame adds 0.2 per frame. The else branch then finds it at or
                    // above the limit.
                    if (light2d.intensity < maxBright)
                    {
                        light2d.intensity += Time.deltaTime * flickeringSpeed;
                    }
                    else 
                    {
                        if (isYoyo)
                        {
                            state = STATE.SUB;
                        }
                    }
                    break;
                case STATE.SUB:
                    if (light2d.intensity > minBright)
                    {
                        light2d.intensity -= Time.deltaTime * flickeringSpeed;
                    }
                    else
                    {
                        if (isYoyo)
                        {
                            state = STATE.ADD;
                        }
                    }
                    break;
            }
        }

        public void StartAddition() 
        {
            state = STATE.ADD;
        }

        public void StartSubtraction() 
        {
            state = STATE.SUB;
        }

        public void SetEnable(bool value) 
        {
            light2d.enabled = value;
        }
    }
}
