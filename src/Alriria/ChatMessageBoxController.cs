/*
 * Fills a character chat entry by writing the name and message into its two text meshes; both
 * default to null when omitted.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alriria {
    public class ChatMessageBoxController : BaseChatMessageController {


        [SerializeField]
        private SuperTextMesh nameText;
        [SerializeField]
        private SuperTextMesh messageText;

        public override void UpdateContent( string name = null, string message = null ) {
            nameText.text    = name;
            messageText.text = message;
        }
    } // class ChatMessageBoxController
} // namespace
