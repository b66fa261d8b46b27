using UnityEngine.Rendering;

namespace Cymemex.PostProcess
{
    /// <summary>
    /// 彩度エフェクト（ポストプロセスのパラメータ）
    /// </summary>
    [System.Serializable]
    public class SaturationEffect : VolumeComponent
    {
        /// <summary>
        /// 彩度（1で元の色、0で白黒）
        /// </summary>
        public ClampedFloatParameter saturation = new ClampedFloatParameter(1f, 0f, 1f);
    }
}
