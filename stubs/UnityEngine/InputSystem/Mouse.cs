// Stand-in for Unity's Input System: the mouse. Mouse.current is always there. The host moves it
// with Mouse.current.position.Set(new Vector2(x, y)) (screen pixels) and clicks with
// Mouse.current.leftButton.Press() / Release(). Control names follow the binding paths: "position",
// "delta", "scroll", "leftButton", "rightButton", "middleButton".
namespace UnityEngine.InputSystem
{
    public class Mouse : InputDevice
    {
        static Mouse s_Current;

        /// <summary>The mouse; always present.</summary>
        public static Mouse current
        {
            get { return s_Current ?? (s_Current = new Mouse()); }
        }

        Mouse() : base("Mouse", "Mouse")
        {
            position = AddControl(new Vector2Control(this, "position"));
            delta = AddControl(new Vector2Control(this, "delta"));
            scroll = AddControl(new Vector2Control(this, "scroll"));
            leftButton = AddControl(new ButtonControl(this, "leftButton"), "press");
            rightButton = AddControl(new ButtonControl(this, "rightButton"));
            middleButton = AddControl(new ButtonControl(this, "middleButton"));
        }

        public Vector2Control position { get; }
        public Vector2Control delta { get; }
        public Vector2Control scroll { get; }
        public ButtonControl leftButton { get; }
        public ButtonControl rightButton { get; }
        public ButtonControl middleButton { get; }
    }
}
