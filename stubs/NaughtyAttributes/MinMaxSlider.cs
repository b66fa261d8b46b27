// Stand-in for NaughtyAttributes' MinMaxSlider: an inspector attribute, kept so the game's fields compile.
using System;

namespace NaughtyAttributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class MinMaxSliderAttribute : UnityEngine.PropertyAttribute
    {
        public MinMaxSliderAttribute(float minValue, float maxValue) { }
    }
}
