/*
 * Flashes the Light2D on this GameObject three times, holds it bright, then runs a callback. Only
 * one sequence runs at a time: StartLightUp stops any running one first. StopLightUp, also called
 * on destroy, halts the sequence and switches the light off.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

namespace Alriria
{
    public class EnemyLightUpController : MonoBehaviour
    {
        [SerializeField]
        private float lightUpIntencity = 1.0f; // ライト照射最大値

        private Light2D lightComp = null;               // Lightコンポーネント
        private Coroutine lightUpCoroutine = null;      // コルーチン

        /// <summary>
        /// Awake
        /// </summary>
        private void Awake()
        {
            // Lightコンポーネント取得
            lightComp = GetComponent<Light2D>();
            // The light stays disabled until ProcLightUp turns it on.
            lightComp.enabled = false;
        }
        /// <summary>
        /// OnDestroy
        /// </summary>
        private void OnDestroy()
        {
            StopLightUp();
        }

        /// <summary>
        /// ライト点灯開始
        /// </summary>
        public void StartLightUp(System.Action complete_callback = null)
        {
            // No callback is passed here, so a sequence that gets replaced never runs its own
            // complete_callback.
            StopLightUp();
            lightUpCoroutine = StartCoroutine(ProcLightUp(complete_callback));
        }
        /// <summary>
        /// ライト点滅用制御コルーチン
        /// </summary>
        /// <returns></returns>
        private System.Collections.IEnumerator ProcLightUp(System.Action complete_callback)
        {
            float duration_on = 0.1f;
            float duration_off = 0.1f;
            float duration_last_off = 0.5f;
            float duration_bright = 1.0f;

            lightComp.enabled = true;
            
            // Off gaps are 0.1, 0.1 and then 0.5 s. With three 0.1 s on phases and the 1.0 s glow,
            // the callback fires 2.0 s after the start.
            for (int i = 0; i < 3; i++)
            {
                lightComp.intensity = lightUpIntencity;
                yield return new WaitForSeconds(duration_on);
                lightComp.intensity = 0.0f;
                yield return new WaitForSeconds(i < 2 ? duration_off : duration_last_off);
            }

            lightComp.intensity = lightUpIntencity;
            yield return new WaitForSeconds(duration_bright);
            
            // The handle is cleared before the callback, so a StartLightUp made inside the
            // callback is not stopped. The light stays on at full intensity until StopLightUp.
            lightUpCoroutine = null;
            complete_callback?.Invoke();
        }

        /// <summary>
        /// ライト点灯終了
        /// </summary>
        public void StopLightUp(System.Action complete_callback = null)
        {
            if (lightUpCoroutine != null)
            {
                StopCoroutine(lightUpCoroutine);
                lightUpCoroutine = null;
            }

            lightComp.intensity = 0.0f;
            lightComp.enabled = false;

            if (complete_callback != null) { complete_callback(); }
        }
    }
}
