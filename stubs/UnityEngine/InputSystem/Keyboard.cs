// Stand-in for Unity's Input System: the keyboard. Keyboard.current is always there; the host
// presses a key with Keyboard.current.enterKey.Press() (or through its binding path,
// InputSystem.FindControl("<Keyboard>/enter")). Key names follow the binding paths: "enter",
// "escape", "space", "upArrow", "leftCtrl", "a".."z", "0".."9", "f1".."f12".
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
            numpadEnterKey = AddControl(new ButtonControl(this, "numpadEnter"));
            escapeKey = AddControl(new ButtonControl(this, "escape"));
            spaceKey = AddControl(new ButtonControl(this, "space"));
            tabKey = AddControl(new ButtonControl(this, "tab"));
            backspaceKey = AddControl(new ButtonControl(this, "backspace"));
            deleteKey = AddControl(new ButtonControl(this, "delete"));
            leftShiftKey = AddControl(new ButtonControl(this, "leftShift"));
            rightShiftKey = AddControl(new ButtonControl(this, "rightShift"));
            leftCtrlKey = AddControl(new ButtonControl(this, "leftCtrl"));
            rightCtrlKey = AddControl(new ButtonControl(this, "rightCtrl"));
            leftAltKey = AddControl(new ButtonControl(this, "leftAlt"));
            rightAltKey = AddControl(new ButtonControl(this, "rightAlt"));
            upArrowKey = AddControl(new ButtonControl(this, "upArrow"));
            downArrowKey = AddControl(new ButtonControl(this, "downArrow"));
            leftArrowKey = AddControl(new ButtonControl(this, "leftArrow"));
            rightArrowKey = AddControl(new ButtonControl(this, "rightArrow"));
            homeKey = AddControl(new ButtonControl(this, "home"));
            endKey = AddControl(new ButtonControl(this, "end"));
            pageUpKey = AddControl(new ButtonControl(this, "pageUp"));
            pageDownKey = AddControl(new ButtonControl(this, "pageDown"));
            backquoteKey = AddControl(new ButtonControl(this, "backquote"));
            minusKey = AddControl(new ButtonControl(this, "minus"));
            equalsKey = AddControl(new ButtonControl(this, "equals"));
            aKey = AddControl(new ButtonControl(this, "a"));
            bKey = AddControl(new ButtonControl(this, "b"));
            cKey = AddControl(new ButtonControl(this, "c"));
            dKey = AddControl(new ButtonControl(this, "d"));
            eKey = AddControl(new ButtonControl(this, "e"));
            fKey = AddControl(new ButtonControl(this, "f"));
            gKey = AddControl(new ButtonControl(this, "g"));
            hKey = AddControl(new ButtonControl(this, "h"));
            iKey = AddControl(new ButtonControl(this, "i"));
            jKey = AddControl(new ButtonControl(this, "j"));
            kKey = AddControl(new ButtonControl(this, "k"));
            lKey = AddControl(new ButtonControl(this, "l"));
            mKey = AddControl(new ButtonControl(this, "m"));
            nKey = AddControl(new ButtonControl(this, "n"));
            oKey = AddControl(new ButtonControl(this, "o"));
            pKey = AddControl(new ButtonControl(this, "p"));
            qKey = AddControl(new ButtonControl(this, "q"));
            rKey = AddControl(new ButtonControl(this, "r"));
            sKey = AddControl(new ButtonControl(this, "s"));
            tKey = AddControl(new ButtonControl(this, "t"));
            uKey = AddControl(new ButtonControl(this, "u"));
            vKey = AddControl(new ButtonControl(this, "v"));
            wKey = AddControl(new ButtonControl(this, "w"));
            xKey = AddControl(new ButtonControl(this, "x"));
            yKey = AddControl(new ButtonControl(this, "y"));
            zKey = AddControl(new ButtonControl(this, "z"));
            digit0Key = AddControl(new ButtonControl(this, "0"));
            digit1Key = AddControl(new ButtonControl(this, "1"));
            digit2Key = AddControl(new ButtonControl(this, "2"));
            digit3Key = AddControl(new ButtonControl(this, "3"));
            digit4Key = AddControl(new ButtonControl(this, "4"));
            digit5Key = AddControl(new ButtonControl(this, "5"));
            digit6Key = AddControl(new ButtonControl(this, "6"));
            digit7Key = AddControl(new ButtonControl(this, "7"));
            digit8Key = AddControl(new ButtonControl(this, "8"));
            digit9Key = AddControl(new ButtonControl(this, "9"));
            f1Key = AddControl(new ButtonControl(this, "f1"));
            f2Key = AddControl(new ButtonControl(this, "f2"));
            f3Key = AddControl(new ButtonControl(this, "f3"));
            f4Key = AddControl(new ButtonControl(this, "f4"));
            f5Key = AddControl(new ButtonControl(this, "f5"));
            f6Key = AddControl(new ButtonControl(this, "f6"));
            f7Key = AddControl(new ButtonControl(this, "f7"));
            f8Key = AddControl(new ButtonControl(this, "f8"));
            f9Key = AddControl(new ButtonControl(this, "f9"));
            f10Key = AddControl(new ButtonControl(this, "f10"));
            f11Key = AddControl(new ButtonControl(this, "f11"));
            f12Key = AddControl(new ButtonControl(this, "f12"));
        }

        public ButtonControl enterKey { get; }
        public ButtonControl numpadEnterKey { get; }
        public ButtonControl escapeKey { get; }
        public ButtonControl spaceKey { get; }
        public ButtonControl tabKey { get; }
        public ButtonControl backspaceKey { get; }
        public ButtonControl deleteKey { get; }
        public ButtonControl leftShiftKey { get; }
        public ButtonControl rightShiftKey { get; }
        public ButtonControl leftCtrlKey { get; }
        public ButtonControl rightCtrlKey { get; }
        public ButtonControl leftAltKey { get; }
        public ButtonControl rightAltKey { get; }
        public ButtonControl upArrowKey { get; }
        public ButtonControl downArrowKey { get; }
        public ButtonControl leftArrowKey { get; }
        public ButtonControl rightArrowKey { get; }
        public ButtonControl homeKey { get; }
        public ButtonControl endKey { get; }
        public ButtonControl pageUpKey { get; }
        public ButtonControl pageDownKey { get; }
        public ButtonControl backquoteKey { get; }
        public ButtonControl minusKey { get; }
        public ButtonControl equalsKey { get; }
        public ButtonControl aKey { get; }
        public ButtonControl bKey { get; }
        public ButtonControl cKey { get; }
        public ButtonControl dKey { get; }
        public ButtonControl eKey { get; }
        public ButtonControl fKey { get; }
        public ButtonControl gKey { get; }
        public ButtonControl hKey { get; }
        public ButtonControl iKey { get; }
        public ButtonControl jKey { get; }
        public ButtonControl kKey { get; }
        public ButtonControl lKey { get; }
        public ButtonControl mKey { get; }
        public ButtonControl nKey { get; }
        public ButtonControl oKey { get; }
        public ButtonControl pKey { get; }
        public ButtonControl qKey { get; }
        public ButtonControl rKey { get; }
        public ButtonControl sKey { get; }
        public ButtonControl tKey { get; }
        public ButtonControl uKey { get; }
        public ButtonControl vKey { get; }
        public ButtonControl wKey { get; }
        public ButtonControl xKey { get; }
        public ButtonControl yKey { get; }
        public ButtonControl zKey { get; }
        public ButtonControl digit0Key { get; }
        public ButtonControl digit1Key { get; }
        public ButtonControl digit2Key { get; }
        public ButtonControl digit3Key { get; }
        public ButtonControl digit4Key { get; }
        public ButtonControl digit5Key { get; }
        public ButtonControl digit6Key { get; }
        public ButtonControl digit7Key { get; }
        public ButtonControl digit8Key { get; }
        public ButtonControl digit9Key { get; }
        public ButtonControl f1Key { get; }
        public ButtonControl f2Key { get; }
        public ButtonControl f3Key { get; }
        public ButtonControl f4Key { get; }
        public ButtonControl f5Key { get; }
        public ButtonControl f6Key { get; }
        public ButtonControl f7Key { get; }
        public ButtonControl f8Key { get; }
        public ButtonControl f9Key { get; }
        public ButtonControl f10Key { get; }
        public ButtonControl f11Key { get; }
        public ButtonControl f12Key { get; }
    }
}
