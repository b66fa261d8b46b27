// Stand-in for Unity's Input System: InputActionMap, a named set of actions that are enabled and
// disabled together.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public sealed class InputActionMap
    {
        readonly List<InputAction> m_Actions = new List<InputAction>();

        public InputActionMap(string name = null)
        {
            this.name = name ?? string.Empty;
        }

        public string name { get; }
        public IReadOnlyList<InputAction> actions { get { return m_Actions; } }

        /// <summary>Whether any action of the map is enabled.</summary>
        public bool enabled
        {
            get
            {
                foreach (var action in m_Actions) {
                    if (action.enabled) return true;
                }
                return false;
            }
        }

        public void Enable()
        {
            foreach (var action in m_Actions) action.Enable();
        }

        public void Disable()
        {
            foreach (var action in m_Actions) action.Disable();
        }

        /// <summary>
        /// Matches only by name, ignoring case; Unity's FindAction also finds an action by its ID.
        /// </summary>
        public InputAction FindAction(string actionName, bool throwIfNotFound = false)
        {
            foreach (var action in m_Actions) {
                if (string.Equals(action.name, actionName, StringComparison.OrdinalIgnoreCase)) return action;
            }
            if (throwIfNotFound) throw new ArgumentException("No action '" + actionName + "' in map '" + name + "'.", nameof(actionName));
            return null;
        }

        internal void Add(InputAction action)
        {
            if (FindAction(action.name) != null) throw new InvalidOperationException("Map '" + name + "' already has an action '" + action.name + "'.");
            action.actionMap = this;
            m_Actions.Add(action);
        }

        public override string ToString() { return name; }
    }
}
