/*
 * Base for chat message entries in a scrolling chat list. It holds the sender type chosen in the
 * inspector, reports the entry's height from its RectTransform and its list position from its
 * sibling index, and leaves filling in the content to subclasses through UpdateContent. Subclasses
 * that override Awake must call the base so myRectTransform is set before DeltaY is read.
 */
using UnityEngine;
using NaughtyAttributes;

namespace Alriria {
    /// <summary>
    /// チャットメッセージコントローラ基底クラス
    /// </summary>
    public abstract class BaseChatMessageController : MonoBehaviour {
    
        /// <summary>
        /// 送信者種別
        /// </summary>
        public enum SENDER_TYPE {
            [InspectorName("登場人物")] CHARACTER,
            [InspectorName("オバケ")] GHOAST
        };

        /// <summary>
        /// 送信者
        /// </summary>
        [SerializeField, CustomLabel("送信者")] private SENDER_TYPE senderType;
        /// <summary>
        /// The sender is read-only at run time and can only be set in the inspector.
        /// </summary>
        public SENDER_TYPE Sender { get => this.senderType; }

        /// <summary>
        /// チャットスクロールリストトップの位置取りかどうか
        /// </summary>
        public bool IsTopOfList { get => this.transform.GetSiblingIndex() == 0;}

        /// <summary>
        /// チャット縦幅
        /// </summary>
        public float DeltaY { get => myRectTransform.sizeDelta.y; }

        /// <summary>
        /// この要素の矩形参照
        /// </summary>
        protected RectTransform myRectTransform;

        /// <summary>
        /// 初期化
        /// </summary>
        protected virtual void Awake() {
            // DeltaY and subclasses depend on this cached RectTransform.
            myRectTransform = this.GetComponent<RectTransform>();
        }

        /// <summary>
        /// アクティブ状態更新
        /// </summary>
        public void SetActive(bool is_on) {
            this.gameObject.SetActive(is_on);
        }

        /// <summary>
        /// 最下部に表示させる
        /// </summary>
        public void SetToBottomPosition() {
            // Moving the entry to the last sibling puts it at the end of its parent's child order.
            // IsTopOfList checks the opposite end, index 0.
            this.transform.SetAsLastSibling();
        }

        /// <summary>
        /// 内容更新
        /// </summary>
        public abstract void UpdateContent( string name = null, string message = null);
    }
}
