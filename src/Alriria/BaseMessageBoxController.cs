/*
 * Drives a message window built on a SuperTextMesh child. A subclass's SetMessage queues the next
 * line in a NextTextData and starts undrawing the current text. OnUnDrawComplete then writes the
 * queued text in its read or unread color and starts reading it. OnShowComplete shows the wait
 * icon and fires the queued callback once. ShowAllMessage does nothing while the old text is still
 * undrawing. Initialize relies on the components Awake found and leaves the object inactive, and
 * subclasses supply Open and Close.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Alriria {
    public abstract class BaseMessageBoxController : MonoBehaviour, Cymemex.Utils.IPosable {

        protected const float MESSAGE_BOX_OPEN_DURATION  = 0.2f;
        protected const float MESSAGE_BOX_CLOSE_DURATION = 0.2f;

        protected readonly Color32 INITIAL_TEXT_COLOR = new Color32( 0xE0, 0xE0, 0xE0, 0xFF );
        /// <summary>
        /// Lines marked as already read are drawn in this dimmer grey instead of
        /// INITIAL_TEXT_COLOR, and OnUnDrawComplete picks between the two.
        /// </summary>
        protected readonly Color32 READ_TEXT_COLOR    = new Color32( 0x98, 0x98, 0x98, 0xFF );

        protected readonly Color DEACTIVE_LABEL_COLOR = new Color( 0.62f, 0.62f, 0.62f );
        protected readonly Color ACTIVE_LABEL_COLOR   = new Color( 0.88f, 0.88f, 0.88f );


        protected bool      isInitialized;
        protected SuperTextMesh messageText;
        protected WaitIconController  inputWaitIconCtrl;
        protected NextTextData nextShowTextData;

        protected bool isSetName;
        protected bool isUndrawComplete;
        /// <summary>
        /// Read scale saved by Pause and written back by Resume, so Resume restores the intended
        /// speed only after a Pause has stored it.
        /// </summary>
        private float holdSpeedReadScale;

        [SerializeField]
        private MessageOptionController autoPlayCtrl;


        /// <summary>
        /// Holds one pending line between SetMessage and its display. Clear empties the text, drops
        /// the callback and ends the undrawing flag. CallCompleteCallback runs the callback and
        /// then clears, so a callback fires at most once per Set.
        /// </summary>
        protected class NextTextData {
            public bool IsNowUndorawingPreText { get; set; }

            public string NextText { get; private set; }
            public bool   IsRead   { get; private set; }

            private Action completeCallback;

            public NextTextData() {
                Clear();
            }

            public void Set( string next_text, bool is_read, Action complete_callback ) {
                this.NextText         = next_text;
                this.IsRead           = is_read;
                this.completeCallback = complete_callback;
                // Marks that the previous text is being undrawn; it stays true until
                // OnUnDrawComplete resets it.
                this.IsNowUndorawingPreText = true;
            }

            public void Clear() {
                this.NextText         = string.Empty;
                this.IsRead           = false;
                this.completeCallback = null;
                this.IsNowUndorawingPreText = false;
            }

            public void CallCompleteCallback() {
                completeCallback?.Invoke();
                Clear();
            }
        }

        protected void Awake() {
            /*
             *  MessageBoxの初期化
             */
            isInitialized = false;

            /*
             *  MessageBoxコンポーネント取得
             */
            this.messageText = GetComponentInChildren< SuperTextMesh >( true );
            this.inputWaitIconCtrl = GetComponentInChildren< WaitIconController >( true );
            this.nextShowTextData = new NextTextData();
        } // BaseMessageBoxController::Awake()

        /// <summary>
        /// MessageBoxControlerの初期化
        /// </summary>
        public virtual void Initialize() {

            // Drops any pending line and callback, so a callback queued before re-initialization
            // can no longer fire.
            nextShowTextData.Clear();
            messageText.color = INITIAL_TEXT_COLOR;
            messageText.text = string.Empty;

            inputWaitIconCtrl.Initialize();

            // The box starts hidden; the subclass's Open activates it.
            this.gameObject.SetActive( false );
            isInitialized = true;
            messageText.speedReadScale = 1f;

        } // BaseMessageBoxController::Initialize()

        /// <summary>
        /// メッセージ送り速度設定
        /// </summary>
        /// <param name="speed"></param>
        public void SetMessageSpeed( float speed ) {
            messageText.speedReadScale = speed;
        }

        /// <summary>
        /// ポーズ中処理
        /// </summary>
        public virtual void Pause() {

            /*
             *  メッセージスピードを「0」に設定(表示停止)
             */
            holdSpeedReadScale = messageText.speedReadScale;
            // A read scale of 0 halts the reveal in place until Resume restores the stored value.
            messageText.speedReadScale = 0f;

        } // BaseMessageBoxController::Pause()

        public virtual void Resume() {

            /*
             * メッセージ送りスピード再開
             */
            messageText.speedReadScale = holdSpeedReadScale;

        } // BaseMessageBoxController::Resume()

        public void SetAutoMode( bool is_on ) {
            autoPlayCtrl.SetActive( is_on );
        }

        public void SetCinematicMode( bool is_on ) {
            autoPlayCtrl.ChangeVisible( !is_on );
            inputWaitIconCtrl.ChangeVisible( !is_on );
        }


        /// <summary>
        /// 文章を全て表示
        /// </summary>
        public void ShowAllMessage() {

            // Skipping is refused while the previous text is still undrawing. It is also refused
            // once the wait icon is on, because OnShowComplete turns the icon on when the line has
            // finished.
            if( nextShowTextData.IsNowUndorawingPreText ) {
                Debug.Log( "MessageBoxController::ShowAllMessage(): 文字非表示中" );
                return;
            }

            if( inputWaitIconCtrl.IsEnabled ) {
                Debug.Log( "MessageBoxController::ShowAllMessage(): 既に表示済" );
                return;
            }

            Debug.Log( "MessageBoxController::ShowAllMessage(): 全表示開始" );

            messageText.SkipToEnd();

        } // BaseMessageBoxController::ShowAllMessage()

        /// <summary>
        /// 名前をセット
        /// </summary>
        /// <param name="name_str"></param>
        public virtual void SetName( string name_str ) {
            // Only records whether a non-empty name was given; subclasses display it.
            this.isSetName = !String.IsNullOrEmpty( name_str );
        }


        public virtual void PlayShake( float duration ) {}
        public virtual void StopShake() {}
        public abstract IEnumerator Open( float duration = MESSAGE_BOX_OPEN_DURATION );
        public abstract IEnumerator Close( float duration = MESSAGE_BOX_CLOSE_DURATION );


        /// <summary>
        /// 文章表示後
        /// </summary>
        public void OnShowComplete() {
            // Returns early before initialization and for empty text, so an empty line neither
            // shows the wait icon nor fires its callback.
            if( !isInitialized || String.IsNullOrEmpty( messageText.text ) ) { return; }
            Debug.Log( "MessageBoxController::OnShowComplete( " + messageText.text + " ): メッセージ表示完了" );

            inputWaitIconCtrl.SetEnable( true );
            nextShowTextData.CallCompleteCallback();
        } // BaseMessageBoxController::OnShowComplete()

        /// <summary>
        ///  文章非表示後
        /// </summary>
        public void OnUnDrawComplete() {
            if( !isInitialized ) { return; }
            Debug.Log( "MessageBoxController::OnUnDrawComplete( " + messageText.text + " ): メッセージ非表示完了 [next]: " + nextShowTextData.NextText );

            // Applies the line stored by SetMessage; IsRead true gives grey 0x98 instead of 0xE0.
            messageText.color = nextShowTextData.IsRead ? READ_TEXT_COLOR : INITIAL_TEXT_COLOR;
            messageText._text = nextShowTextData.NextText;
            messageText.Rebuild( 0f, false, false );
            messageText.Rebuild();

            messageText.SpeedRead();
            messageText.Read();

            // Clearing the flag lets ShowAllMessage skip to the end of this line.
            nextShowTextData.IsNowUndorawingPreText = false;
        } // BaseMessageBoxController::OnUnDrawComplete()

        /// <summary>
        /// 新規メッセージ表示
        /// </summary>
        /// <param name="is_read"></param>
        /// <param name="text"></param>
        /// <param name="complete_callback"></param>
        public abstract void SetMessage( bool is_read, string text, Action complete_callback );


    } // class BaseMessageBoxController
} // namespace
