/*
 * Implements a settings row backed by a Unity Slider whose value changes by one each frame while a
 * direction is held. OnLeft and OnRight only set flags, Update applies them, and StopTyping clears
 * both, so a held key keeps moving the value until StopTyping is called. Half-grey overlay images
 * are shown while the row is unfocused and hidden when it gets focus.
 */
using UnityEngine;
using UnityEngine.UI;
using Cymemex.UI;
using Cymemex.Framework;

namespace Alriria
{
	public class SliderElement : SettingElementBase
	{
        [SerializeField]
        private Slider slider;

        [SerializeField]
        private Image minHalfGray;

        [SerializeField]
        private Image maxHalfGray;

        [SerializeField]
        private Image sliderBarHalfGray;

        [SerializeField]
        private Image sliderHandleHalfGray;

        //--------------------------------------
        private bool    isLeftPress;
        private bool    isRightPress;


        //-------------------------------------------------//
        // virtual Functions
        //-------------------------------------------------//
        private void Update()
        {
            float befor_value = this.slider.value;

            // Left wins if both flags are set, and the value moves by one per frame, not per key
            // press.
            if(this.isLeftPress)
            {
                this.slider.value--;
            }
            else if(this.isRightPress)
            {
                this.slider.value++;
            }

            // Unity's Slider clamps to its min and max, so at an end the value does not change and
            // no sound plays. For example, with max 10 and value 10, holding right leaves 10 and
            // stays silent.
            if(befor_value != this.slider.value)
            {
                Core.I.Sound.PlaySe("SE_002");
            }
        }

        public override void OnFocus()
        {
            // The overlays are hidden before the base class restyles the label, and shown again on
            // focus out.
            this.minHalfGray.enabled = false;
            this.maxHalfGray.enabled = false;
            this.sliderBarHalfGray.enabled = false;
            this.sliderHandleHalfGray.enabled = false;

            base.OnFocus();
        }

        public override void OnFocusOut()
        {
            this.minHalfGray.enabled = true;
            this.maxHalfGray.enabled = true;
            this.sliderBarHalfGray.enabled = true;
            this.sliderHandleHalfGray.enabled = true;

            base.OnFocusOut();
        }


        //--------------------------------------
        public override void SetSlider(float value, float max_value)
        {
            // The minimum is always 0. maxValue is set before value, so the new value is clamped
            // against the new range.
            this.slider.minValue = 0;
            this.slider.maxValue = max_value;
            this.slider.value = value;
        }

        public override float GetSliderValue()
        {
            return this.slider.value;
        }


        //--------------------------------------
        public override void OnLeft()
        {
            this.isLeftPress = true;
        }

        public override void OnRight()
        {
            this.isRightPress = true;
        }

        public override void StopTyping()
        {
            this.isLeftPress = false;
            this.isRightPress = false;
        }

    }
}
