/*
 * Concrete message window that fades a CanvasGroup in and out and shows an optional name plate for
 * each line. Open attaches an undraw listener and fades in. Close unreads the text and fades out,
 * then waits for both the fade and the undraw before detaching the listener and hiding the object.
 * SetMessage queues the line in the base class and starts undrawing the current text, and a name
 * from SetName applies only to the next SetMessage.
 */
using DG.Tweening;
using System;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Alriria {
    public class MessageBoxController : BaseMessageBoxController {

        [SerializeField]
        private NamePlateController namePlateCtrl;

        private CanvasGroup messageBoxTransparent;

        private const float POP_UP_BEGIN_RATE = 0.8f;


        public override void Initialize() {
            base.Initialize();

            messageBoxTransparent = GetComponent< CanvasGroup >();
            // Starts fully transparent; Open fades the alpha up.
            messageBoxTransparent.alpha = 0f;

            // The plate is made visible just long enough to clear its name, then hidden again.
            namePlateCtrl.SetVisible( true );
            namePlateCtrl.SetName( "" );
            namePlateCtrl.SetVisible( false );
            isSetName = false;
        }

        /// <summary>
        /// メッセージ表示
        /// </summary>
        /// <param name="duration"></param>
        /// <returns></returns>
        public override IEnumerator Open( float duration = MESSAGE_BOX_OPEN_DURATION ) {

            // Opening an already active box does nothing, so the undraw listener is added once per
            // open.
            if( this.gameObject.activeInHierarchy ) { yield break; }

            messageText.onUndrawnEvent.AddListener( OnUndrawComplete );
            isUndrawComplete = true;

            inputWaitIconCtrl.Initialize();

            this.gameObject.SetActive( true );

            // 表示時演出設定値が「0」のときは瞬間表示
            if( duration == 0f ) {
                messageBoxTransparent.alpha = 1f;
                yield break;
            }

            bool is_complete = false;
            var messageBoxTrans = messageBoxTransparent;


            messageBoxTransparent.alpha = 0f;
            DOTween.To(
                () => messageBoxTrans.alpha,
                ( val ) => messageBoxTrans.alpha = val,
                1f,
                duration
            ).OnComplete( () => is_complete = true );

            // Resumes once DOTween reports the fade finished, which with the default 0.2 s is
            // about 0.2 s after activation.
            yield return new WaitUntil( () => is_complete );
        }

        /// <summary>
        /// メッセージ非表示
        /// </summary>
        /// <param name="duration"></param>
        /// <returns></returns>
        public override IEnumerator Close( float duration = MESSAGE_BOX_CLOSE_DURATION ) {

            if( !this.gameObject.activeInHierarchy ) { yield break; }

            isUndrawComplete = false;
            // Starts undrawing the text; the listener added in Open sets isUndrawComplete when the
            // undraw ends.
            messageText.UnRead();

            yield return null;

            inputWaitIconCtrl.SetEnable( false );
            namePlateCtrl.SetVisible( false );

            if( duration == 0f ) {
                messageBoxTransparent.alpha = 0f;

                yield return new WaitUntil( () => isUndrawComplete  );

                messageText.onUndrawnEvent.RemoveListener( OnUndrawComplete );

                this.gameObject.SetActive( false );
                yield break;
            }


            bool is_complete = false;
            var messageBoxTransform = messageBoxTransparent.transform;
            messageBoxTransparent.alpha = 1f;
            DOTween.To(
                () => messageBoxTransparent.alpha,
                ( val ) => messageBoxTransparent.alpha = val,
                0f,
                duration
            ).OnComplete( () => is_complete = true );

            // The box is deactivated only after both the alpha fade and the text undraw have
            // finished.
            yield return new WaitUntil( () => is_complete && isUndrawComplete );


            messageText.onUndrawnEvent.RemoveListener( OnUndrawComplete );
            this.gameObject.SetActive( false );
        }

        /// <summary>
        /// ポーズ中処理
        /// </summary>
        public override void Pause() {
            base.Pause();

            // DOTogglePause flips the pause state of tweens targeting this transform, such as the
            // shake, so Pause and Resume must alternate.
            transform.DOTogglePause();

        } // MessageBoxControlller::Pause()

        public override void Resume() {
            base.Resume();

            transform.DOTogglePause();
        } // MessageBoxControlller::Resume()

        /// <summary>
        /// 名前をセット
        /// </summary>
        /// <param name="name_str"></param>
        public override void SetName( string name_str ) {
            base.SetName( name_str );

            namePlateCtrl.SetName( name_str );

        } // MessageBoxControlller::SetName()

        public override void SetMessage( bool is_read, string text, Action complete_callback ) {

            nextShowTextData.Set( text, is_read, complete_callback );

            inputWaitIconCtrl.SetEnable( false );

            // The plate shows only if SetName got a non-empty name since the last line. Resetting
            // isSetName makes each name apply to one line.
            if( !isSetName ) {
                namePlateCtrl.SetName( "" );
                namePlateCtrl.SetVisible( false );
            } else {
                namePlateCtrl.SetVisible( true );
            }
            isSetName = false;

            // Undraws the current text so the queued line can replace it.
            messageText.UnRead();

        } // MessageBoxController::SetMessage()

        /// <summary>
        /// メッセージボックスを震わせる
        /// </summary>
        /// <param name="duration"></param>
        public override void PlayShake( float duration ) {

            // A negative duration shakes forever in 1 s loops via SetLoops(-1) until StopShake.
            // Otherwise it shakes once for the given length, with strength 10 on x and y.
            if( duration < 0f ) {

                transform
                    .DOShakePosition(
                        1f, new Vector3( 10f, 10f, 0f ), 10, 90f, false, false
                    )
                    .SetLoops( -1 );

            } else {

                transform
                    .DOShakePosition(
                        duration, new Vector3( 10f, 10f, 0f ), 10, 90f, false, false
                    );
            }

        } // MessageBoxController::PlayShake()

        public override void StopShake() {
            // Kills every tween targeting this transform, including the shake.
            transform.DOKill();
        }

        private void OnUndrawComplete() {
            isUndrawComplete = true;
        }

    } // class MessageBoxController
} // namespace
