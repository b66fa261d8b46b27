using UnityEngine;

namespace Cymemex.Framework
{
    /// <summary>
    /// デバッグ表示
    /// Core adds it to itself; it measures the frame rate for the debug overlay.
    /// </summary>
    public class DebugScreen : MonoBehaviour
    {
        public float Fps { get; private set; }

        void Update()
        {
            if (Time.unscaledDeltaTime > 0f) {
                Fps = 1f / Time.unscaledDeltaTime;
            }
        }
    }
}
