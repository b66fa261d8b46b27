// Stand-in for the render pipeline's parts that the game sets (sorting groups, post-process volumes
// and their effects, 2D lights) and particle systems: nothing is drawn; values are kept.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        MinMaxCurve rate;
        public EmissionModule emission => new EmissionModule(this);

        /// <summary>Writes through to its particle system, as Unity's module structs do.</summary>
        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve rateOverTime { get => system.rate; set => system.rate = value; }
        }

        public struct MinMaxCurve
        {
            public float constant { get; set; }
            /// <summary>
            /// This stub has no implicit conversion from float, which Unity's MinMaxCurve has, so a
            /// rate must be set as new MinMaxCurve(value).
            /// </summary>
            public MinMaxCurve(float constant) { this.constant = constant; }
        }
    }
}

namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
    }

    public class VolumeParameter<T>
    {
        T v;
        public bool overrideState { get; set; }
        public virtual T value { get => v; set => v = value; }
        public VolumeParameter(T value, bool overrideState = false) { v = value; this.overrideState = overrideState; }
    }

    public class BoolParameter : VolumeParameter<bool>
    {
        public BoolParameter(bool value, bool overrideState = false) : base(value, overrideState) { }
    }

    public class FloatParameter : VolumeParameter<float>
    {
        public FloatParameter(float value, bool overrideState = false) : base(value, overrideState) { }
    }

    public class ClampedFloatParameter : FloatParameter
    {
        public readonly float min, max;
        public ClampedFloatParameter(float value, float min, float max, bool overrideState = false) : base(value, overrideState) { this.min = min; this.max = max; }
        public override float value { get => base.value; set => base.value = Mathf.Clamp(value, min, max); }
    }

    public class MinFloatParameter : FloatParameter
    {
        public readonly float min;
        public MinFloatParameter(float value, float min, bool overrideState = false) : base(value, overrideState) { this.min = min; }
        public override float value { get => base.value; set => base.value = Mathf.Max(value, min); }
    }

    public class ColorParameter : VolumeParameter<Color>
    {
        public ColorParameter(Color value, bool overrideState = false) : base(value, overrideState) { }
    }

    /// <summary>An effect's settings in a profile; subclasses declare their parameters as fields.</summary>
    public class VolumeComponent : ScriptableObject
    {
        public bool active = true;
    }

    public sealed class VolumeProfile : ScriptableObject
    {
        public readonly List<VolumeComponent> components = new List<VolumeComponent>();
        /// <summary>Host: adds an effect with its default values.</summary>
        public T Add<T>() where T : VolumeComponent
        {
            // This stub lets the same effect type be added twice; Unity's VolumeProfile.Add throws
            // when the profile already has that component.
            var c = CreateInstance<T>();
            components.Add(c);
            return c;
        }
        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public sealed class Volume : Behaviour
    {
        VolumeProfile p;
        /// <summary>An empty profile until the host fills it (profile.Add&lt;T&gt;()).</summary>
        public VolumeProfile profile { get => p ?? (p = ScriptableObject.CreateInstance<VolumeProfile>()); set => p = value; }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public sealed class Vignette : VolumeComponent
    {
        public ColorParameter color = new ColorParameter(Color.black);
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0f, 0f, 1f);
    }

    public sealed class ChromaticAberration : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0f, 0f, 1f);
    }

    public sealed class DepthOfField : VolumeComponent
    {
        public MinFloatParameter focusDistance = new MinFloatParameter(10f, 0.1f);
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public sealed class Light2D : Behaviour
    {
        public enum LightType { Parametric, Freeform, Sprite, Point, Global }
        public LightType lightType { get; set; } = LightType.Point;
        public float intensity { get; set; } = 1f;
        public float pointLightOuterRadius { get; set; } = 1f;
    }
}
