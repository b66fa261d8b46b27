/*
 * One guide page. Its image and every SuperTextMesh under it are shown on focus and hidden on
 * focus out, and the other selection states do nothing.
 */
using Cymemex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Alriria
{
    public class GuideElement : SelectableBase
    {
        [SerializeField]
        private Image guideImage;

        private SuperTextMesh[] localizeTexts;

        public void Awake()
        {
            localizeTexts = GetComponentsInChildren<SuperTextMesh>();
            // The texts are collected in Awake and hidden at once, so each guide page starts
            // invisible until it is focused.
            OnFocusOut();
        }

        public override void OnFocus()
        {
            foreach (var text in localizeTexts)
            {
                text.enabled = true;
            }
            guideImage.enabled = true;
        }

        public override void OnFocusOut()
        {
            foreach (var text in localizeTexts)
            {
                text.enabled = false;
            }
            guideImage.enabled = false;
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

        public override void OnDisabled()
        {
        }
    }
}
