// Stand-in for Unity's UI scrolling and layout (ScrollRect, InputField, VerticalLayoutGroup,
// ContentSizeFitter, CanvasScaler): sizes and positions are plain values; Canvas.ForceUpdateCanvases runs the layout.
namespace UnityEngine.UI
{
    /// <summary>Scroll view over a content anchored at its top: the normalized position is read from and written to the content's anchored position.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }

        float HiddenHeight => content.rect.height - (viewport != null ? viewport : (RectTransform)transform).rect.height;

        /// <summary>1 shows the top of the content, 0 its bottom; 0 while the content fits in the view.</summary>
        public float verticalNormalizedPosition
        {
            get => HiddenHeight <= 0f ? 0f : Mathf.Clamp01(1f - content.anchoredPosition.y / HiddenHeight);
            set => content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1f - Mathf.Clamp01(value)) * Mathf.Max(0f, HiddenHeight));
        }
    }

    public class InputField : Selectable { }

    /// <summary>Stacks the active children from its top down, without spacing or padding.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class VerticalLayoutGroup : MonoBehaviour
    {
        /// <summary>Places the children and gives the height they take.</summary>
        internal float Arrange()
        {
            float y = 0f;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf || !(child is RectTransform rt)) continue;
                var height = rt.rect.height;
                rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -y - height * (1f - rt.pivot.y));
                y += height;
            }
            return y;
        }
    }

    /// <summary>Sets its height to what the layout group on the same object takes.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : MonoBehaviour
    {
        internal void Fit(float height)
        {
            var rt = (RectTransform)transform;
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, height);
        }
    }

    /// <summary>Keeps the resolution the UI is laid out for.</summary>
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }
}
