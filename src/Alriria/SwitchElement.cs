/*
 * Implements a settings row made of several text options with an internal cursor choosing one.
 * While focused, all options are shown and the one at the cursor index is highlighted. When
 * unfocused, only the chosen option stays visible. Left and right move the cursor, and
 * SetCursorIdx and GetCursorIdx let callers load and read the choice.
 */
using UnityEngine;
using Cymemex.UI;

namespace Alriria
{
	public class SwitchElement : SettingElementBase
	{
        [SerializeField]
        private CursorCtrl      cursorCtrl;

        [SerializeField]
        private Transform       selectableRoot;

        /// <summary>
        /// Filled by Initialize in hierarchy order under selectableRoot. The focus methods index
        /// it, so Initialize must run first.
        /// </summary>
        private SwitchSelectable[]   selectables;

        //-------------------------------------------------//
        // Unity Functions
        //-------------------------------------------------//
        public override void Initialize()
        {
            this.selectables = this.selectableRoot.GetComponentsInChildren<SwitchSelectable>();
            // Options are collected before base.Initialize sets up the blur.
            base.Initialize();
        }

        public override void OnFocus()
        {
            // Every option is activated, and only the one at the cursor index gets the focused
            // style.
            for (int i = 0; i < this.selectables.Length; ++i)
            {
                if(i == this.cursorCtrl.Idx)
                {
                    this.selectables[i].OnFocus();
                }
                else
                {
                    this.selectables[i].OnFocusOut();
                }

                // Activated after styling, so options hidden by an earlier focus out reappear.
                this.selectables[i].gameObject.SetActive(true);
            }

            base.OnFocus();
        }

        public override void OnFocusOut()
        {
            for (int i = 0; i < this.selectables.Length; ++i)
            {
                this.selectables[i].OnFocusOut();
                // Only the selected option stays active, so the unfocused row shows the current
                // choice alone.
                this.selectables[i].gameObject.SetActive(i == this.cursorCtrl.Idx);
            }

            base.OnFocusOut();
        }

        public override void SetCursorIdx(int idx)
        {
            // Setting the index re-initializes the cursor with it instead of stepping to it.
            this.cursorCtrl.Initialize(idx, true, false);
        }

        public override int GetCursorIdx()
        {
            return this.cursorCtrl.Idx;
        }


        //-------------------------------------------------//
        // KeyInput
        //-------------------------------------------------//
        public override void OnLeft()
        {
            // Only the cursor moves here. Option styling is applied by OnFocus, which this method
            // does not call.
            this.cursorCtrl.ChangeLeft();
        }

        public override void OnRight()
        {
            this.cursorCtrl.ChangeRight();
        }
    }
}
