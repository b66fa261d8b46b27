using UnityEngine;
using UnityEngine.Rendering;

namespace Cymemex.PostProcess
{
    /// <summary>
    /// 集中線エフェクト（ポストプロセスのパラメータ）
    /// </summary>
    [System.Serializable]
    public class CentralLineEffect : VolumeComponent
    {
        /// <summary>
        /// 集中線のかかり具合（0で無効）。プロファイルに設定した値がオン時の値になる
        /// </summary>
        public ClampedFloatParameter rate = new ClampedFloatParameter(0.5f, 0f, 1f);

        /// <summary>
        /// 集中線の色
        /// </summary>
        public ColorParameter color = new ColorParameter(Color.white);
    }
}
