using UnityEngine.Rendering;

namespace Cymemex.PostProcess
{
    /// <summary>
    /// テレビ画面風エフェクト（ポストプロセスのパラメータ）
    /// </summary>
    [System.Serializable]
    public class TelevisionEffect : VolumeComponent
    {
        /// <summary>
        /// エフェクトのオン・オフ
        /// </summary>
        public BoolParameter isEnable = new BoolParameter(false);

        /// <summary>
        /// RGBノイズの発生率（0～1）
        /// </summary>
        public ClampedFloatParameter rgbNoise = new ClampedFloatParameter(0f, 0f, 1f);
    }
}
