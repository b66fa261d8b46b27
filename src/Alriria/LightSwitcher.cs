/*
 * Switches a group of 2D lights: the Light2D on this object, a serialized reflection light, and
 * the one lightList entry whose type matches the active type. SetEnable turns all three on or off
 * together. ChangeType turns off the old typed light and turns on the new one only if the main
 * light is on. A type change made while the lights are off therefore shows at the next
 * SetEnable(true).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

namespace Alriria
{
    public class LightSwitcher : MonoBehaviour
    {
        public enum TYPE
        {
            [InspectorName("赤色マスク向けライト")]
            RED_MASK,
            [InspectorName("緑色マスク向けライト")]
            GREEN_MASK,
            [InspectorName("青色マスク向けライト")]
            BLUE_MASK,
        }

        [System.Serializable]
        private class LightInfo 
        {
            [CustomLabel("ライトタイプ")]
            public TYPE lightType;
            [CustomLabel("ライトオブジェクト")]
            public Light2D light;
        }

        private Light2D mainLight;
        [SerializeField]
        private Light2D refrectionLight;
        [SerializeField]
        private List<LightInfo> lightList;

        /// <summary>
        /// Starts as RED_MASK, the first enum member. The typed lookups assume lightList has an
        /// entry for every type they search for.
        /// </summary>
        private TYPE isActiveType;

        private void Awake()
        {
            mainLight = GetComponent<Light2D>();
        }

        public void SetEnable(bool is_on) 
        {
            mainLight.enabled = is_on;
            refrectionLight.enabled = is_on;
            if (lightList.Count > 0)
            {
                lightList.Find(x => x.lightType == isActiveType).light.enabled = is_on;
            }
        }

        public void ChangeType(TYPE new_type) 
        {
            if (isActiveType == new_type || lightList.Count == 0)
            {
                return;
            }

            lightList.Find(x => x.lightType == isActiveType).light.enabled = false;
            if (mainLight.enabled) 
            {
                lightList.Find(x => x.lightType == new_type).light.enabled = true;
            }
            isActiveType = new_type;
        }
    }
}
