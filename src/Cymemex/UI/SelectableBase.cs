using UnityEngine;

namespace Cymemex.UI
{
    /// <summary>
    /// カーソルで選択できるUI要素の基底
    /// The cursor tells an element of each change of its state through these methods.
    /// </summary>
    public abstract class SelectableBase : MonoBehaviour
    {
        /// <summary>選択可能ならtrue（カーソルが飛ばす設定のときは無効な要素に止まらない）</summary>
        public bool IsEnable { get; protected set; } = true;

        /// <summary>カーソルが乗った</summary>
        public abstract void OnFocus();
        /// <summary>カーソルが離れた</summary>
        public abstract void OnFocusOut();
        /// <summary>選択不可になった</summary>
        public abstract void OnDisabled();
        /// <summary>通常状態に戻った</summary>
        public abstract void OnNormal();
        /// <summary>決定された</summary>
        public abstract void OnSelect();
        /// <summary>決定後の選択中状態になった</summary>
        public abstract void OnSelected();
    }
}
