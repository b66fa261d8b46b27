/*
 * Holds a serializable menu-button data record and an image button that swaps between two image
 * groups on focus. In Awake the button collects all Images under its focus root and its focus-out
 * root. Focus changes then enable one group and disable the other, and the remaining selection
 * states do nothing.
 */
using Cymemex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Alriria
{
    [System.Serializable]
    public class MenuButtonData
    {
        public enum MENU_BUTTON_TYPE
        {
            TYPE1,
            TYPE2,
        }

        public MENU_BUTTON_TYPE type;
        public int focsuSize;
        public int focsuOutSize;
    }
    public class SelectableImageButton : SelectableBase
    {
        [SerializeField]
        private Transform rootFocusObj;
        [SerializeField]
        private Transform rootFocusOutObj;
        private Image[] focusImageList;
        private Image[] focusOutImageList;

        private void Awake()
        {
            // The arrays are filled in Awake, so calling OnFocus or OnFocusOut before Awake would
            // hit null arrays.
            focusImageList = rootFocusObj.GetComponentsInChildren<Image>();
            focusOutImageList = rootFocusOutObj.GetComponentsInChildren<Image>();
        }

        public override void OnFocus()
        {
            foreach (var img in focusImageList)
            {
                img.enabled = true;
            }
            foreach (var img in focusOutImageList)
            {
                img.enabled = false;
            }
        }
        public override void OnFocusOut()
        {
            foreach (var img in focusImageList)
            {
                img.enabled = false;
            }
            foreach (var img in focusOutImageList)
            {
                img.enabled = true;
            }
        }
        public override void OnDisabled()
        {
        }
        public override void OnNormal()
        {
        }
        public override void OnSelect()
        {
        }
        public override void OnSelected()
        {
        }
    }
}
