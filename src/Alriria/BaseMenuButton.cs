/*
 * Menu button whose look is driven by focus callbacks from its selectable base. Each state
 * rewrites the front text, size, color and z rotation, and toggles the drop shadow and blur image.
 * Initialize must run before any other member: it loads the layout entry for this button's type,
 * sets up the blur tween, captures the focused and unfocused texts and fetches the Animator. Show,
 * Hide, their instant variants and Submit only fire animator triggers.
 */
using UnityEngine;
using Cymemex.UI;

namespace Alriria {
    public abstract class BaseMenuButton : SelectableBase {

        [SerializeField]
        private MenuButtonData.MENU_BUTTON_TYPE layoutType = default;
        [SerializeField]
        protected BlurUiController blurUi = default;
        [SerializeField]
        protected SuperTextMesh frontText = default;
        [SerializeField]
        protected SuperTextMesh dropShadowText = default;
        [SerializeField]
        private MenuButtonLayoutData layoutData = default;
        [SerializeField]
        private float focusOutAngle = default;

        private Animator animator;

        private MenuButtonData buttonData;

        private string focusText;
        private string focusOutText;

        /// <summary>
        /// Both texts are taken from frontText as it reads at call time; with is_need_arrow the
        /// focused text gets "&gt;" appended, so "Start" becomes "Start&gt;".
        /// </summary>
        public void Initialize(bool is_need_arrow) {
            buttonData = layoutData.GetLayOutData(layoutType);
            // A loop count of -1 makes the blur fade yoyo without end, because DOTween treats -1
            // as infinite loops.
            blurUi.Initialize(layoutData.blurMinTransmittance, layoutData.blurDuration, -1);

            focusText = is_need_arrow ? frontText.text + ">" : frontText.text;
            focusOutText = frontText.text;
            // 演出用タグ名の削除
            focusOutText = focusOutText.Replace("seasick", "");
            focusOutText = focusOutText.Replace("ghoast", "");

            // Both texts and the blur stay hidden until a focus callback shows them.
            SetTextEnable(false);
            blurUi.SetImageEnable(false);

            animator = GetComponent<Animator>();
        }

        public void Show() {
            animator.SetTrigger("Show");
        }

        public void Hide() {
            animator.SetTrigger("Hide");
        }

        public void MomentShow() {
            animator.SetTrigger("MomentShow");
        }

        public void MomentHide() {
            animator.SetTrigger("MomentHide");
        }

        public void Submit() {
            animator.SetTrigger("Submit");
        }


        public void SetEnable(bool value) {
            IsEnable = value;
        }

        public void SetTextEnable(bool value) {
            frontText.enabled = value;
            dropShadowText.enabled = value;
        }

        private void SetFrontTextLayout(string text, float font_size, string color_code, float angle) {
            frontText.text = text;
            frontText.size = font_size;

            Color col;
            ColorUtility.TryParseHtmlString(color_code, out col);
            frontText.color = col;

            // This sets an absolute rotation around z on this object, replacing any earlier angle
            // rather than adding to it.
            transform.rotation = Quaternion.Euler(0, 0, angle);

            // 強制的にリフレッシュする
            frontText.enabled = false;
            frontText.enabled = true;
        }

        /// <summary>
        /// Reads the current state on layer 0; right after a trigger this can still be the previous
        /// state until the animator updates.
        /// </summary>
        public float GetAnimationLength() {
            return animator.GetCurrentAnimatorStateInfo(0).length;
        }

        public override void OnFocus() {
            // Focus uses the arrow text and an upright angle of 0.
            SetFrontTextLayout(focusText, buttonData.focsuSize, layoutData.focusColor, 0);
            dropShadowText.enabled = true;
            blurUi.SetImageEnable(true);
        }
        public override void OnFocusOut() {
            // Focus-out uses the text without the arrow and tilts by focusOutAngle.
            SetFrontTextLayout(focusOutText, buttonData.focsuOutSize, layoutData.focusOutColor, focusOutAngle);
            dropShadowText.enabled = false;
            blurUi.SetImageEnable(false);
}
        public override void OnDisabled() {
            // Disabled reuses the focus-out layout with the disable color, and leaves the drop
            // shadow as it was.
            SetFrontTextLayout(focusOutText, buttonData.focsuOutSize, layoutData.disableColor, focusOutAngle);
            blurUi.SetImageEnable(false);
        }
        public override void OnNormal() {

        }
        public override void OnSelect() {

        }
        public override void OnSelected() {
            // Selection only hides the blur; the text layout stays as it was last set.
            blurUi.SetImageEnable(false);
        }
    }
}
