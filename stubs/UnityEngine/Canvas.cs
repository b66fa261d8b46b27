// Stand-in for Unity's Canvas, Camera, RectTransformUtility, Material, Font and Gradient: nothing is
// drawn; values are kept, cameras map screen and world points as a plain orthographic projection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }

        /// <summary>Runs the layout pass: enabled layout groups place their children, then their fitters take the size.</summary>
        public static void ForceUpdateCanvases()
        {
            foreach (var group in FindObjectsOfType<UI.VerticalLayoutGroup>().Where(g => g.enabled))
            {
                var height = group.Arrange();
                var fitter = group.GetComponent<UI.ContentSizeFitter>();
                if (fitter != null && fitter.enabled) fitter.Fit(height);
            }
        }
    }

    /// <summary>An orthographic camera: its position is the centre of the screen, orthographicSize half the screen's height in world units.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        /// <summary>The enabled cameras of the active objects.</summary>
        public static Camera[] allCameras => FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();

        float UnitsPerPixel => 2f * orthographicSize / Screen.height;
        Vector3 ScreenCentre => new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var centred = position - ScreenCentre;
            return transform.position + new Vector3(centred.x * UnitsPerPixel, centred.y * UnitsPerPixel, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var offset = position - transform.position;
            return ScreenCentre + new Vector3(offset.x / UnitsPerPixel, offset.y / UnitsPerPixel, offset.z);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point of a world point; without a camera the world point is taken as a screen point.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0f; }
    }

    public class Font : Object { }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    /// <summary>Colour and alpha keys blended linearly; white and opaque until keys are set.</summary>
    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public Color Evaluate(float time)
        {
            var c = Blend(colorKeys.Select(k => (k.time, k.color)).ToArray(), time, Color.Lerp, Color.white);
            var a = Blend(alphaKeys.Select(k => (k.time, k.alpha)).ToArray(), time, Mathf.Lerp, 1f);
            return new Color(c.r, c.g, c.b, a);
        }

        static T Blend<T>((float time, T value)[] keys, float time, Func<T, T, float, T> lerp, T none)
        {
            if (keys.Length == 0) return none;
            var sorted = keys.OrderBy(k => k.time).ToArray();
            if (time <= sorted[0].time) return sorted[0].value;
            for (int i = 1; i < sorted.Length; i++)
                if (time <= sorted[i].time)
                    return lerp(sorted[i - 1].value, sorted[i].value, (time - sorted[i - 1].time) / (sorted[i].time - sorted[i - 1].time));
            return sorted[sorted.Length - 1].value;
        }
    }
}
