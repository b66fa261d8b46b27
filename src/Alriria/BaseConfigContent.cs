/*
 * Base for one settings page. It holds a cursor and the page's setting elements, shows or hides
 * the page by toggling its GameObject, and routes directional input. Up and down move the cursor.
 * Left, right and stop-typing go to the element at the cursor index, so a subclass must fill
 * elements before input arrives.
 */
using Cymemex.UI;
using UnityEngine;

namespace Alriria
{
    public abstract class BaseConfigContent : MonoBehaviour
    {
        public enum CONTENT_TYPE
        {
            TEXT,
            SYSTEM,
            SOUND,
            GUIDE,
        }

        [SerializeField]
        protected CursorCtrl cursorCtrl;
        [SerializeField]
        private CONTENT_TYPE type; // コンテンツの種類
        
        protected SettingElementBase[] elements;

        public abstract void Initialize();
        public abstract void Reflection();

        public CONTENT_TYPE Type => type;

        public virtual void StartOperation()
        {
            cursorCtrl.ResetCursor();
        }

        public virtual void FinishOperation()
        {
            // Every element loses focus, so none stays highlighted after the page stops taking
            // input.
            foreach (var element in elements)
            {
                element.OnFocusOut();
            }
        }
        public virtual void Open()
        {
            gameObject.SetActive(true);
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
        }

        public virtual void OnUpEvent()
        {
            cursorCtrl.ChangeUp();
        }
        public virtual void OnDownEvent()
        {
            cursorCtrl.ChangeDown();
        }
        public virtual void OnLeftEvent()
        {
            elements[cursorCtrl.Idx].OnLeft();
        }
        public virtual void OnRightEvent()
        {
            elements[cursorCtrl.Idx].OnRight();
        }

        public virtual void StopTyping()
        {
            elements[cursorCtrl.Idx].StopTyping();
        }
    }
}
