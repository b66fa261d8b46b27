// Stand-in for Unity's Input System: InputAction, its CallbackContext, InputActionType,
// InputActionPhase and InputBinding. An action resolves its binding paths ("<Keyboard>/enter", a
// "2DVector" composite of up/down/left/right parts) against Keyboard.current, Gamepad.current and
// Mouse.current. While enabled, InputSystem.Update() raises its events when a bound control changes:
//   Button:      press -> started, performed; release -> canceled.
//   Value:       leaving zero -> started, performed; each further change -> performed;
//                back to zero -> canceled. On the first update after Enable() it starts from the
//                controls' current state.
//   PassThrough: every change -> performed.
// Disable() cancels an action that is in progress (canceled is raised at once), as Unity does.
// An exception thrown by a callback goes to Host.Exceptions and stderr, like the engine's others.
// When several bound controls are actuated, the one actuated most drives the action.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button,
        PassThrough,
    }

    public enum InputActionPhase
    {
        Disabled,
        Waiting,
        Started,
        Performed,
        Canceled,
    }

    public struct InputBinding
    {
        public string name { get; set; }
        public string path { get; set; }
        public bool isComposite { get; set; }
        public bool isPartOfComposite { get; set; }

        public override string ToString()
        {
            return isComposite ? name : (isPartOfComposite ? name + ":" + path : path);
        }
    }

    public sealed class InputAction
    {
        sealed class BoundEntry
        {
            public InputControl control;      // a single control
            public bool isComposite;          // or a 2DVector composite of four parts
            public InputControl up, down, left, right;
        }

        readonly List<InputBinding> m_Bindings = new List<InputBinding>();
        readonly List<BoundEntry> m_Entries = new List<BoundEntry>();
        readonly List<InputControl> m_Controls = new List<InputControl>();

        bool m_Enabled;
        InputActionPhase m_Phase = InputActionPhase.Disabled;
        bool m_Actuated;                 // Button: whether the bound controls were pressed at the last look
        bool m_NeedsInitialStateCheck;   // Value: enabled since the last update
        float m_Float;
        Vector2 m_Vector;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.name = name ?? string.Empty;
            this.type = type;
            m_Vector = Vector2.zero;
            if (!string.IsNullOrEmpty(binding)) AddBindingPath(binding);
        }

        public string name { get; }
        public InputActionType type { get; }
        public InputActionMap actionMap { get; internal set; }
        public bool enabled { get { return m_Enabled; } }
        public InputActionPhase phase { get { return m_Phase; } }

        /// <summary>Whether the action's value is a Vector2 (bound to a stick, a vector or a 2DVector composite).</summary>
        internal bool isVector { get; private set; }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        // Bindings are added through InputActionSetupExtensions (AddBinding, AddCompositeBinding).
        internal void AddBindingPath(string path)
        {
            m_Bindings.Add(new InputBinding { path = path });
            var control = InputSystem.FindControl(path);
            if (control == null) return;
            m_Entries.Add(new BoundEntry { control = control });
            m_Controls.Add(control);
            if (control is Vector2Control) isVector = true;
        }

        /// <summary>Starts a "2DVector" (or "Dpad") composite; returns the index for AddCompositePart.</summary>
        internal int AddCompositeEntry(string composite)
        {
            if (!string.Equals(composite, "2DVector", StringComparison.OrdinalIgnoreCase)
                && !string.Equals(composite, "Dpad", StringComparison.OrdinalIgnoreCase)) {
                throw new NotSupportedException("Composite '" + composite + "' is not supported by the stand-in (only 2DVector).");
            }
            m_Bindings.Add(new InputBinding { name = composite, path = composite, isComposite = true });
            m_Entries.Add(new BoundEntry { isComposite = true });
            isVector = true;
            return m_Entries.Count - 1;
        }

        /// <summary>Adds a part ("Up", "Down", "Left", "Right") of the composite at entryIndex.</summary>
        internal void AddCompositePart(int entryIndex, string part, string path)
        {
            var entry = m_Entries[entryIndex];
            m_Bindings.Add(new InputBinding { name = part, path = path, isPartOfComposite = true });
            var control = InputSystem.FindControl(path);
            if (control == null) return;
            switch (part.ToLowerInvariant()) {
                case "up": entry.up = control; break;
                case "down": entry.down = control; break;
                case "left": entry.left = control; break;
                case "right": entry.right = control; break;
                default: throw new NotSupportedException("2DVector has no part '" + part + "'.");
            }
            m_Controls.Add(control);
        }

        public void Enable()
        {
            if (m_Enabled) return;
            m_Enabled = true;
            m_Phase = InputActionPhase.Waiting;
            float magnitude;
            ReadCurrent(out m_Float, out m_Vector, out magnitude);
            // A button held while the action is enabled does not count as a press; it has to be
            // released and pressed again.
            m_Actuated = type == InputActionType.Button && magnitude >= ButtonControl.DefaultPressPoint;
            m_NeedsInitialStateCheck = type == InputActionType.Value;
            if (type != InputActionType.Button) {
                m_Float = 0f;
                m_Vector = Vector2.zero;
            }
            InputSystem.AddEnabledAction(this);
        }

        public void Disable()
        {
            if (!m_Enabled) return;
            bool inProgress = m_Phase == InputActionPhase.Started || m_Phase == InputActionPhase.Performed;
            DisableSilently();
            if (inProgress) {
                m_Float = 0f;
                m_Vector = Vector2.zero;
                Raise(canceled, InputActionPhase.Canceled);
            }
        }

        internal void DisableSilently()
        {
            m_Enabled = false;
            m_Phase = InputActionPhase.Disabled;
            m_NeedsInitialStateCheck = false;
            m_Actuated = false;
            InputSystem.RemoveEnabledAction(this);
        }

        public override string ToString()
        {
            var map = actionMap != null ? actionMap.name + "/" : string.Empty;
            return map + name + "[" + string.Join(",", m_Bindings) + "]";
        }

        internal bool IsBoundTo(InputControl changed)
        {
            foreach (var control in m_Controls) {
                if (control == changed || IsAncestor(control, changed) || IsAncestor(changed, control)) return true;
            }
            return false;
        }

        static bool IsAncestor(InputControl ancestor, InputControl control)
        {
            for (var c = control.parent; c != null; c = c.parent) {
                if (c == ancestor) return true;
            }
            return false;
        }

        internal void InitialStateCheck()
        {
            if (!m_NeedsInitialStateCheck) return;
            m_NeedsInitialStateCheck = false;
            Evaluate();
        }

        /// <summary>Looks at the bound controls again and raises what changed.</summary>
        internal void Evaluate()
        {
            if (!m_Enabled) return;
            m_NeedsInitialStateCheck = false;
            float f;
            Vector2 v;
            float magnitude;
            ReadCurrent(out f, out v, out magnitude);
            bool changed = f != m_Float || v.x != m_Vector.x || v.y != m_Vector.y;

            switch (type) {
                case InputActionType.Button: {
                    bool actuated = magnitude >= ButtonControl.DefaultPressPoint;
                    if (actuated && !m_Actuated) {
                        m_Actuated = true;
                        Store(f, v);
                        if (m_Phase == InputActionPhase.Waiting) StartAndPerform();
                    }
                    else if (!actuated && m_Actuated) {
                        m_Actuated = false;
                        Store(f, v);
                        if (m_Phase == InputActionPhase.Started || m_Phase == InputActionPhase.Performed) {
                            m_Phase = InputActionPhase.Waiting;
                            Raise(canceled, InputActionPhase.Canceled);
                        }
                    }
                    else {
                        Store(f, v);
                    }
                    break;
                }
                case InputActionType.Value: {
                    if (magnitude > 0f) {
                        if (m_Phase == InputActionPhase.Waiting) {
                            Store(f, v);
                            StartAndPerform();
                        }
                        else if (changed) {
                            Store(f, v);
                            m_Phase = InputActionPhase.Performed;
                            Raise(performed, InputActionPhase.Performed);
                        }
                    }
                    else if (m_Phase == InputActionPhase.Started || m_Phase == InputActionPhase.Performed) {
                        Store(0f, Vector2.zero);
                        m_Phase = InputActionPhase.Waiting;
                        Raise(canceled, InputActionPhase.Canceled);
                    }
                    else {
                        Store(0f, Vector2.zero);
                    }
                    break;
                }
                case InputActionType.PassThrough: {
                    if (changed) {
                        Store(f, v);
                        m_Phase = InputActionPhase.Performed;
                        Raise(performed, InputActionPhase.Performed);
                    }
                    break;
                }
            }
        }

        void Store(float f, Vector2 v)
        {
            m_Float = f;
            m_Vector = v;
        }

        void StartAndPerform()
        {
            m_Phase = InputActionPhase.Started;
            Raise(started, InputActionPhase.Started);
            // A callback may have disabled the action, or changed its phase by doing so.
            if (!m_Enabled || m_Phase != InputActionPhase.Started) return;
            m_Phase = InputActionPhase.Performed;
            Raise(performed, InputActionPhase.Performed);
        }

        void Raise(Action<CallbackContext> handler, InputActionPhase phase)
        {
            if (handler == null) return;
            // As in Unity, an exception in one callback is reported and does not stop the others.
            try { handler(new CallbackContext(this, phase, isVector, m_Float, m_Vector)); }
            catch (Exception e) { InputSystem.ReportException(e, this, phase); }
        }

        /// <summary>Reads the bound controls of enabled devices; the most actuated one wins.</summary>
        void ReadCurrent(out float f, out Vector2 v, out float magnitude)
        {
            f = 0f;
            v = Vector2.zero;
            magnitude = 0f;
            foreach (var entry in m_Entries) {
                float ef = 0f;
                Vector2 ev = Vector2.zero;
                float em;
                if (entry.isComposite) {
                    float up = PartValue(entry.up), down = PartValue(entry.down);
                    float left = PartValue(entry.left), right = PartValue(entry.right);
                    ev = InputSystem.MakeDigitalVector(up, down, left, right);
                    em = ev.magnitude;
                }
                else {
                    var ec = entry.control;
                    if (!ec.device.enabled) continue;
                    var vectorControl = ec as Vector2Control;
                    if (vectorControl != null) {
                        ev = vectorControl.ReadValue();
                        em = ev.magnitude;
                        ef = em;
                    }
                    else {
                        ef = ((ButtonControl)ec).ReadValue();
                        em = Math.Abs(ef);
                        ev = new Vector2(ef, 0f);
                    }
                }
                if (em > magnitude) {
                    magnitude = em;
                    f = isVector ? em : ef;
                    v = ev;
                }
            }
            if (!isVector) v = Vector2.zero;
        }

        static float PartValue(InputControl control)
        {
            var button = control as ButtonControl;
            if (button == null || !button.device.enabled) return 0f;
            return button.ReadValue();
        }

        internal static TValue ConvertValue<TValue>(InputAction action, bool isVector, float f, Vector2 v) where TValue : struct
        {
            var type = typeof(TValue);
            if (type == typeof(Vector2)) {
                if (!isVector) throw WrongType(action, type, "float");
                return (TValue)(object)v;
            }
            if (type == typeof(float)) {
                if (isVector) throw WrongType(action, type, "Vector2");
                return (TValue)(object)f;
            }
            throw WrongType(action, type, isVector ? "Vector2" : "float");
        }

        static InvalidOperationException WrongType(InputAction action, Type asked, string actual)
        {
            return new InvalidOperationException("Cannot read value of type '" + asked.Name + "' from action '"
                + (action != null ? action.name : "") + "', whose value is a " + actual + ".");
        }

        /// <summary>What an action's started, performed and canceled callbacks receive.</summary>
        public struct CallbackContext
        {
            readonly InputAction m_Action;
            readonly InputActionPhase m_Phase;
            readonly bool m_IsVector;
            readonly float m_Float;
            readonly Vector2 m_Vector;

            internal CallbackContext(InputAction action, InputActionPhase phase, bool isVector, float f, Vector2 v)
            {
                m_Action = action;
                m_Phase = phase;
                m_IsVector = isVector;
                m_Float = f;
                m_Vector = v;
            }

            public bool started { get { return m_Phase == InputActionPhase.Started; } }
            public bool performed { get { return m_Phase == InputActionPhase.Performed; } }
            public bool canceled { get { return m_Phase == InputActionPhase.Canceled; } }

            /// <summary>A float (a button's 0 or 1) or a Vector2 (a stick or a composite).</summary>
            public TValue ReadValue<TValue>() where TValue : struct
            {
                if (m_Action == null) return default(TValue);
                return ConvertValue<TValue>(m_Action, m_IsVector, m_Float, m_Vector);
            }

            /// <summary>Whether the value is past the button press point (0.5).</summary>
            public bool ReadValueAsButton()
            {
                if (m_Action == null) return false;
                float magnitude = m_IsVector ? m_Vector.magnitude : Math.Abs(m_Float);
                return magnitude >= ButtonControl.DefaultPressPoint;
            }
        }
    }
}
