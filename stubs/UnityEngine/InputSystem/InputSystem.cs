// Stand-in for Unity's Input System: the InputSystem class. It keeps the input that the host makes
// (a button press or release, a stick or pointer value) in a queue, and each frame, before the
// game's scripts update, the stand-in engine calls InputSystem.Update(), which applies the queued
// changes to the controls and raises started / performed / canceled on every enabled action bound
// to a control that changed. Input to a disabled device is dropped. It also keeps the registry of
// enabled actions and reports device changes through onDeviceChange.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        struct StateEvent
        {
            public InputControl control;
            public bool isVector;
            public float floatValue;
            public Vector2 vectorValue;
        }

        static readonly List<StateEvent> s_Queue = new List<StateEvent>();
        static readonly List<InputAction> s_EnabledActions = new List<InputAction>();

        /// <summary>Raised when a device is enabled, disabled or reconfigured.</summary>
        public static event Action<InputDevice, InputDeviceChange> onDeviceChange;

        public static void EnableDevice(InputDevice device)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));
            if (device.enabled) return;
            device.enabled = true;
            NotifyDeviceChange(device, InputDeviceChange.Enabled);
        }

        public static void DisableDevice(InputDevice device)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));
            if (!device.enabled) return;
            device.enabled = false;
            NotifyDeviceChange(device, InputDeviceChange.Disabled);
        }

        /// <summary>
        /// The control at a binding path: "&lt;Keyboard&gt;/enter", "&lt;Gamepad&gt;/leftStick",
        /// "&lt;Gamepad&gt;/dpad/up", "&lt;Mouse&gt;/position" (or "/Keyboard/enter"); null if none.
        /// </summary>
        public static InputControl FindControl(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string devicePart;
            string controlPart;
            if (path.StartsWith("<")) {
                int close = path.IndexOf('>');
                if (close < 0) return null;
                devicePart = path.Substring(1, close - 1);
                controlPart = path.Substring(close + 1);
            }
            else {
                var trimmed = path.TrimStart('/');
                int slash = trimmed.IndexOf('/');
                if (slash < 0) return null;
                devicePart = trimmed.Substring(0, slash);
                controlPart = trimmed.Substring(slash);
            }
            var device = FindDevice(devicePart);
            return device != null ? device.TryGetChildControl(controlPart) : null;
        }

        static InputDevice FindDevice(string layoutOrName)
        {
            if (Is(layoutOrName, "Keyboard")) return Keyboard.current;
            if (Is(layoutOrName, "Mouse") || Is(layoutOrName, "Pointer")) return Mouse.current;
            var gamepad = Gamepad.pad;
            if (Is(layoutOrName, "Gamepad") || Is(layoutOrName, gamepad.layout) || Is(layoutOrName, gamepad.name)) return gamepad;
            return null;
        }

        static bool Is(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        // Called by the stand-in engine each frame, before the game's scripts update.
        internal static void Update()
        {
            // Value actions enabled since the last update start from their controls' current state.
            foreach (var action in s_EnabledActions.ToArray()) {
                if (action.enabled) action.InitialStateCheck();
            }

            var events = s_Queue.ToArray();
            s_Queue.Clear();
            foreach (var e in events) {
                var control = e.control;
                if (!control.device.enabled) continue;
                bool changed = e.isVector ? control.ApplyVector(e.vectorValue) : control.ApplyFloat(e.floatValue);
                if (!changed) continue;
                foreach (var action in s_EnabledActions.ToArray()) {
                    if (action.enabled && action.IsBoundTo(control)) action.Evaluate();
                }
            }
        }

        /// <summary>
        /// Back to the start: drops queued input, releases every control, enables every device,
        /// disconnects the gamepad and disables every action without raising anything. For the
        /// stand-in's host between runs.
        /// </summary>
        internal static void Reset()
        {
            s_Queue.Clear();
            foreach (var action in s_EnabledActions.ToArray()) action.DisableSilently();
            s_EnabledActions.Clear();
            foreach (var device in new InputDevice[] { Keyboard.current, Mouse.current, Gamepad.pad }) {
                device.ResetState();
                device.enabled = true;
            }
            Gamepad.Disconnect();
            onDeviceChange = null;
        }

        internal static void QueueFloat(InputControl control, float value)
        {
            s_Queue.Add(new StateEvent { control = control, isVector = false, floatValue = value });
        }

        internal static void QueueVector(InputControl control, Vector2 value)
        {
            s_Queue.Add(new StateEvent { control = control, isVector = true, vectorValue = value });
        }

        internal static void NotifyDeviceChange(InputDevice device, InputDeviceChange change)
        {
            var handler = onDeviceChange;
            if (handler != null) handler(device, change);
        }

        internal static void ReportException(Exception e, InputAction action, InputActionPhase phase)
        {
            Host.Exceptions.Add(e);
            Console.Error.WriteLine("Exception in input callback (" + action + " " + phase + "): " + e);
        }

        internal static void AddEnabledAction(InputAction action)
        {
            if (!s_EnabledActions.Contains(action)) s_EnabledActions.Add(action);
        }

        internal static void RemoveEnabledAction(InputAction action)
        {
            s_EnabledActions.Remove(action);
        }

        /// <summary>Up/down/left/right values as one vector; a diagonal has length 1.</summary>
        internal static Vector2 MakeDigitalVector(float up, float down, float left, float right)
        {
            float x = right - left;
            float y = up - down;
            float length = (float)Math.Sqrt(x * x + y * y);
            if (length > 1f) {
                x /= length;
                y /= length;
            }
            return new Vector2(x, y);
        }
    }
}
