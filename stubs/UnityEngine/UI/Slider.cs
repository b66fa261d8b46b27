// Stand-in for Unity's UI components (UnityEngine.UI, CanvasGroup) and the UnityEngine.EventSystems namespace:
// nothing is drawn; components keep their values and raise their events.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
        public virtual void Select() { }
    }

    public class Slider : Selectable
    {
        float current;
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public float value
        {
            get => current;
            set
            {
                var v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

// The game's files import UnityEngine.EventSystems and call nothing from it; a namespace of another
// assembly is seen only through a type in it, and the one here is internal.
namespace UnityEngine.EventSystems
{
    class Namespace { }
}

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
