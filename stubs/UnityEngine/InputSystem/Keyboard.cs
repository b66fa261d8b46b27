// Stand-in for Unity's Input System: the keyboard. Keyboard.current is always there; the host
// presses a key with Keyboard.current.enterKey.Press() (or through its binding path,
// InputSystem.FindControl("<Keyboard>/enter")). Key names follow the binding paths: "enter",
// "escape", "upArrow", "leftCtrl", "a", "f1". Only the keys that a binding or a test uses are
// here, and a key that only a binding names has no property.
namespace UnityEngine.InputSystem
{
    public class Keyboard : InputDevice
    {
        static Keyboard s_Current;

        /// <summary>The keyboard; always present.</summary>
        public static Keyboard current
        {
            get { return s_Current ?? (s_Current = new Keyboard()); }
        }

        Keyboard() : base("Keyboard", "Keyboard")
        {
            enterKey = AddControl(new ButtonControl(this, "enter"));
            escapeKey = AddControl(new ButtonControl(this, "escape"));
            AddControl(new ButtonControl(this, "space"));
            tabKey = AddControl(new ButtonControl(this, "tab"));
            backspaceKey = AddControl(new ButtonControl(this, "backspace"));
            leftCtrlKey = AddControl(new ButtonControl(this, "leftCtrl"));
            upArrowKey = AddControl(new ButtonControl(this, "upArrow"));
            downArrowKey = AddControl(new ButtonControl(this, "downArrow"));
            leftArrowKey = AddControl(new ButtonControl(this, "leftArrow"));
            rightArrowKey = AddControl(new ButtonControl(this, "rightArrow"));
            aKey = AddControl(new ButtonControl(this, "a"));
            cKey = AddControl(new ButtonControl(this, "c"));
            dKey = AddControl(new ButtonControl(this, "d"));
            eKey = AddControl(new ButtonControl(this, "e"));
            fKey = AddControl(new ButtonControl(this, "f"));
            AddControl(new ButtonControl(this, "i"));
            AddControl(new ButtonControl(this, "j"));
            AddControl(new ButtonControl(this, "k"));
            AddControl(new ButtonControl(this, "l"));
            qKey = AddControl(new ButtonControl(this, "q"));
            AddControl(new ButtonControl(this, "s"));
            AddControl(new ButtonControl(this, "w"));
            AddControl(new ButtonControl(this, "x"));
            AddControl(new ButtonControl(this, "y"));
            zKey = AddControl(new ButtonControl(this, "z"));
            AddControl(new ButtonControl(this, "f1"));
        }

        public ButtonControl enterKey { get; }
        public ButtonControl escapeKey { get; }
        public ButtonControl tabKey { get; }
        public ButtonControl backspaceKey { get; }
        public ButtonControl leftCtrlKey { get; }
        public ButtonControl upArrowKey { get; }
        public ButtonControl downArrowKey { get; }
        public ButtonControl leftArrowKey { get; }
        public ButtonControl rightArrowKey { get; }
        public ButtonControl aKey { get; }
        public ButtonControl cKey { get; }
        public ButtonControl dKey { get; }
        public ButtonControl eKey { get; }
        public ButtonControl fKey { get; }
        public ButtonControl qKey { get; }
        public ButtonControl zKey { get; }
    }
}
