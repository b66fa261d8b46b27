using UnityEngine.Rendering;

namespace Cymemex.PostProcess
{
    /// <summary>
    /// セピアエフェクト（ポストプロセスのパラメータ）
    /// </summary>
    [System.Serializable]
    public class SepiaEffect : VolumeComponent
    {
        /// <summary>
        /// セピアのかかり具合（0で無効）。プロファイルに設定した値がオン時の値になる
        /// </summary>
        public ClampedFloatParameter rate = new ClampedFloatParameter(1f, 0f, 1f);
    }
}
