// Stand-in for Unity's Input System: InputActionSetupExtensions, the calls that build actions in
// code: map.AddAction(name, type), action.AddBinding(path) and
// action.AddCompositeBinding("2DVector").With("Up", path).With("Down", path)...
namespace UnityEngine.InputSystem
{
    public static class InputActionSetupExtensions
    {
        /// <summary>
        /// An empty name or an enabled map is accepted here, where Unity throws.
        /// </summary>
        public static InputAction AddAction(this InputActionMap map, string name, InputActionType type = InputActionType.Value, string binding = null)
        {
            var action = new InputAction(name, type, binding);
            map.Add(action);
            return action;
        }

        /// <summary>
        /// Unity's AddBinding also takes interactions, processors and groups; this stub only
        /// records the path.
        /// </summary>
        public static BindingSyntax AddBinding(this InputAction action, string path)
        {
            action.AddBindingPath(path);
            return new BindingSyntax(action);
        }

        public static CompositeSyntax AddCompositeBinding(this InputAction action, string composite)
        {
            return new CompositeSyntax(action, action.AddCompositeEntry(composite));
        }

        public struct BindingSyntax
        {
            readonly InputAction m_Action;

            internal BindingSyntax(InputAction action) { m_Action = action; }

            public InputAction action { get { return m_Action; } }
        }

        public struct CompositeSyntax
        {
            readonly InputAction m_Action;
            readonly int m_Entry;

            internal CompositeSyntax(InputAction action, int entry)
            {
                m_Action = action;
                m_Entry = entry;
            }

            public InputAction action { get { return m_Action; } }

            /// <summary>Adds a part ("Up", "Down", "Left", "Right") bound to a button path.</summary>
            public CompositeSyntax With(string name, string binding)
            {
                m_Action.AddCompositePart(m_Entry, name, binding);
                return this;
            }
        }
    }
}
