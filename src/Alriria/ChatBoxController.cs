/*
 * Keeps a scrolling chat log that recycles a pool of entries. Awake fills it with eight ghost
 * entries. While the box is enabled, a coroutine takes the entry at the top of the list, refills
 * it and moves it to the bottom, and AddCharaMessage reuses or creates a character entry the same
 * way. Each insert runs the layout once by hand and sets isScroll. Update then eases the view to
 * the bottom and, on arrival, starts the next wait, so inserts and scrolls alternate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.UI;
using DG.Tweening;

namespace Alriria {
    public class ChatBoxController : MonoBehaviour, Cymemex.Utils.IPosable {

        [SerializeField, CustomLabel( "オバケチャット追加間隔" )]
        private float addGhoastMessageInterval = 1f;
        [SerializeField, CustomLabel( "キャラチャット追加時の遅延時間" )]
        private float addDelayGhoastMessageInterval = 5f;

        [SerializeField]
        private GameObject charaChatMessage;

        [SerializeField]
        private GameObject ghoastChatMessage;

        private const int INITIAL_GHOAST_MESSAGE_NUM = 8;
        private const float SCROLL_FINISH_THRESHOLD = 0.001f;
        private const float SCROLL_LERP_RATE = 0.1f;


        private ScrollRect                 scrollView;
        private ContentSizeFitter          contentSizeFitter;
        private VerticalLayoutGroup        contentLayouter;
        private List< BaseChatMessageController > chatMessageList;
        private bool isPausing;
        private bool isScroll;
        private bool isAddCharaChat;

        /// <summary>
        /// Handle of the pending insert wait; null means no wait is running, and Update checks this
        /// before starting another.
        /// </summary>
        private Coroutine WaitInsertGhoastMessageCoroutine = null;

        private void Awake() {
            scrollView        = GetComponent< ScrollRect >();
            contentSizeFitter = scrollView.content.GetComponent< ContentSizeFitter >();
            contentLayouter   = scrollView.content.GetComponent< VerticalLayoutGroup >();

            chatMessageList = new List< BaseChatMessageController >();

            // Pre-creates the ghost entries with fresh random content, then lays them out once
            // with the view at the bottom.
            for( int i = 0; i < INITIAL_GHOAST_MESSAGE_NUM; i++ ) {
                var chat_ctrl = Instantiate( ghoastChatMessage, scrollView.content ).GetComponent<BaseChatMessageController>();
                chat_ctrl.UpdateContent();
                chatMessageList.Add( chat_ctrl );
            }
            UpdateLayout( true );
        }


        public void Initialize() {
            isScroll = false;
            isAddCharaChat = false;
        }


        public void SetEnable( bool is_on ) {

            gameObject.SetActive( is_on );

            if( is_on ) {

                // Character entries from an earlier session are hidden on re-enable, so only ghost
                // entries stay visible until a new character line arrives.
                foreach( BaseChatMessageController c in chatMessageList ) {
                    if( c.Sender == BaseChatMessageController.SENDER_TYPE.CHARACTER ) {
                        c.SetActive( false );
                    }
                }

                UpdateLayout( true );
                WaitInsertGhoastMessageCoroutine = StartCoroutine( WaitInsertGhoastMessage() );


            } else {
                if( WaitInsertGhoastMessageCoroutine != null ) {
                    StopCoroutine( WaitInsertGhoastMessageCoroutine );
                    WaitInsertGhoastMessageCoroutine = null;
                }

                isPausing = false;
                isScroll  = false;

            }
        }


        /// <summary>
        /// キャラのチャットメッセージ追加
        /// </summary>
        /// <param name="message"></param>
        public void AddCharaMessage( string name, string message) {

            // Reuses a character entry that is hidden or at the top of the list. A new one is
            // instantiated and pooled only when none qualifies.
            var insert_chat = chatMessageList.Find( x => x.Sender == BaseChatMessageController.SENDER_TYPE.CHARACTER && (!x.gameObject.activeInHierarchy || x.IsTopOfList) );

            if( insert_chat == null ) {
                insert_chat = Instantiate( charaChatMessage, scrollView.content ).GetComponent<BaseChatMessageController>();
                chatMessageList.Add( insert_chat );
            }

            insert_chat.SetActive( true );
            insert_chat.UpdateContent( name, message );
            insert_chat.SetToBottomPosition();
            // The first layout pass runs without the new entry and pins the view to the bottom.
            // The second pass includes the entry but keeps the scroll position, so Update scrolls
            // the rest of the way.
            insert_chat.SetActive( false );


            UpdateLayout( true );
            insert_chat.SetActive( true );

            UpdateLayout( false );

            isScroll = true;
            isAddCharaChat = true;
        } // ChatBoxController::AddCharaMessage()


        /// <summary>
        /// 表示レイアウトを更新
        /// </summary>
        private void UpdateLayout( bool scroll_pos_reset ) {

            // The fitter and layout group are enabled only for one forced canvas update and then
            // disabled again, so entry positions change only when this method runs. A normalized
            // vertical position of 0 is the bottom of the ScrollRect.
            contentSizeFitter.enabled = true;
            contentLayouter.enabled   = true;
            Canvas.ForceUpdateCanvases();
            contentSizeFitter.enabled = false;
            contentLayouter.enabled   = false;

            if( scroll_pos_reset ) {
                scrollView.verticalNormalizedPosition = 0f;
            }

        } // ChatBoxController::UpdateLayout()

        private void InsertGhoastMessage() {

            var insert_chat = chatMessageList.Find( x => x.IsTopOfList );

            // A character entry at the top is hidden and sent to the bottom, then the search
            // repeats, so ghost inserts recycle only ghost entries.
            if( insert_chat.Sender == BaseChatMessageController.SENDER_TYPE.CHARACTER ) {
                insert_chat.SetActive( false );
                insert_chat.SetToBottomPosition();
                InsertGhoastMessage();
                return;
            }

            insert_chat.UpdateContent();
            insert_chat.SetToBottomPosition();


            insert_chat.SetActive( false );
            UpdateLayout( true );
            insert_chat.SetActive( true );

            UpdateLayout( false );
            isScroll = true;

        } // ChatBoxController::InsertGhoastMessage()


        private void Update() {
            if( isPausing ) { return; }
            if( isScroll ) {
                // Each frame covers 10% of the remaining distance, e.g. 1.0, 0.9, 0.81, and so on.
                // The position falls under the 0.001 threshold after 66 frames, so the scroll
                // speed depends on frame rate.
                scrollView.verticalNormalizedPosition = Mathf.Lerp( scrollView.verticalNormalizedPosition, 0f, SCROLL_LERP_RATE );

                if( scrollView.verticalNormalizedPosition <=SCROLL_FINISH_THRESHOLD ) {
                    isScroll = false;
                    if( WaitInsertGhoastMessageCoroutine == null ) {
                        WaitInsertGhoastMessageCoroutine = StartCoroutine( WaitInsertGhoastMessage() );
                    }
                }
            }

        } // ChatBoxController::Update()


        private IEnumerator WaitInsertGhoastMessage() {
            // With the default intervals this waits 1 s, or 6 s after a character line, and then
            // holds until any pause ends.
            yield return new WaitForSeconds( addGhoastMessageInterval );

            if( isAddCharaChat ) {
                isAddCharaChat = false;
                yield return new WaitForSeconds( addDelayGhoastMessageInterval );
            }

            yield return new WaitWhile( () => isPausing );

            // Cleared before inserting so Update can start the next wait when the scroll triggered
            // by this insert finishes.
            WaitInsertGhoastMessageCoroutine = null;
            InsertGhoastMessage();
        }


        /// <summary>
        /// ポーズ中処理
        /// </summary>
        public void Pause() {
            isPausing = true;
        } // ChatBoxController::Pause()

        /// <summary>
        /// ポーズ解除
        /// </summary>
        public void Resume() {
            isPausing = false;
        } // ChatBoxController::Resume()

    } // class ChatBoxController
} // namespace
