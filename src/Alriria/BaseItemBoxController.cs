/*
 * Abstract base for item box views. Awake hides the CanvasGroup and resets the cursor, and
 * Initialize stores the viewer. Open keeps the close notification and then starts the subclass's
 * open animation. Subclasses supply the content refresh, the fade, focus changes, submit and
 * cancel; the cursor-move methods are empty overridable hooks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Cymemex.Framework.Localize;

namespace Alriria{
    public abstract class BaseItemBoxController : MonoBehaviour{
        protected CanvasGroup canvasGroup;
        protected Sequence openCloseSequence;
        protected IViewer viewer;

        /// <summary>
        /// カーソルインデックス
        /// </summary>
        protected int cursorIdx;
        /// <summary>
        /// The close callback passed to Open, kept for subclasses to call; each Open replaces it.
        /// </summary>
        protected Action<bool> NotifyClose;

        protected virtual void Awake(){
            canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = 0f;
            
            cursorIdx = 0;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public virtual void Initialize(IViewer viewer, int item_type){
            this.viewer = viewer;
        }

        /// <summary>
        /// コンテンツを更新
        /// </summary>
        public abstract void UpdateContents();

        /// <summary>
        /// ビューを開く
        /// </summary>
        public virtual void Open(Action complete_callback, Action<bool> close_action){
            NotifyClose = close_action;
            ProcOpenCloseAnimation(true, complete_callback);
        }

        /// <summary>
        /// ビューを閉じる
        /// </summary>
        public virtual void Close(Action complete_callback){
            ProcOpenCloseAnimation(false, complete_callback);
        }

        /// <summary>
        /// Each subclass implements the fade in (is_open true) or out, and calls complete_callback
        /// when it ends.
        /// </summary>
        protected abstract void ProcOpenCloseAnimation(bool is_open, Action complete_callback);


		public virtual void OnCursorUp(){
        }

		public virtual void OnCursorDown(){
        }

		public virtual void OnCursorLeft(){
        }

		public virtual void OnCursorRight(){
        }

        /// <summary>
        /// Receives the cursor index from before the move, so the previous item can be unfocused.
        /// </summary>
        protected abstract void ChangeFocus(int pre_cursor_idx);

        public abstract void OnSubmit();

        public abstract void OnCancel();
    }
}
