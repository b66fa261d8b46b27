using System.Collections;

namespace Cymemex.Framework {
    using UnityEngine;
 
    /// <summary>
    /// Base class for screen transitions; Core treats Open as the transition out and Close as the
    /// transition in.
    /// </summary>
    public abstract class TransitionBase : MonoBehaviour 
    {
        /// <summary>
        /// 開閉状態
        /// </summary>
        public abstract bool IsOpen { get; }
        
        /// <summary>
        /// 開ける
        /// </summary>
        /// <param name="interval">演出の間隔(1.0fが通常)</param>
        public abstract IEnumerator Open(float interval);
        
        /// <summary>
        /// 閉じる
        /// </summary>
        public abstract IEnumerator Close(float interval);
    }
}
