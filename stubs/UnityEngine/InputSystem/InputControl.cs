// Stand-in for Unity's Input System: the controls of a device (InputControl, ButtonControl,
// Vector2Control, StickControl, DpadControl). The host drives them: a button with Press() / Release()
// (or Set(float) for an analog trigger), a stick or vector control with Set(Vector2). A change is
// queued and reaches the controls and the actions on the next InputSystem.Update(), which the
// stand-in engine calls each frame before the scripts update.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public abstract class InputControl
    {
        readonly List<InputControl> m_Children = new List<InputControl>();
        readonly List<string> m_Aliases = new List<string>();

        internal InputControl(InputDevice device, string name, InputControl parent = null)
        {
            this.device = device;
            this.name = name;
            this.parent = parent;
            if (parent != null) parent.m_Children.Add(this);
        }

        public string name { get; }
        public InputDevice device { get; }
        public InputControl parent { get; }

        /// <summary>"/Keyboard/enter", "/Gamepad/dpad/up".</summary>
        public string path
        {
            get { return (parent != null ? parent.path : "/" + device.name) + "/" + name; }
        }

        public abstract object ReadValueAsObject();

        /// <summary>How far the control is actuated: 0 at rest.</summary>
        public abstract float EvaluateMagnitude();

        internal void AddAlias(string alias) { m_Aliases.Add(alias); }

        internal bool Matches(string part)
        {
            if (string.Equals(name, part, System.StringComparison.OrdinalIgnoreCase)) return true;
            foreach (var alias in m_Aliases) {
                if (string.Equals(alias, part, System.StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }

        internal InputControl FindChild(string part)
        {
            foreach (var child in m_Children) {
                if (child.Matches(part)) return child;
            }
            return null;
        }

        // Applied by InputSystem.Update(); each returns whether the state changed.
        internal virtual bool ApplyFloat(float value) { return false; }
        internal virtual bool ApplyVector(Vector2 value) { return false; }
        internal abstract void ResetState();

        public override string ToString() { return GetType().Name + ":" + path; }
    }

    /// <summary>A key or button; an analog trigger is a button with a value between 0 and 1.</summary>
    public class ButtonControl : InputControl
    {
        /// <summary>The value at which the button counts as pressed.</summary>
        public const float DefaultPressPoint = 0.5f;

        float m_Value;

        internal ButtonControl(InputDevice device, string name, InputControl parent = null)
            : base(device, name, parent) { }

        public float ReadValue() { return m_Value; }
        public override object ReadValueAsObject() { return m_Value; }
        public override float EvaluateMagnitude() { return System.Math.Abs(m_Value); }

        /// <summary>Host: presses the button (value 1) on the next update.</summary>
        public void Press() { Set(1f); }

        /// <summary>Host: releases the button (value 0) on the next update.</summary>
        public void Release() { Set(0f); }

        /// <summary>Host: sets the button's value (0..1, e.g. an analog trigger) on the next update.</summary>
        public void Set(float value) { InputSystem.QueueFloat(this, value); }

        internal override bool ApplyFloat(float value)
        {
            if (m_Value == value) return false;
            m_Value = value;
            return true;
        }

        internal override void ResetState() { m_Value = 0f; }
    }

    /// <summary>A control with a Vector2 value: a stick, the mouse position or delta.</summary>
    public class Vector2Control : InputControl
    {
        Vector2 m_Value;

        internal Vector2Control(InputDevice device, string name, InputControl parent = null)
            : base(device, name, parent) { }

        public virtual Vector2 ReadValue() { return m_Value; }
        public override object ReadValueAsObject() { return ReadValue(); }
        public override float EvaluateMagnitude() { return ReadValue().magnitude; }

        /// <summary>Host: sets the value on the next update (Vector2.zero returns it to rest).</summary>
        public void Set(Vector2 value) { InputSystem.QueueVector(this, value); }

        internal override bool ApplyVector(Vector2 value)
        {
            if (m_Value.x == value.x && m_Value.y == value.y) return false;
            m_Value = value;
            return true;
        }

        internal override void ResetState() { m_Value = Vector2.zero; }
    }

    /// <summary>A thumbstick.</summary>
    public class StickControl : Vector2Control
    {
        internal StickControl(InputDevice device, string name, InputControl parent = null)
            : base(device, name, parent) { }
    }

    /// <summary>
    /// The d-pad: four buttons (up, down, left, right) whose value is also read as one Vector2.
    /// Set(Vector2) presses the buttons in the vector's directions.
    /// </summary>
    public class DpadControl : Vector2Control
    {
        internal DpadControl(InputDevice device, string name, InputControl parent = null)
            : base(device, name, parent)
        {
            up = new ButtonControl(device, "up", this);
            down = new ButtonControl(device, "down", this);
            left = new ButtonControl(device, "left", this);
            right = new ButtonControl(device, "right", this);
        }

        public ButtonControl up { get; }
        public ButtonControl down { get; }
        public ButtonControl left { get; }
        public ButtonControl right { get; }

        public override Vector2 ReadValue()
        {
            return InputSystem.MakeDigitalVector(up.ReadValue(), down.ReadValue(), left.ReadValue(), right.ReadValue());
        }

        internal override bool ApplyVector(Vector2 value)
        {
            bool changed = false;
            changed |= up.ApplyFloat(value.y > 0f ? 1f : 0f);
            changed |= down.ApplyFloat(value.y < 0f ? 1f : 0f);
            changed |= left.ApplyFloat(value.x < 0f ? 1f : 0f);
            changed |= right.ApplyFloat(value.x > 0f ? 1f : 0f);
            return changed;
        }

        internal override void ResetState()
        {
            up.ResetState();
            down.ResetState();
            left.ResetState();
            right.ResetState();
        }
    }
}
