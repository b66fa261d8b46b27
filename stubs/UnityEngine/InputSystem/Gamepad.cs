// Stand-in for Unity's Input System: the gamepad. Gamepad.current is null until the host connects
// the pad with Gamepad.Connect() (an Xbox pad on Windows, layout "XInputControllerWindows";
// InputDevice.SetLayout changes it); Host.Reset disconnects it. The host presses a button with
// Gamepad.current.buttonSouth.Press() and moves a stick with
// Gamepad.current.leftStick.Set(new Vector2(0, 1)). Control names follow the binding paths:
// "buttonSouth" (also "a", "cross"), "buttonEast", "buttonWest", "buttonNorth", "start", "select",
// "leftShoulder", "rightShoulder", "leftTrigger", "rightTrigger", "leftStickPress",
// "rightStickPress", "dpad" (with "dpad/up" ...), "leftStick", "rightStick".
namespace UnityEngine.InputSystem
{
    public class Gamepad : InputDevice
    {
        static Gamepad s_Pad;
        static bool s_Connected;

        /// <summary>The gamepad that the host connected; null while there is none.</summary>
        public static Gamepad current
        {
            get { return s_Connected ? pad : null; }
        }

        /// <summary>Host: connects the pad, which becomes Gamepad.current, and reports Added.</summary>
        public static Gamepad Connect()
        {
            s_Connected = true;
            InputSystem.NotifyDeviceChange(pad, InputDeviceChange.Added);
            return pad;
        }

        internal static void Disconnect() { s_Connected = false; }

        // The one pad, connected or not: "<Gamepad>/..." bindings resolve to it, so actions made
        // before the pad is connected take its input once it is, as Unity's do.
        internal static Gamepad pad
        {
            get { return s_Pad ?? (s_Pad = new Gamepad()); }
        }

        Gamepad() : base("XInputControllerWindows", "XInputControllerWindows")
        {
            buttonSouth = AddControl(new ButtonControl(this, "buttonSouth"), "a", "cross");
            buttonEast = AddControl(new ButtonControl(this, "buttonEast"), "b", "circle");
            buttonWest = AddControl(new ButtonControl(this, "buttonWest"), "x", "square");
            buttonNorth = AddControl(new ButtonControl(this, "buttonNorth"), "y", "triangle");
            startButton = AddControl(new ButtonControl(this, "start"));
            selectButton = AddControl(new ButtonControl(this, "select"));
            leftShoulder = AddControl(new ButtonControl(this, "leftShoulder"));
            rightShoulder = AddControl(new ButtonControl(this, "rightShoulder"));
            leftTrigger = AddControl(new ButtonControl(this, "leftTrigger"));
            rightTrigger = AddControl(new ButtonControl(this, "rightTrigger"));
            leftStickButton = AddControl(new ButtonControl(this, "leftStickPress"));
            rightStickButton = AddControl(new ButtonControl(this, "rightStickPress"));
            dpad = AddControl(new DpadControl(this, "dpad"));
            leftStick = AddControl(new StickControl(this, "leftStick"));
            rightStick = AddControl(new StickControl(this, "rightStick"));
        }

        public ButtonControl buttonSouth { get; }
        public ButtonControl buttonEast { get; }
        public ButtonControl buttonWest { get; }
        public ButtonControl buttonNorth { get; }
        public ButtonControl startButton { get; }
        public ButtonControl selectButton { get; }
        public ButtonControl leftShoulder { get; }
        public ButtonControl rightShoulder { get; }
        public ButtonControl leftTrigger { get; }
        public ButtonControl rightTrigger { get; }
        public ButtonControl leftStickButton { get; }
        public ButtonControl rightStickButton { get; }
        public DpadControl dpad { get; }
        public StickControl leftStick { get; }
        public StickControl rightStick { get; }
    }
}
