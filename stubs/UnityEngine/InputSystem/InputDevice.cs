// Stand-in for Unity's Input System: InputDevice, the base of Keyboard, Gamepad and Mouse, and the
// InputDeviceChange that InputSystem.onDeviceChange reports. A device finds its controls by the
// names used in binding paths ("enter", "buttonSouth", "dpad/up").
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputDeviceChange
    {
        Added,
        Removed,
        Disconnected,
        Reconnected,
        Enabled,
        Disabled,
        UsageChanged,
        ConfigurationChanged,
        SoftReset,
        HardReset,
    }

    public abstract class InputDevice
    {
        readonly List<InputControl> m_Controls = new List<InputControl>();
        readonly string m_DefaultLayout;

        protected InputDevice(string name, string layout)
        {
            this.name = name;
            this.layout = layout;
            m_DefaultLayout = layout;
            enabled = true;
        }

        public string name { get; }
        public string displayName { get { return name; } }

        /// <summary>The layout the device was made from ("Keyboard", "Mouse", "XInputControllerWindows", ...).</summary>
        public string layout { get; private set; }

        /// <summary>False after InputSystem.DisableDevice: its input is then dropped.</summary>
        public bool enabled { get; internal set; }

        /// <summary>The control at a path relative to the device: "enter", "dpad/up"; null if none.</summary>
        public InputControl this[string path] { get { return TryGetChildControl(path); } }

        public InputControl TryGetChildControl(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var parts = path.Trim('/').Split('/');
            InputControl current = null;
            foreach (var part in parts) {
                if (current == null) {
                    foreach (var control in m_Controls) {
                        if (control.Matches(part)) { current = control; break; }
                    }
                }
                else {
                    current = current.FindChild(part);
                }
                if (current == null) return null;
            }
            return current;
        }

        /// <summary>
        /// Host: changes the layout (to see what the game does with another kind of pad, say
        /// "DualShock4GamepadHID" or "SwitchProControllerHID") and reports ConfigurationChanged.
        /// </summary>
        public void SetLayout(string layout)
        {
            this.layout = layout;
            InputSystem.NotifyDeviceChange(this, InputDeviceChange.ConfigurationChanged);
        }

        protected TControl AddControl<TControl>(TControl control, params string[] aliases) where TControl : InputControl
        {
            m_Controls.Add(control);
            foreach (var alias in aliases) control.AddAlias(alias);
            return control;
        }

        internal void ResetState()
        {
            layout = m_DefaultLayout;
            foreach (var control in m_Controls) control.ResetState();
        }

        public override string ToString() { return name; }
    }
}
