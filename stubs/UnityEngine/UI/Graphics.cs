// Stand-in for Unity's UI graphics (Graphic, Image, Text): nothing is drawn; colour, sprite, fill and text are kept.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite { get; set; }
        /// <summary>Clamped to 0..1 as the engine does.</summary>
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        /// <summary>Sizes the RectTransform to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            if (sprite != null && transform is RectTransform rt) rt.sizeDelta = sprite.rect.size;
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }
}
