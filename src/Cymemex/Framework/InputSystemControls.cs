// The project's input actions (InputSystemControls.inputactions) as the class that Unity generates
// from them: one struct per action map with its actions, Enable, Disable, enabled and SetCallbacks,
// and one I...Actions interface per map. The maps and their bindings are written out below.
using UnityEngine.InputSystem;

namespace Cymemex.Framework
{
    /// <summary>
    /// Each instance builds its own twelve InputActionMap objects in its constructor and keeps them
    /// and their actions in private readonly fields, so two instances never share actions or
    /// callbacks. No map is enabled when the instance is built. Input reaches nothing until a
    /// caller wraps the instance in a map struct, calls Enable, and hooks handlers through
    /// SetCallbacks or the action events. Several maps can be enabled at once. Because many
    /// bindings repeat across maps, one key press then fires an action in each enabled map that
    /// binds that key.
    /// </summary>
    public class InputSystemControls
    {
        /// <summary>
        /// Builds every map in a fixed order: each action is created with AddAction, then its
        /// bindings are added. Every readonly action field is assigned only here. The action type
        /// decides how phases fire: Button reports presses, Value tracks a Vector2 from the most
        /// actuated control, and PassThrough reports raw changes. New maps start disabled, so the
        /// bindings added here take effect only after Enable.
        /// </summary>
        public InputSystemControls()
        {
            // Scene
            m_Scene = new InputActionMap("Scene");
            // Button action that either enter or the south face button triggers. Pressing gives
            // started and performed, and releasing gives canceled. Both bindings feed the one
            // action, so a handler tells them apart only through context.control.
            m_Scene_Submit = m_Scene.AddAction("Submit", InputActionType.Button);
            m_Scene_Submit.AddBinding("<Keyboard>/enter");
            m_Scene_Submit.AddBinding("<Gamepad>/buttonSouth");
            m_Scene_Cancel = m_Scene.AddAction("Cancel", InputActionType.Button);
            m_Scene_Cancel.AddBinding("<Keyboard>/escape");
            m_Scene_Cancel.AddBinding("<Gamepad>/buttonEast");
            // Value action reading a Vector2. As a Value action it checks initial state on enable,
            // so a direction already held when the map is enabled is reported at once. When
            // several bound controls move, it follows the one with the largest actuation.
            m_Scene_Select = m_Scene.AddAction("Select", InputActionType.Value);
            // The 2DVector composite turns four keys into one Vector2, normalized by default. Up
            // alone gives (0, 1), up with right gives about (0.707, 0.707), and up with down
            // cancel to 0 on the y axis.
            m_Scene_Select.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/upArrow")
                .With("Down", "<Keyboard>/downArrow")
                .With("Left", "<Keyboard>/leftArrow")
                .With("Right", "<Keyboard>/rightArrow");
            // A second composite on W/A/S/D feeds the same action. Values from the two composites
            // are not added: holding the up arrow and s together is resolved by the Value action's
            // choice of control.
            m_Scene_Select.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
            // The stick gives analog values and the dpad is itself a Vector2 control, so both bind
            // directly without a composite.
            m_Scene_Select.AddBinding("<Gamepad>/leftStick");
            m_Scene_Select.AddBinding("<Gamepad>/dpad");

            // Standard
            m_Standard = new InputActionMap("Standard");
            // Standard repeats Submit and Cancel with the same keys as Scene. If both maps are
            // enabled, one press of enter performs both actions.
            m_Standard_Submit = m_Standard.AddAction("Submit", InputActionType.Button);
            m_Standard_Submit.AddBinding("<Keyboard>/enter");
            m_Standard_Submit.AddBinding("<Gamepad>/buttonSouth");
            m_Standard_Cancel = m_Standard.AddAction("Cancel", InputActionType.Button);
            m_Standard_Cancel.AddBinding("<Keyboard>/escape");
            m_Standard_Cancel.AddBinding("<Gamepad>/buttonEast");
            // Standard's Select is a Button on F1 or the gamepad select button, unlike the Vector2
            // Select of Scene, SaveSlot, OutGame, Inventory and Dialog. Its callback carries a
            // float press value, not a Vector2.
            m_Standard_Select = m_Standard.AddAction("Select", InputActionType.Button);
            m_Standard_Select.AddBinding("<Keyboard>/f1");
            m_Standard_Select.AddBinding("<Gamepad>/select");
            // Tab and the gamepad start button also drive OpenMenu in Player and Cursor. Enabling
            // Standard alongside either of those maps fires both actions.
            m_Standard_Start = m_Standard.AddAction("Start", InputActionType.Button);
            m_Standard_Start.AddBinding("<Keyboard>/tab");
            m_Standard_Start.AddBinding("<Gamepad>/start");
            // Leftstick takes keyboard input only from W/A/S/D, with no arrow-key composite.
            // RightStick below takes I/J/K/L. Each also binds its own gamepad stick.
            m_Standard_Leftstick = m_Standard.AddAction("Leftstick", InputActionType.Value);
            m_Standard_Leftstick.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
            m_Standard_Leftstick.AddBinding("<Gamepad>/leftStick");
            m_Standard_RightStick = m_Standard.AddAction("RightStick", InputActionType.Value);
            m_Standard_RightStick.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/i")
                .With("Down", "<Keyboard>/k")
                .With("Left", "<Keyboard>/j")
                .With("Right", "<Keyboard>/l");
            m_Standard_RightStick.AddBinding("<Gamepad>/rightStick");
            m_Standard_LShoulder = m_Standard.AddAction("LShoulder", InputActionType.Button);
            m_Standard_LShoulder.AddBinding("<Keyboard>/q");
            m_Standard_LShoulder.AddBinding("<Gamepad>/leftShoulder");
            m_Standard_RShoulder = m_Standard.AddAction("RShoulder", InputActionType.Button);
            m_Standard_RShoulder.AddBinding("<Keyboard>/e");
            m_Standard_RShoulder.AddBinding("<Gamepad>/rightShoulder");
            // The analog triggers are bound as Buttons, so each action fires once the trigger
            // passes the press point instead of reporting its depth. The keyboard keys are z and
            // c, and c also drives ChangeCharaNext in Player.
            m_Standard_LTrigger = m_Standard.AddAction("LTrigger", InputActionType.Button);
            m_Standard_LTrigger.AddBinding("<Keyboard>/z");
            m_Standard_LTrigger.AddBinding("<Gamepad>/leftTrigger");
            m_Standard_RTrigger = m_Standard.AddAction("RTrigger", InputActionType.Button);
            m_Standard_RTrigger.AddBinding("<Keyboard>/c");
            m_Standard_RTrigger.AddBinding("<Gamepad>/rightTrigger");
            // X and Y use the west and north face buttons, with the x and y keys on the keyboard.
            // The north face button is shared with Player's SwitchLight and ADV's Auto.
            m_Standard_XButton = m_Standard.AddAction("XButton", InputActionType.Button);
            m_Standard_XButton.AddBinding("<Keyboard>/x");
            m_Standard_XButton.AddBinding("<Gamepad>/buttonWest");
            m_Standard_YButton = m_Standard.AddAction("YButton", InputActionType.Button);
            m_Standard_YButton.AddBinding("<Keyboard>/y");
            m_Standard_YButton.AddBinding("<Gamepad>/buttonNorth");

            // Safe
            m_Safe = new InputActionMap("Safe");
            // Safe's Leftstick carries the same four-way set as Scene's Select under a different
            // name: both key composites, the stick and the dpad. Its values reach OnLeftstick.
            m_Safe_Leftstick = m_Safe.AddAction("Leftstick", InputActionType.Value);
            m_Safe_Leftstick.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/upArrow")
                .With("Down", "<Keyboard>/downArrow")
                .With("Left", "<Keyboard>/leftArrow")
                .With("Right", "<Keyboard>/rightArrow");
            m_Safe_Leftstick.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
            m_Safe_Leftstick.AddBinding("<Gamepad>/leftStick");
            m_Safe_Leftstick.AddBinding("<Gamepad>/dpad");
            // Actions are added with RShoulder before LShoulder. This sets their order in the
            // map's action list and changes no binding.
            m_Safe_RShoulder = m_Safe.AddAction("RShoulder", InputActionType.Button);
            m_Safe_RShoulder.AddBinding("<Keyboard>/e");
            m_Safe_RShoulder.AddBinding("<Gamepad>/rightShoulder");
            m_Safe_LShoulder = m_Safe.AddAction("LShoulder", InputActionType.Button);
            m_Safe_LShoulder.AddBinding("<Keyboard>/q");
            m_Safe_LShoulder.AddBinding("<Gamepad>/leftShoulder");
            // Safe has Cancel but no Submit, so enter reaches nothing while Safe is the only
            // enabled map.
            m_Safe_Cancel = m_Safe.AddAction("Cancel", InputActionType.Button);
            m_Safe_Cancel.AddBinding("<Keyboard>/escape");
            m_Safe_Cancel.AddBinding("<Gamepad>/buttonEast");

            // SaveSlot
            m_SaveSlot = new InputActionMap("SaveSlot");
            // SaveSlot is bound exactly like Scene yet owns separate actions. Each map's callbacks
            // fire on their own, and disabling one map leaves the other live.
            m_SaveSlot_Submit = m_SaveSlot.AddAction("Submit", InputActionType.Button);
            m_SaveSlot_Submit.AddBinding("<Keyboard>/enter");
            m_SaveSlot_Submit.AddBinding("<Gamepad>/buttonSouth");
            m_SaveSlot_Cancel = m_SaveSlot.AddAction("Cancel", InputActionType.Button);
            m_SaveSlot_Cancel.AddBinding("<Keyboard>/escape");
            m_SaveSlot_Cancel.AddBinding("<Gamepad>/buttonEast");
            m_SaveSlot_Select = m_SaveSlot.AddAction("Select", InputActionType.Value);
            m_SaveSlot_Select.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/upArrow")
                .With("Down", "<Keyboard>/downArrow")
                .With("Left", "<Keyboard>/leftArrow")
                .With("Right", "<Keyboard>/rightArrow");
            m_SaveSlot_Select.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
            m_SaveSlot_Select.AddBinding("<Gamepad>/leftStick");
            m_SaveSlot_Select.AddBinding("<Gamepad>/dpad");

            // OutGame
            m_OutGame = new InputActionMap("OutGame");
            // OutGame repeats the Scene bindings for Submit, Cancel and Select, then adds
            // LeftTrigger.
            m_OutGame_Submit = m_OutGame.AddAction("Submit", InputActionType.Button);
            m_OutGame_Submit.AddBinding("<Keyboard>/enter");
            m_OutGame_Submit.AddBinding("<Gamepad>/buttonSouth");
            m_OutGame_Cancel = m_OutGame.AddAction("Cancel", InputActionType.Button);
            m_OutGame_Cancel.AddBinding("<Keyboard>/escape");
            m_OutGame_Cancel.AddBinding("<Gamepad>/buttonEast");
            m_OutGame_Select = m_OutGame.AddAction("Select", InputActionType.Value);
            m_OutGame_Select.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/upArrow")
                .With("Down", "<Keyboard>/downArrow")
                .With("Left", "<Keyboard>/leftArrow")
                .With("Right", "<Keyboard>/rightArrow");
            m_OutGame_Select.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
            m_OutGame_Select.AddBinding("<Gamepad>/leftStick");
            m_OutGame_Select.AddBinding("<Gamepad>/dpad");
            // LeftTrigger shares z and the left trigger with Standard's LTrigger. As a Button it
            // fires once the trigger passes the press point.
            m_OutGame_LeftTrigger = m_OutGame.AddAction("LeftTrigger", InputActionType.Button);
            m_OutGame_LeftTrigger.AddBinding("<Keyboard>/z");
            m_OutGame_LeftTrigger.AddBinding("<Gamepad>/leftTrigger");

            // Player
            m_Player = new InputActionMap("Player");
            // On the keyboard, Player's Move has only the arrow-key composite, while W/A/S/D are
            // bound to HandyLight's Move. With both maps enabled, arrows, left stick and dpad
            // drive this action, and W/A/S/D and the right stick drive HandyLight's.
            m_Player_Move = m_Player.AddAction("Move", InputActionType.Value);
            m_Player_Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/upArrow")
                .With("Down", "<Keyboard>/downArrow")
                .With("Left", "<Keyboard>/leftArrow")
                .With("Right", "<Keyboard>/rightArrow");
            m_Player_Move.AddBinding("<Gamepad>/leftStick");
            m_Player_Move.AddBinding("<Gamepad>/dpad");
            // Interract and Cursor's Activate are the only actions bound to space; both also take
            // enter and the south face button.
            m_Player_Interract = m_Player.AddAction("Interract", InputActionType.Button);
            m_Player_Interract.AddBinding("<Keyboard>/enter");
            m_Player_Interract.AddBinding("<Keyboard>/space");
            m_Player_Interract.AddBinding("<Gamepad>/buttonSouth");
            m_Player_Cancel = m_Player.AddAction("Cancel", InputActionType.Button);
            m_Player_Cancel.AddBinding("<Keyboard>/escape");
            m_Player_Cancel.AddBinding("<Gamepad>/buttonEast");
            // ChangeCharaNext is PassThrough, so it waits for no press threshold. Each change of
            // the trigger's analog value, or of the c key, reaches the handler as its own
            // performed call. A handler that counts presses must check the value itself.
            m_Player_ChangeCharaNext = m_Player.AddAction("ChangeCharaNext", InputActionType.PassThrough);
            m_Player_ChangeCharaNext.AddBinding("<Keyboard>/c");
            m_Player_ChangeCharaNext.AddBinding("<Gamepad>/rightTrigger");
            // SwitchLight uses f and the north face button, the same pad button as Standard's
            // YButton and ADV's Auto.
            m_Player_SwitchLight = m_Player.AddAction("SwitchLight", InputActionType.Button);
            m_Player_SwitchLight.AddBinding("<Keyboard>/f");
            m_Player_SwitchLight.AddBinding("<Gamepad>/buttonNorth");
            m_Player_OpenMenu = m_Player.AddAction("OpenMenu", InputActionType.Button);
            m_Player_OpenMenu.AddBinding("<Keyboard>/tab");
            m_Player_OpenMenu.AddBinding("<Gamepad>/start");
            // ReturnToTitle is on backspace and the gamepad select button. The select button is
            // also Standard's Select.
            m_Player_ReturnToTitle = m_Player.AddAction("ReturnToTitle", InputActionType.Button);
            m_Player_ReturnToTitle.AddBinding("<Keyboard>/backspace");
            m_Player_ReturnToTitle.AddBinding("<Gamepad>/select");

            // Inventory
            m_Inventory = new InputActionMap("Inventory");
            // Inventory copies the Scene set exactly: Submit, Cancel and a Vector2 Select from
            // arrows, W/A/S/D, stick and dpad.
            m_Inventory_Submit = m_Inventory.AddAction("Submit", InputActionType.Button);
            m_Inventory_Submit.AddBinding("<Keyboard>/enter");
            m_Inventory_Submit.AddBinding("<Gamepad>/buttonSouth");
            m_Inventory_Cancel = m_Inventory.AddAction("Cancel", InputActionType.Button);
            m_Inventory_Cancel.AddBinding("<Keyboard>/escape");
            m_Inventory_Cancel.AddBinding("<Gamepad>/buttonEast");
            m_Inventory_Select = m_Inventory.AddAction("Select", InputActionType.Value);
            m_Inventory_Select.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/upArrow")
                .With("Down", "<Keyboard>/downArrow")
                .With("Left", "<Keyboard>/leftArrow")
                .With("Right", "<Keyboard>/rightArrow");
            m_Inventory_Select.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
            m_Inventory_Select.AddBinding("<Gamepad>/leftStick");
            m_Inventory_Select.AddBinding("<Gamepad>/dpad");

            // HandyLight
            m_HandyLight = new InputActionMap("HandyLight");
            // HandyLight's only action is a Vector2 Move from W/A/S/D or the right stick.
            // Standard's RightStick reads the same right stick.
            m_HandyLight_Move = m_HandyLight.AddAction("Move", InputActionType.Value);
            m_HandyLight_Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
            m_HandyLight_Move.AddBinding("<Gamepad>/rightStick");

            // GameOver
            m_GameOver = new InputActionMap("GameOver");
            // GameOver has a single Submit action and no Cancel, so escape and the east button do
            // nothing while it is the only enabled map.
            m_GameOver_Submit = m_GameOver.AddAction("Submit", InputActionType.Button);
            m_GameOver_Submit.AddBinding("<Keyboard>/enter");
            m_GameOver_Submit.AddBinding("<Gamepad>/buttonSouth");

            // Dialog
            m_Dialog = new InputActionMap("Dialog");
            // Dialog mirrors Scene and Inventory, with its own Submit, Cancel and Select actions.
            m_Dialog_Submit = m_Dialog.AddAction("Submit", InputActionType.Button);
            m_Dialog_Submit.AddBinding("<Keyboard>/enter");
            m_Dialog_Submit.AddBinding("<Gamepad>/buttonSouth");
            m_Dialog_Cancel = m_Dialog.AddAction("Cancel", InputActionType.Button);
            m_Dialog_Cancel.AddBinding("<Keyboard>/escape");
            m_Dialog_Cancel.AddBinding("<Gamepad>/buttonEast");
            m_Dialog_Select = m_Dialog.AddAction("Select", InputActionType.Value);
            m_Dialog_Select.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/upArrow")
                .With("Down", "<Keyboard>/downArrow")
                .With("Left", "<Keyboard>/leftArrow")
                .With("Right", "<Keyboard>/rightArrow");
            m_Dialog_Select.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
            m_Dialog_Select.AddBinding("<Gamepad>/leftStick");
            m_Dialog_Select.AddBinding("<Gamepad>/dpad");

            // Cursor
            m_Cursor = new InputActionMap("Cursor");
            // Cursor's Move is the usual four-way Vector2 set and gives a direction. MouseMove
            // below gives an absolute position instead.
            m_Cursor_Move = m_Cursor.AddAction("Move", InputActionType.Value);
            m_Cursor_Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/upArrow")
                .With("Down", "<Keyboard>/downArrow")
                .With("Left", "<Keyboard>/leftArrow")
                .With("Right", "<Keyboard>/rightArrow");
            m_Cursor_Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
            m_Cursor_Move.AddBinding("<Gamepad>/leftStick");
            m_Cursor_Move.AddBinding("<Gamepad>/dpad");
            // MouseMove passes the mouse position through as a Vector2 in screen pixels, reporting
            // each change as it comes. A handler gets a point, not a delta: for example (640, 360)
            // at the centre of a 1280 by 720 window.
            m_Cursor_MouseMove = m_Cursor.AddAction("MouseMove", InputActionType.PassThrough);
            m_Cursor_MouseMove.AddBinding("<Mouse>/position");
            // Activate adds the left mouse button to enter, space and the south button, so a click
            // and a key press reach the same OnActivate handler.
            m_Cursor_Activate = m_Cursor.AddAction("Activate", InputActionType.Button);
            m_Cursor_Activate.AddBinding("<Keyboard>/enter");
            m_Cursor_Activate.AddBinding("<Keyboard>/space");
            m_Cursor_Activate.AddBinding("<Gamepad>/buttonSouth");
            m_Cursor_Activate.AddBinding("<Mouse>/leftButton");
            // Cancel adds the right mouse button to escape and the east button.
            m_Cursor_Cancel = m_Cursor.AddAction("Cancel", InputActionType.Button);
            m_Cursor_Cancel.AddBinding("<Keyboard>/escape");
            m_Cursor_Cancel.AddBinding("<Gamepad>/buttonEast");
            m_Cursor_Cancel.AddBinding("<Mouse>/rightButton");
            // OpenMenu, LShoulder and RShoulder reuse keys from Player and Standard: tab or start,
            // q or left shoulder, e or right shoulder.
            m_Cursor_OpenMenu = m_Cursor.AddAction("OpenMenu", InputActionType.Button);
            m_Cursor_OpenMenu.AddBinding("<Keyboard>/tab");
            m_Cursor_OpenMenu.AddBinding("<Gamepad>/start");
            m_Cursor_LShoulder = m_Cursor.AddAction("LShoulder", InputActionType.Button);
            m_Cursor_LShoulder.AddBinding("<Keyboard>/q");
            m_Cursor_LShoulder.AddBinding("<Gamepad>/leftShoulder");
            m_Cursor_RShoulder = m_Cursor.AddAction("RShoulder", InputActionType.Button);
            m_Cursor_RShoulder.AddBinding("<Keyboard>/e");
            m_Cursor_RShoulder.AddBinding("<Gamepad>/rightShoulder");

            // ADV
            m_ADV = new InputActionMap("ADV");
            m_ADV_Submit = m_ADV.AddAction("Submit", InputActionType.Button);
            m_ADV_Submit.AddBinding("<Keyboard>/enter");
            m_ADV_Submit.AddBinding("<Gamepad>/buttonSouth");
            // Skip is bound only to the left control key, not the right one, and to the west face
            // button.
            m_ADV_Skip = m_ADV.AddAction("Skip", InputActionType.Button);
            m_ADV_Skip.AddBinding("<Keyboard>/leftCtrl");
            m_ADV_Skip.AddBinding("<Gamepad>/buttonWest");
            // The a key is also the Left part of every W/A/S/D composite, which every map except
            // Player, GameOver and ADV has. With any of those maps enabled beside ADV, pressing a
            // fires Auto and also moves that map's vector left.
            m_ADV_Auto = m_ADV.AddAction("Auto", InputActionType.Button);
            m_ADV_Auto.AddBinding("<Keyboard>/a");
            m_ADV_Auto.AddBinding("<Gamepad>/buttonNorth");
        }

        // Scene
        private readonly InputActionMap m_Scene;
        /// <summary>
        /// Holds the handler object last passed to SetCallbacks; it is null before the first call
        /// and after SetCallbacks(null). SetCallbacks is its only writer and reads it to detach the
        /// previous handlers. Changing it any other way would leave old subscriptions attached with
        /// no record of them.
        /// </summary>
        private ISceneActions m_SceneActionsCallbackInterface;
        /// <summary>
        /// Readonly action fields are set once in the constructor. Outside the class they are
        /// reached only through SceneActions' properties.
        /// </summary>
        private readonly InputAction m_Scene_Submit;
        private readonly InputAction m_Scene_Cancel;
        private readonly InputAction m_Scene_Select;
        /// <summary>
        /// Holds nothing but a reference to the owning instance. Copies of the struct are
        /// interchangeable and all read and write the same maps and callback field. A default
        /// SceneActions has a null wrapper, so every member then throws NullReferenceException;
        /// build it with new SceneActions(controls).
        /// </summary>
        public struct SceneActions
        {
            private InputSystemControls m_Wrapper;
            public SceneActions(InputSystemControls wrapper) { m_Wrapper = wrapper; }
            public InputAction @Submit => m_Wrapper.m_Scene_Submit;
            public InputAction @Cancel => m_Wrapper.m_Scene_Cancel;
            public InputAction @Select => m_Wrapper.m_Scene_Select;
            /// <summary>
            /// Enabling the map enables all its actions together. Disable turns them all off, and
            /// an action caught mid-press is canceled, so its handler receives a canceled call at
            /// that moment.
            /// </summary>
            public void Enable() { m_Wrapper.m_Scene.Enable(); }
            public void Disable() { m_Wrapper.m_Scene.Disable(); }
            /// <summary>
            /// Reads the map's own state: true after Enable and false after Disable, whichever
            /// struct copy made the call.
            /// </summary>
            public bool enabled => m_Wrapper.m_Scene.enabled;
            /// <summary>
            /// Swaps the single registered handler object for this map. First the old object's
            /// methods are removed from every phase event, then the new object's are added. Passing
            /// the same object again removes and re-adds it, so handlers never pile up. Passing
            /// null only detaches. Handlers added directly to the action events are left alone.
            /// </summary>
            public void SetCallbacks(ISceneActions instance)
            {
                // Skipped on the first call, when no handler is recorded yet; reading methods off
                // a null interface would throw.
                if (m_Wrapper.m_SceneActionsCallbackInterface != null)
                {
                    // The method group makes a new delegate here, but delegates compare equal by
                    // target and method, so this removes the one added earlier. Removing a
                    // delegate that was never added does nothing.
                    @Submit.started -= m_Wrapper.m_SceneActionsCallbackInterface.OnSubmit;
                    @Submit.performed -= m_Wrapper.m_SceneActionsCallbackInterface.OnSubmit;
                    @Submit.canceled -= m_Wrapper.m_SceneActionsCallbackInterface.OnSubmit;
                    @Cancel.started -= m_Wrapper.m_SceneActionsCallbackInterface.OnCancel;
                    @Cancel.performed -= m_Wrapper.m_SceneActionsCallbackInterface.OnCancel;
                    @Cancel.canceled -= m_Wrapper.m_SceneActionsCallbackInterface.OnCancel;
                    @Select.started -= m_Wrapper.m_SceneActionsCallbackInterface.OnSelect;
                    @Select.performed -= m_Wrapper.m_SceneActionsCallbackInterface.OnSelect;
                    @Select.canceled -= m_Wrapper.m_SceneActionsCallbackInterface.OnSelect;
                }
                // The record is overwritten only after the old handlers are removed. Reversing the
                // two steps would lose the reference needed to unsubscribe them.
                m_Wrapper.m_SceneActionsCallbackInterface = instance;
                if (instance != null)
                {
                    // Each handler is hooked to started, performed and canceled, so one key press
                    // calls it more than once. Pressing enter gives started then performed, and
                    // releasing gives canceled. A handler that should act once per press must
                    // check context.performed or context.phase.
                    @Submit.started += instance.OnSubmit;
                    @Submit.performed += instance.OnSubmit;
                    @Submit.canceled += instance.OnSubmit;
                    @Cancel.started += instance.OnCancel;
                    @Cancel.performed += instance.OnCancel;
                    @Cancel.canceled += instance.OnCancel;
                    @Select.started += instance.OnSelect;
                    @Select.performed += instance.OnSelect;
                    @Select.canceled += instance.OnSelect;
                }
            }
        }

        // Standard
        private readonly InputActionMap m_Standard;
        /// <summary>
        /// Same role as the Scene record: the IStandardActions object whose twelve handler methods
        /// are hooked now, or null.
        /// </summary>
        private IStandardActions m_StandardActionsCallbackInterface;
        private readonly InputAction m_Standard_Submit;
        private readonly InputAction m_Standard_Cancel;
        private readonly InputAction m_Standard_Select;
        private readonly InputAction m_Standard_Start;
        private readonly InputAction m_Standard_Leftstick;
        private readonly InputAction m_Standard_RightStick;
        private readonly InputAction m_Standard_LShoulder;
        private readonly InputAction m_Standard_RShoulder;
        private readonly InputAction m_Standard_LTrigger;
        private readonly InputAction m_Standard_RTrigger;
        private readonly InputAction m_Standard_XButton;
        private readonly InputAction m_Standard_YButton;
        /// <summary>
        /// Exposes Standard's twelve actions through the wrapper. Enable and Disable act on the
        /// whole map at once, never on single actions.
        /// </summary>
        public struct StandardActions
        {
            private InputSystemControls m_Wrapper;
            public StandardActions(InputSystemControls wrapper) { m_Wrapper = wrapper; }
            public InputAction @Submit => m_Wrapper.m_Standard_Submit;
            public InputAction @Cancel => m_Wrapper.m_Standard_Cancel;
            public InputAction @Select => m_Wrapper.m_Standard_Select;
            public InputAction @Start => m_Wrapper.m_Standard_Start;
            public InputAction @Leftstick => m_Wrapper.m_Standard_Leftstick;
            public InputAction @RightStick => m_Wrapper.m_Standard_RightStick;
            public InputAction @LShoulder => m_Wrapper.m_Standard_LShoulder;
            public InputAction @RShoulder => m_Wrapper.m_Standard_RShoulder;
            public InputAction @LTrigger => m_Wrapper.m_Standard_LTrigger;
            public InputAction @RTrigger => m_Wrapper.m_Standard_RTrigger;
            public InputAction @XButton => m_Wrapper.m_Standard_XButton;
            public InputAction @YButton => m_Wrapper.m_Standard_YButton;
            public void Enable() { m_Wrapper.m_Standard.Enable(); }
            public void Disable() { m_Wrapper.m_Standard.Disable(); }
            public bool enabled => m_Wrapper.m_Standard.enabled;
            /// <summary>
            /// Makes 36 subscriptions: twelve actions times three phases. The removal and addition
            /// blocks must list the same actions and phases. An action in one block but not the
            /// other leaves a stale handler attached, or no handler at all.
            /// </summary>
            public void SetCallbacks(IStandardActions instance)
            {
                if (m_Wrapper.m_StandardActionsCallbackInterface != null)
                {
                    @Submit.started -= m_Wrapper.m_StandardActionsCallbackInterface.OnSubmit;
                    @Submit.performed -= m_Wrapper.m_StandardActionsCallbackInterface.OnSubmit;
                    @Submit.canceled -= m_Wrapper.m_StandardActionsCallbackInterface.OnSubmit;
                    @Cancel.started -= m_Wrapper.m_StandardActionsCallbackInterface.OnCancel;
                    @Cancel.performed -= m_Wrapper.m_StandardActionsCallbackInterface.OnCancel;
                    @Cancel.canceled -= m_Wrapper.m_StandardActionsCallbackInterface.OnCancel;
                    @Select.started -= m_Wrapper.m_StandardActionsCallbackInterface.OnSelect;
                    @Select.performed -= m_Wrapper.m_StandardActionsCallbackInterface.OnSelect;
                    @Select.canceled -= m_Wrapper.m_StandardActionsCallbackInterface.OnSelect;
                    @Start.started -= m_Wrapper.m_StandardActionsCallbackInterface.OnStart;
                    @Start.performed -= m_Wrapper.m_StandardActionsCallbackInterface.OnStart;
                    @Start.canceled -= m_Wrapper.m_StandardActionsCallbackInterface.OnStart;
                    // The Value stick actions move through the phases differently from buttons.
                    // Holding w gives started and performed with (0, 1), each change gives another
                    // performed, and returning to (0, 0) gives canceled.
                    @Leftstick.started -= m_Wrapper.m_StandardActionsCallbackInterface.OnLeftstick;
                    @Leftstick.performed -= m_Wrapper.m_StandardActionsCallbackInterface.OnLeftstick;
                    @Leftstick.canceled -= m_Wrapper.m_StandardActionsCallbackInterface.OnLeftstick;
                    @RightStick.started -= m_Wrapper.m_StandardActionsCallbackInterface.OnRightStick;
                    @RightStick.performed -= m_Wrapper.m_StandardActionsCallbackInterface.OnRightStick;
                    @RightStick.canceled -= m_Wrapper.m_StandardActionsCallbackInterface.OnRightStick;
                    @LShoulder.started -= m_Wrapper.m_StandardActionsCallbackInterface.OnLShoulder;
                    @LShoulder.performed -= m_Wrapper.m_StandardActionsCallbackInterface.OnLShoulder;
                    @LShoulder.canceled -= m_Wrapper.m_StandardActionsCallbackInterface.OnLShoulder;
                    @RShoulder.started -= m_Wrapper.m_StandardActionsCallbackInterface.OnRShoulder;
                    @RShoulder.performed -= m_Wrapper.m_StandardActionsCallbackInterface.OnRShoulder;
                    @RShoulder.canceled -= m_Wrapper.m_StandardActionsCallbackInterface.OnRShoulder;
                    @LTrigger.started -= m_Wrapper.m_StandardActionsCallbackInterface.OnLTrigger;
                    @LTrigger.performed -= m_Wrapper.m_StandardActionsCallbackInterface.OnLTrigger;
                    @LTrigger.canceled -= m_Wrapper.m_StandardActionsCallbackInterface.OnLTrigger;
                    @RTrigger.started -= m_Wrapper.m_StandardActionsCallbackInterface.OnRTrigger;
                    @RTrigger.performed -= m_Wrapper.m_StandardActionsCallbackInterface.OnRTrigger;
                    @RTrigger.canceled -= m_Wrapper.m_StandardActionsCallbackInterface.OnRTrigger;
                    @XButton.started -= m_Wrapper.m_StandardActionsCallbackInterface.OnXButton;
                    @XButton.performed -= m_Wrapper.m_StandardActionsCallbackInterface.OnXButton;
                    @XButton.canceled -= m_Wrapper.m_StandardActionsCallbackInterface.OnXButton;
                    @YButton.started -= m_Wrapper.m_StandardActionsCallbackInterface.OnYButton;
                    @YButton.performed -= m_Wrapper.m_StandardActionsCallbackInterface.OnYButton;
                    @YButton.canceled -= m_Wrapper.m_StandardActionsCallbackInterface.OnYButton;
                }
                // Recorded before the new subscriptions, so the next call removes exactly what is
                // added below.
                m_Wrapper.m_StandardActionsCallbackInterface = instance;
                if (instance != null)
                {
                    @Submit.started += instance.OnSubmit;
                    @Submit.performed += instance.OnSubmit;
                    @Submit.canceled += instance.OnSubmit;
                    @Cancel.started += instance.OnCancel;
                    @Cancel.performed += instance.OnCancel;
                    @Cancel.canceled += instance.OnCancel;
                    @Select.started += instance.OnSelect;
                    @Select.performed += instance.OnSelect;
                    @Select.canceled += instance.OnSelect;
                    @Start.started += instance.OnStart;
                    @Start.performed += instance.OnStart;
                    @Start.canceled += instance.OnStart;
                    @Leftstick.started += instance.OnLeftstick;
                    @Leftstick.performed += instance.OnLeftstick;
                    @Leftstick.canceled += instance.OnLeftstick;
                    @RightStick.started += instance.OnRightStick;
                    @RightStick.performed += instance.OnRightStick;
                    @RightStick.canceled += instance.OnRightStick;
                    @LShoulder.started += instance.OnLShoulder;
                    @LShoulder.performed += instance.OnLShoulder;
                    @LShoulder.canceled += instance.OnLShoulder;
                    @RShoulder.started += instance.OnRShoulder;
                    @RShoulder.performed += instance.OnRShoulder;
                    @RShoulder.canceled += instance.OnRShoulder;
                    @LTrigger.started += instance.OnLTrigger;
                    @LTrigger.performed += instance.OnLTrigger;
                    @LTrigger.canceled += instance.OnLTrigger;
                    @RTrigger.started += instance.OnRTrigger;
                    @RTrigger.performed += instance.OnRTrigger;
                    @RTrigger.canceled += instance.OnRTrigger;
                    @XButton.started += instance.OnXButton;
                    @XButton.performed += instance.OnXButton;
                    @XButton.canceled += instance.OnXButton;
                    @YButton.started += instance.OnYButton;
                    @YButton.performed += instance.OnYButton;
                    @YButton.canceled += instance.OnYButton;
                }
            }
        }

        // Safe
        private readonly InputActionMap m_Safe;
        /// <summary>
        /// Holds the ISafeActions object currently hooked to Safe's four actions, or null.
        /// </summary>
        private ISafeActions m_SafeActionsCallbackInterface;
        private readonly InputAction m_Safe_Leftstick;
        private readonly InputAction m_Safe_RShoulder;
        private readonly InputAction m_Safe_LShoulder;
        private readonly InputAction m_Safe_Cancel;
        /// <summary>
        /// Wrapper for Safe's four actions: a Vector2 Leftstick, the two shoulder buttons and
        /// Cancel.
        /// </summary>
        public struct SafeActions
        {
            private InputSystemControls m_Wrapper;
            public SafeActions(InputSystemControls wrapper) { m_Wrapper = wrapper; }
            public InputAction @Leftstick => m_Wrapper.m_Safe_Leftstick;
            public InputAction @RShoulder => m_Wrapper.m_Safe_RShoulder;
            public InputAction @LShoulder => m_Wrapper.m_Safe_LShoulder;
            public InputAction @Cancel => m_Wrapper.m_Safe_Cancel;
            public void Enable() { m_Wrapper.m_Safe.Enable(); }
            public void Disable() { m_Wrapper.m_Safe.Disable(); }
            public bool enabled => m_Wrapper.m_Safe.enabled;
            /// <summary>
            /// Same swap as the other maps, over four actions and twelve subscriptions.
            /// </summary>
            public void SetCallbacks(ISafeActions instance)
            {
                if (m_Wrapper.m_SafeActionsCallbackInterface != null)
                {
                    @Leftstick.started -= m_Wrapper.m_SafeActionsCallbackInterface.OnLeftstick;
                    @Leftstick.performed -= m_Wrapper.m_SafeActionsCallbackInterface.OnLeftstick;
                    @Leftstick.canceled -= m_Wrapper.m_SafeActionsCallbackInterface.OnLeftstick;
                    @RShoulder.started -= m_Wrapper.m_SafeActionsCallbackInterface.OnRShoulder;
                    @RShoulder.performed -= m_Wrapper.m_SafeActionsCallbackInterface.OnRShoulder;
                    @RShoulder.canceled -= m_Wrapper.m_SafeActionsCallbackInterface.OnRShoulder;
                    @LShoulder.started -= m_Wrapper.m_SafeActionsCallbackInterface.OnLShoulder;
                    @LShoulder.performed -= m_Wrapper.m_SafeActionsCallbackInterface.OnLShoulder;
                    @LShoulder.canceled -= m_Wrapper.m_SafeActionsCallbackInterface.OnLShoulder;
                    @Cancel.started -= m_Wrapper.m_SafeActionsCallbackInterface.OnCancel;
                    @Cancel.performed -= m_Wrapper.m_SafeActionsCallbackInterface.OnCancel;
                    @Cancel.canceled -= m_Wrapper.m_SafeActionsCallbackInterface.OnCancel;
                }
                // Storing null leaves the map with no callback handler. Its actions still run
                // while the map is enabled and can still be polled through the properties.
                m_Wrapper.m_SafeActionsCallbackInterface = instance;
                if (instance != null)
                {
                    @Leftstick.started += instance.OnLeftstick;
                    @Leftstick.performed += instance.OnLeftstick;
                    @Leftstick.canceled += instance.OnLeftstick;
                    @RShoulder.started += instance.OnRShoulder;
                    @RShoulder.performed += instance.OnRShoulder;
                    @RShoulder.canceled += instance.OnRShoulder;
                    @LShoulder.started += instance.OnLShoulder;
                    @LShoulder.performed += instance.OnLShoulder;
                    @LShoulder.canceled += instance.OnLShoulder;
                    @Cancel.started += instance.OnCancel;
                    @Cancel.performed += instance.OnCancel;
                    @Cancel.canceled += instance.OnCancel;
                }
            }
        }

        // SaveSlot
        private readonly InputActionMap m_SaveSlot;
        /// <summary>
        /// The ISaveSlotActions object hooked now, which SaveSlotControls.SetCallbacks reads to
        /// detach it.
        /// </summary>
        private ISaveSlotActions m_SaveSlotActionsCallbackInterface;
        private readonly InputAction m_SaveSlot_Submit;
        private readonly InputAction m_SaveSlot_Cancel;
        private readonly InputAction m_SaveSlot_Select;
        // The SaveSlot map's struct is named SaveSlotControls: Alriria/SaveSlotInputController.cs imports it by that name.
        public struct SaveSlotControls
        {
            private InputSystemControls m_Wrapper;
            public SaveSlotControls(InputSystemControls wrapper) { m_Wrapper = wrapper; }
            public InputAction @Submit => m_Wrapper.m_SaveSlot_Submit;
            public InputAction @Cancel => m_Wrapper.m_SaveSlot_Cancel;
            public InputAction @Select => m_Wrapper.m_SaveSlot_Select;
            public void Enable() { m_Wrapper.m_SaveSlot.Enable(); }
            public void Disable() { m_Wrapper.m_SaveSlot.Disable(); }
            public bool enabled => m_Wrapper.m_SaveSlot.enabled;
            /// <summary>
            /// Takes ISaveSlotActions, whose name follows the map rather than the struct; the
            /// subscription steps match every other map's.
            /// </summary>
            public void SetCallbacks(ISaveSlotActions instance)
            {
                if (m_Wrapper.m_SaveSlotActionsCallbackInterface != null)
                {
                    @Submit.started -= m_Wrapper.m_SaveSlotActionsCallbackInterface.OnSubmit;
                    @Submit.performed -= m_Wrapper.m_SaveSlotActionsCallbackInterface.OnSubmit;
                    @Submit.canceled -= m_Wrapper.m_SaveSlotActionsCallbackInterface.OnSubmit;
                    @Cancel.started -= m_Wrapper.m_SaveSlotActionsCallbackInterface.OnCancel;
                    @Cancel.performed -= m_Wrapper.m_SaveSlotActionsCallbackInterface.OnCancel;
                    @Cancel.canceled -= m_Wrapper.m_SaveSlotActionsCallbackInterface.OnCancel;
                    @Select.started -= m_Wrapper.m_SaveSlotActionsCallbackInterface.OnSelect;
                    @Select.performed -= m_Wrapper.m_SaveSlotActionsCallbackInterface.OnSelect;
                    @Select.canceled -= m_Wrapper.m_SaveSlotActionsCallbackInterface.OnSelect;
                }
                m_Wrapper.m_SaveSlotActionsCallbackInterface = instance;
                if (instance != null)
                {
                    @Submit.started += instance.OnSubmit;
                    @Submit.performed += instance.OnSubmit;
                    @Submit.canceled += instance.OnSubmit;
                    @Cancel.started += instance.OnCancel;
                    @Cancel.performed += instance.OnCancel;
                    @Cancel.canceled += instance.OnCancel;
                    @Select.started += instance.OnSelect;
                    @Select.performed += instance.OnSelect;
                    @Select.canceled += instance.OnSelect;
                }
            }
        }

        // OutGame
        private readonly InputActionMap m_OutGame;
        /// <summary>
        /// Null until SetCallbacks gives an IOutGameActions object.
        /// </summary>
        private IOutGameActions m_OutGameActionsCallbackInterface;
        private readonly InputAction m_OutGame_Submit;
        private readonly InputAction m_OutGame_Cancel;
        private readonly InputAction m_OutGame_Select;
        private readonly InputAction m_OutGame_LeftTrigger;
        /// <summary>
        /// OutGame's wrapper adds LeftTrigger to the common Submit, Cancel and Select trio.
        /// </summary>
        public struct OutGameActions
        {
            private InputSystemControls m_Wrapper;
            public OutGameActions(InputSystemControls wrapper) { m_Wrapper = wrapper; }
            public InputAction @Submit => m_Wrapper.m_OutGame_Submit;
            public InputAction @Cancel => m_Wrapper.m_OutGame_Cancel;
            public InputAction @Select => m_Wrapper.m_OutGame_Select;
            public InputAction @LeftTrigger => m_Wrapper.m_OutGame_LeftTrigger;
            public void Enable() { m_Wrapper.m_OutGame.Enable(); }
            public void Disable() { m_Wrapper.m_OutGame.Disable(); }
            public bool enabled => m_Wrapper.m_OutGame.enabled;
            /// <summary>
            /// Twelve subscriptions: four actions, three phases each.
            /// </summary>
            public void SetCallbacks(IOutGameActions instance)
            {
                if (m_Wrapper.m_OutGameActionsCallbackInterface != null)
                {
                    @Submit.started -= m_Wrapper.m_OutGameActionsCallbackInterface.OnSubmit;
                    @Submit.performed -= m_Wrapper.m_OutGameActionsCallbackInterface.OnSubmit;
                    @Submit.canceled -= m_Wrapper.m_OutGameActionsCallbackInterface.OnSubmit;
                    @Cancel.started -= m_Wrapper.m_OutGameActionsCallbackInterface.OnCancel;
                    @Cancel.performed -= m_Wrapper.m_OutGameActionsCallbackInterface.OnCancel;
                    @Cancel.canceled -= m_Wrapper.m_OutGameActionsCallbackInterface.OnCancel;
                    @Select.started -= m_Wrapper.m_OutGameActionsCallbackInterface.OnSelect;
                    @Select.performed -= m_Wrapper.m_OutGameActionsCallbackInterface.OnSelect;
                    @Select.canceled -= m_Wrapper.m_OutGameActionsCallbackInterface.OnSelect;
                    @LeftTrigger.started -= m_Wrapper.m_OutGameActionsCallbackInterface.OnLeftTrigger;
                    @LeftTrigger.performed -= m_Wrapper.m_OutGameActionsCallbackInterface.OnLeftTrigger;
                    @LeftTrigger.canceled -= m_Wrapper.m_OutGameActionsCallbackInterface.OnLeftTrigger;
                }
                m_Wrapper.m_OutGameActionsCallbackInterface = instance;
                if (instance != null)
                {
                    @Submit.started += instance.OnSubmit;
                    @Submit.performed += instance.OnSubmit;
                    @Submit.canceled += instance.OnSubmit;
                    @Cancel.started += instance.OnCancel;
                    @Cancel.performed += instance.OnCancel;
                    @Cancel.canceled += instance.OnCancel;
                    @Select.started += instance.OnSelect;
                    @Select.performed += instance.OnSelect;
                    @Select.canceled += instance.OnSelect;
                    // LeftTrigger is a Button on an analog trigger. OnLeftTrigger gets started as
                    // soon as the trigger moves, performed only past the press point, and canceled
                    // on release.
                    @LeftTrigger.started += instance.OnLeftTrigger;
                    @LeftTrigger.performed += instance.OnLeftTrigger;
                    @LeftTrigger.canceled += instance.OnLeftTrigger;
                }
            }
        }

        // Player
        private readonly InputActionMap m_Player;
        /// <summary>
        /// Null until SetCallbacks registers an IPlayerActions object for the seven Player actions.
        /// </summary>
        private IPlayerActions m_PlayerActionsCallbackInterface;
        private readonly InputAction m_Player_Move;
        private readonly InputAction m_Player_Interract;
        private readonly InputAction m_Player_Cancel;
        private readonly InputAction m_Player_ChangeCharaNext;
        private readonly InputAction m_Player_SwitchLight;
        private readonly InputAction m_Player_OpenMenu;
        private readonly InputAction m_Player_ReturnToTitle;
        /// <summary>
        /// Wrapper over Player's seven actions. Its properties read the fields on each access, so
        /// they return the same action objects every call.
        /// </summary>
        public struct PlayerActions
        {
            private InputSystemControls m_Wrapper;
            public PlayerActions(InputSystemControls wrapper) { m_Wrapper = wrapper; }
            public InputAction @Move => m_Wrapper.m_Player_Move;
            public InputAction @Interract => m_Wrapper.m_Player_Interract;
            public InputAction @Cancel => m_Wrapper.m_Player_Cancel;
            public InputAction @ChangeCharaNext => m_Wrapper.m_Player_ChangeCharaNext;
            public InputAction @SwitchLight => m_Wrapper.m_Player_SwitchLight;
            public InputAction @OpenMenu => m_Wrapper.m_Player_OpenMenu;
            public InputAction @ReturnToTitle => m_Wrapper.m_Player_ReturnToTitle;
            public void Enable() { m_Wrapper.m_Player.Enable(); }
            public void Disable() { m_Wrapper.m_Player.Disable(); }
            public bool enabled => m_Wrapper.m_Player.enabled;
            /// <summary>
            /// Makes 21 subscriptions: seven actions times three phases. The removal block mirrors
            /// the addition block action for action.
            /// </summary>
            public void SetCallbacks(IPlayerActions instance)
            {
                if (m_Wrapper.m_PlayerActionsCallbackInterface != null)
                {
                    @Move.started -= m_Wrapper.m_PlayerActionsCallbackInterface.OnMove;
                    @Move.performed -= m_Wrapper.m_PlayerActionsCallbackInterface.OnMove;
                    @Move.canceled -= m_Wrapper.m_PlayerActionsCallbackInterface.OnMove;
                    @Interract.started -= m_Wrapper.m_PlayerActionsCallbackInterface.OnInterract;
                    @Interract.performed -= m_Wrapper.m_PlayerActionsCallbackInterface.OnInterract;
                    @Interract.canceled -= m_Wrapper.m_PlayerActionsCallbackInterface.OnInterract;
                    @Cancel.started -= m_Wrapper.m_PlayerActionsCallbackInterface.OnCancel;
                    @Cancel.performed -= m_Wrapper.m_PlayerActionsCallbackInterface.OnCancel;
                    @Cancel.canceled -= m_Wrapper.m_PlayerActionsCallbackInterface.OnCancel;
                    @ChangeCharaNext.started -= m_Wrapper.m_PlayerActionsCallbackInterface.OnChangeCharaNext;
                    @ChangeCharaNext.performed -= m_Wrapper.m_PlayerActionsCallbackInterface.OnChangeCharaNext;
                    @ChangeCharaNext.canceled -= m_Wrapper.m_PlayerActionsCallbackInterface.OnChangeCharaNext;
                    @SwitchLight.started -= m_Wrapper.m_PlayerActionsCallbackInterface.OnSwitchLight;
                    @SwitchLight.performed -= m_Wrapper.m_PlayerActionsCallbackInterface.OnSwitchLight;
                    @SwitchLight.canceled -= m_Wrapper.m_PlayerActionsCallbackInterface.OnSwitchLight;
                    @OpenMenu.started -= m_Wrapper.m_PlayerActionsCallbackInterface.OnOpenMenu;
                    @OpenMenu.performed -= m_Wrapper.m_PlayerActionsCallbackInterface.OnOpenMenu;
                    @OpenMenu.canceled -= m_Wrapper.m_PlayerActionsCallbackInterface.OnOpenMenu;
                    @ReturnToTitle.started -= m_Wrapper.m_PlayerActionsCallbackInterface.OnReturnToTitle;
                    @ReturnToTitle.performed -= m_Wrapper.m_PlayerActionsCallbackInterface.OnReturnToTitle;
                    @ReturnToTitle.canceled -= m_Wrapper.m_PlayerActionsCallbackInterface.OnReturnToTitle;
                }
                // After this line the previous IPlayerActions object gets no more Player events.
                // Registrations it holds in other maps stay in place.
                m_Wrapper.m_PlayerActionsCallbackInterface = instance;
                if (instance != null)
                {
                    @Move.started += instance.OnMove;
                    @Move.performed += instance.OnMove;
                    @Move.canceled += instance.OnMove;
                    @Interract.started += instance.OnInterract;
                    @Interract.performed += instance.OnInterract;
                    @Interract.canceled += instance.OnInterract;
                    @Cancel.started += instance.OnCancel;
                    @Cancel.performed += instance.OnCancel;
                    @Cancel.canceled += instance.OnCancel;
                    // OnChangeCharaNext is called on performed for each value change of the
                    // pass-through action. A slow pull on the trigger gives a run of calls, each
                    // carrying the current depth.
                    @ChangeCharaNext.started += instance.OnChangeCharaNext;
                    @ChangeCharaNext.performed += instance.OnChangeCharaNext;
                    @ChangeCharaNext.canceled += instance.OnChangeCharaNext;
                    @SwitchLight.started += instance.OnSwitchLight;
                    @SwitchLight.performed += instance.OnSwitchLight;
                    @SwitchLight.canceled += instance.OnSwitchLight;
                    @OpenMenu.started += instance.OnOpenMenu;
                    @OpenMenu.performed += instance.OnOpenMenu;
                    @OpenMenu.canceled += instance.OnOpenMenu;
                    @ReturnToTitle.started += instance.OnReturnToTitle;
                    @ReturnToTitle.performed += instance.OnReturnToTitle;
                    @ReturnToTitle.canceled += instance.OnReturnToTitle;
                }
            }
        }

        // Inventory
        private readonly InputActionMap m_Inventory;
        /// <summary>
        /// The IInventoryActions object hooked now, or null.
        /// </summary>
        private IInventoryActions m_InventoryActionsCallbackInterface;
        private readonly InputAction m_Inventory_Submit;
        private readonly InputAction m_Inventory_Cancel;
        private readonly InputAction m_Inventory_Select;
        /// <summary>
        /// Inventory's wrapper over Submit, Cancel and the Vector2 Select.
        /// </summary>
        public struct InventoryActions
        {
            private InputSystemControls m_Wrapper;
            public InventoryActions(InputSystemControls wrapper) { m_Wrapper = wrapper; }
            public InputAction @Submit => m_Wrapper.m_Inventory_Submit;
            public InputAction @Cancel => m_Wrapper.m_Inventory_Cancel;
            public InputAction @Select => m_Wrapper.m_Inventory_Select;
            public void Enable() { m_Wrapper.m_Inventory.Enable(); }
            public void Disable() { m_Wrapper.m_Inventory.Disable(); }
            public bool enabled => m_Wrapper.m_Inventory.enabled;
            /// <summary>
            /// Swaps handlers for Inventory only. Scene, SaveSlot and Dialog bind the same keys but
            /// keep their own records, so setting one map's callbacks never touches another's.
            /// </summary>
            public void SetCallbacks(IInventoryActions instance)
            {
                if (m_Wrapper.m_InventoryActionsCallbackInterface != null)
                {
                    @Submit.started -= m_Wrapper.m_InventoryActionsCallbackInterface.OnSubmit;
                    @Submit.performed -= m_Wrapper.m_InventoryActionsCallbackInterface.OnSubmit;
                    @Submit.canceled -= m_Wrapper.m_InventoryActionsCallbackInterface.OnSubmit;
                    @Cancel.started -= m_Wrapper.m_InventoryActionsCallbackInterface.OnCancel;
                    @Cancel.performed -= m_Wrapper.m_InventoryActionsCallbackInterface.OnCancel;
                    @Cancel.canceled -= m_Wrapper.m_InventoryActionsCallbackInterface.OnCancel;
                    @Select.started -= m_Wrapper.m_InventoryActionsCallbackInterface.OnSelect;
                    @Select.performed -= m_Wrapper.m_InventoryActionsCallbackInterface.OnSelect;
                    @Select.canceled -= m_Wrapper.m_InventoryActionsCallbackInterface.OnSelect;
                }
                m_Wrapper.m_InventoryActionsCallbackInterface = instance;
                if (instance != null)
                {
                    @Submit.started += instance.OnSubmit;
                    @Submit.performed += instance.OnSubmit;
                    @Submit.canceled += instance.OnSubmit;
                    @Cancel.started += instance.OnCancel;
                    @Cancel.performed += instance.OnCancel;
                    @Cancel.canceled += instance.OnCancel;
                    @Select.started += instance.OnSelect;
                    @Select.performed += instance.OnSelect;
                    @Select.canceled += instance.OnSelect;
                }
            }
        }

        // HandyLight
        private readonly InputActionMap m_HandyLight;
        /// <summary>
        /// Holds the IHandyLightActions object hooked to Move, or null.
        /// </summary>
        private IHandyLightActions m_HandyLightActionsCallbackInterface;
        private readonly InputAction m_HandyLight_Move;
        /// <summary>
        /// Wrapper for HandyLight's lone Move action, fed by W/A/S/D and the right stick, none of
        /// which Player's Move uses.
        /// </summary>
        public struct HandyLightActions
        {
            private InputSystemControls m_Wrapper;
            public HandyLightActions(InputSystemControls wrapper) { m_Wrapper = wrapper; }
            public InputAction @Move => m_Wrapper.m_HandyLight_Move;
            public void Enable() { m_Wrapper.m_HandyLight.Enable(); }
            public void Disable() { m_Wrapper.m_HandyLight.Disable(); }
            public bool enabled => m_Wrapper.m_HandyLight.enabled;
            /// <summary>
            /// Three subscriptions: one action times three phases.
            /// </summary>
            public void SetCallbacks(IHandyLightActions instance)
            {
                if (m_Wrapper.m_HandyLightActionsCallbackInterface != null)
                {
                    @Move.started -= m_Wrapper.m_HandyLightActionsCallbackInterface.OnMove;
                    @Move.performed -= m_Wrapper.m_HandyLightActionsCallbackInterface.OnMove;
                    @Move.canceled -= m_Wrapper.m_HandyLightActionsCallbackInterface.OnMove;
                }
                m_Wrapper.m_HandyLightActionsCallbackInterface = instance;
                if (instance != null)
                {
                    // OnMove gets a Vector2 on every change. When the stick returns to centre or
                    // the keys are released, it is called once more with canceled.
                    @Move.started += instance.OnMove;
                    @Move.performed += instance.OnMove;
                    @Move.canceled += instance.OnMove;
                }
            }
        }

        // GameOver
        private readonly InputActionMap m_GameOver;
        /// <summary>
        /// Holds the IGameOverActions object hooked to Submit, or null.
        /// </summary>
        private IGameOverActions m_GameOverActionsCallbackInterface;
        private readonly InputAction m_GameOver_Submit;
        /// <summary>
        /// Wrapper for GameOver's single Submit action.
        /// </summary>
        public struct GameOverActions
        {
            private InputSystemControls m_Wrapper;
            public GameOverActions(InputSystemControls wrapper) { m_Wrapper = wrapper; }
            public InputAction @Submit => m_Wrapper.m_GameOver_Submit;
            public void Enable() { m_Wrapper.m_GameOver.Enable(); }
            public void Disable() { m_Wrapper.m_GameOver.Disable(); }
            public bool enabled => m_Wrapper.m_GameOver.enabled;
            /// <summary>
            /// Three subscriptions over the one Submit action.
            /// </summary>
            public void SetCallbacks(IGameOverActions instance)
            {
                if (m_Wrapper.m_GameOverActionsCallbackInterface != null)
                {
                    @Submit.started -= m_Wrapper.m_GameOverActionsCallbackInterface.OnSubmit;
                    @Submit.performed -= m_Wrapper.m_GameOverActionsCallbackInterface.OnSubmit;
                    @Submit.canceled -= m_Wrapper.m_GameOverActionsCallbackInterface.OnSubmit;
                }
                m_Wrapper.m_GameOverActionsCallbackInterface = instance;
                if (instance != null)
                {
                    // OnSubmit receives started and performed on press and canceled on release,
                    // like every Button in this class.
                    @Submit.started += instance.OnSubmit;
                    @Submit.performed += instance.OnSubmit;
                    @Submit.canceled += instance.OnSubmit;
                }
            }
        }

        // Dialog
        private readonly InputActionMap m_Dialog;
        /// <summary>
        /// Holds the IDialogActions object hooked now, or null.
        /// </summary>
        private IDialogActions m_DialogActionsCallbackInterface;
        private readonly InputAction m_Dialog_Submit;
        private readonly InputAction m_Dialog_Cancel;
        private readonly InputAction m_Dialog_Select;
        /// <summary>
        /// Dialog's wrapper: Submit, Cancel and a Vector2 Select, bound as in Scene.
        /// </summary>
        public struct DialogActions
        {
            private InputSystemControls m_Wrapper;
            public DialogActions(InputSystemControls wrapper) { m_Wrapper = wrapper; }
            public InputAction @Submit => m_Wrapper.m_Dialog_Submit;
            public InputAction @Cancel => m_Wrapper.m_Dialog_Cancel;
            public InputAction @Select => m_Wrapper.m_Dialog_Select;
            public void Enable() { m_Wrapper.m_Dialog.Enable(); }
            public void Disable() { m_Wrapper.m_Dialog.Disable(); }
            public bool enabled => m_Wrapper.m_Dialog.enabled;
            /// <summary>
            /// Nine subscriptions: Submit, Cancel and Select, each on all three phases.
            /// </summary>
            public void SetCallbacks(IDialogActions instance)
            {
                if (m_Wrapper.m_DialogActionsCallbackInterface != null)
                {
                    @Submit.started -= m_Wrapper.m_DialogActionsCallbackInterface.OnSubmit;
                    @Submit.performed -= m_Wrapper.m_DialogActionsCallbackInterface.OnSubmit;
                    @Submit.canceled -= m_Wrapper.m_DialogActionsCallbackInterface.OnSubmit;
                    @Cancel.started -= m_Wrapper.m_DialogActionsCallbackInterface.OnCancel;
                    @Cancel.performed -= m_Wrapper.m_DialogActionsCallbackInterface.OnCancel;
                    @Cancel.canceled -= m_Wrapper.m_DialogActionsCallbackInterface.OnCancel;
                    @Select.started -= m_Wrapper.m_DialogActionsCallbackInterface.OnSelect;
                    @Select.performed -= m_Wrapper.m_DialogActionsCallbackInterface.OnSelect;
                    @Select.canceled -= m_Wrapper.m_DialogActionsCallbackInterface.OnSelect;
                }
                // A new IDialogActions object takes effect at once, even in the middle of a press.
                // Its first call may then be performed or canceled with no started before it.
                m_Wrapper.m_DialogActionsCallbackInterface = instance;
                if (instance != null)
                {
                    @Submit.started += instance.OnSubmit;
                    @Submit.performed += instance.OnSubmit;
                    @Submit.canceled += instance.OnSubmit;
                    @Cancel.started += instance.OnCancel;
                    @Cancel.performed += instance.OnCancel;
                    @Cancel.canceled += instance.OnCancel;
                    @Select.started += instance.OnSelect;
                    @Select.performed += instance.OnSelect;
                    @Select.canceled += instance.OnSelect;
                }
            }
        }

        // Cursor
        private readonly InputActionMap m_Cursor;
        /// <summary>
        /// Holds the ICursorActions object hooked to Cursor's seven actions, or null.
        /// </summary>
        private ICursorActions m_CursorActionsCallbackInterface;
        private readonly InputAction m_Cursor_Move;
        private readonly InputAction m_Cursor_MouseMove;
        private readonly InputAction m_Cursor_Activate;
        private readonly InputAction m_Cursor_Cancel;
        private readonly InputAction m_Cursor_OpenMenu;
        private readonly InputAction m_Cursor_LShoulder;
        private readonly InputAction m_Cursor_RShoulder;
        /// <summary>
        /// Wrapper for Cursor, the only map with mouse bindings. The pointer position comes through
        /// MouseMove, the left button through Activate and the right button through Cancel.
        /// </summary>
        public struct CursorActions
        {
            private InputSystemControls m_Wrapper;
            public CursorActions(InputSystemControls wrapper) { m_Wrapper = wrapper; }
            public InputAction @Move => m_Wrapper.m_Cursor_Move;
            public InputAction @MouseMove => m_Wrapper.m_Cursor_MouseMove;
            public InputAction @Activate => m_Wrapper.m_Cursor_Activate;
            public InputAction @Cancel => m_Wrapper.m_Cursor_Cancel;
            public InputAction @OpenMenu => m_Wrapper.m_Cursor_OpenMenu;
            public InputAction @LShoulder => m_Wrapper.m_Cursor_LShoulder;
            public InputAction @RShoulder => m_Wrapper.m_Cursor_RShoulder;
            public void Enable() { m_Wrapper.m_Cursor.Enable(); }
            public void Disable() { m_Wrapper.m_Cursor.Disable(); }
            public bool enabled => m_Wrapper.m_Cursor.enabled;
            /// <summary>
            /// Makes 21 subscriptions: seven actions times three phases, removed and added in the
            /// same order.
            /// </summary>
            public void SetCallbacks(ICursorActions instance)
            {
                if (m_Wrapper.m_CursorActionsCallbackInterface != null)
                {
                    @Move.started -= m_Wrapper.m_CursorActionsCallbackInterface.OnMove;
                    @Move.performed -= m_Wrapper.m_CursorActionsCallbackInterface.OnMove;
                    @Move.canceled -= m_Wrapper.m_CursorActionsCallbackInterface.OnMove;
                    @MouseMove.started -= m_Wrapper.m_CursorActionsCallbackInterface.OnMouseMove;
                    @MouseMove.performed -= m_Wrapper.m_CursorActionsCallbackInterface.OnMouseMove;
                    @MouseMove.canceled -= m_Wrapper.m_CursorActionsCallbackInterface.OnMouseMove;
                    @Activate.started -= m_Wrapper.m_CursorActionsCallbackInterface.OnActivate;
                    @Activate.performed -= m_Wrapper.m_CursorActionsCallbackInterface.OnActivate;
                    @Activate.canceled -= m_Wrapper.m_CursorActionsCallbackInterface.OnActivate;
                    @Cancel.started -= m_Wrapper.m_CursorActionsCallbackInterface.OnCancel;
                    @Cancel.performed -= m_Wrapper.m_CursorActionsCallbackInterface.OnCancel;
                    @Cancel.canceled -= m_Wrapper.m_CursorActionsCallbackInterface.OnCancel;
                    @OpenMenu.started -= m_Wrapper.m_CursorActionsCallbackInterface.OnOpenMenu;
                    @OpenMenu.performed -= m_Wrapper.m_CursorActionsCallbackInterface.OnOpenMenu;
                    @OpenMenu.canceled -= m_Wrapper.m_CursorActionsCallbackInterface.OnOpenMenu;
                    @LShoulder.started -= m_Wrapper.m_CursorActionsCallbackInterface.OnLShoulder;
                    @LShoulder.performed -= m_Wrapper.m_CursorActionsCallbackInterface.OnLShoulder;
                    @LShoulder.canceled -= m_Wrapper.m_CursorActionsCallbackInterface.OnLShoulder;
                    @RShoulder.started -= m_Wrapper.m_CursorActionsCallbackInterface.OnRShoulder;
                    @RShoulder.performed -= m_Wrapper.m_CursorActionsCallbackInterface.OnRShoulder;
                    @RShoulder.canceled -= m_Wrapper.m_CursorActionsCallbackInterface.OnRShoulder;
                }
                // Recorded between the removal and addition blocks, so the next swap detaches this
                // object.
                m_Wrapper.m_CursorActionsCallbackInterface = instance;
                if (instance != null)
                {
                    @Move.started += instance.OnMove;
                    @Move.performed += instance.OnMove;
                    @Move.canceled += instance.OnMove;
                    // OnMouseMove is called for every reported change of the pointer position, so
                    // it runs often while the mouse moves.
                    @MouseMove.started += instance.OnMouseMove;
                    @MouseMove.performed += instance.OnMouseMove;
                    @MouseMove.canceled += instance.OnMouseMove;
                    // OnActivate fires for the left mouse button as well as the keys;
                    // context.control tells which one.
                    @Activate.started += instance.OnActivate;
                    @Activate.performed += instance.OnActivate;
                    @Activate.canceled += instance.OnActivate;
                    @Cancel.started += instance.OnCancel;
                    @Cancel.performed += instance.OnCancel;
                    @Cancel.canceled += instance.OnCancel;
                    @OpenMenu.started += instance.OnOpenMenu;
                    @OpenMenu.performed += instance.OnOpenMenu;
                    @OpenMenu.canceled += instance.OnOpenMenu;
                    @LShoulder.started += instance.OnLShoulder;
                    @LShoulder.performed += instance.OnLShoulder;
                    @LShoulder.canceled += instance.OnLShoulder;
                    @RShoulder.started += instance.OnRShoulder;
                    @RShoulder.performed += instance.OnRShoulder;
                    @RShoulder.canceled += instance.OnRShoulder;
                }
            }
        }

        // ADV
        private readonly InputActionMap m_ADV;
        /// <summary>
        /// Holds the IADVActions object hooked now, or null.
        /// </summary>
        private IADVActions m_ADVActionsCallbackInterface;
        private readonly InputAction m_ADV_Submit;
        private readonly InputAction m_ADV_Skip;
        private readonly InputAction m_ADV_Auto;
        /// <summary>
        /// Wrapper for ADV's Submit, Skip and Auto buttons.
        /// </summary>
        public struct ADVActions
        {
            private InputSystemControls m_Wrapper;
            public ADVActions(InputSystemControls wrapper) { m_Wrapper = wrapper; }
            public InputAction @Submit => m_Wrapper.m_ADV_Submit;
            public InputAction @Skip => m_Wrapper.m_ADV_Skip;
            public InputAction @Auto => m_Wrapper.m_ADV_Auto;
            public void Enable() { m_Wrapper.m_ADV.Enable(); }
            public void Disable() { m_Wrapper.m_ADV.Disable(); }
            public bool enabled => m_Wrapper.m_ADV.enabled;
            /// <summary>
            /// Nine subscriptions: three actions times three phases.
            /// </summary>
            public void SetCallbacks(IADVActions instance)
            {
                if (m_Wrapper.m_ADVActionsCallbackInterface != null)
                {
                    @Submit.started -= m_Wrapper.m_ADVActionsCallbackInterface.OnSubmit;
                    @Submit.performed -= m_Wrapper.m_ADVActionsCallbackInterface.OnSubmit;
                    @Submit.canceled -= m_Wrapper.m_ADVActionsCallbackInterface.OnSubmit;
                    @Skip.started -= m_Wrapper.m_ADVActionsCallbackInterface.OnSkip;
                    @Skip.performed -= m_Wrapper.m_ADVActionsCallbackInterface.OnSkip;
                    @Skip.canceled -= m_Wrapper.m_ADVActionsCallbackInterface.OnSkip;
                    @Auto.started -= m_Wrapper.m_ADVActionsCallbackInterface.OnAuto;
                    @Auto.performed -= m_Wrapper.m_ADVActionsCallbackInterface.OnAuto;
                    @Auto.canceled -= m_Wrapper.m_ADVActionsCallbackInterface.OnAuto;
                }
                m_Wrapper.m_ADVActionsCallbackInterface = instance;
                if (instance != null)
                {
                    @Submit.started += instance.OnSubmit;
                    @Submit.performed += instance.OnSubmit;
                    @Submit.canceled += instance.OnSubmit;
                    // OnSkip gets canceled when left control is released. A handler can tell a
                    // held key from a tap by pairing started with canceled.
                    @Skip.started += instance.OnSkip;
                    @Skip.performed += instance.OnSkip;
                    @Skip.canceled += instance.OnSkip;
                    @Auto.started += instance.OnAuto;
                    @Auto.performed += instance.OnAuto;
                    @Auto.canceled += instance.OnAuto;
                }
            }
        }

        /// <summary>
        /// Implemented by the object passed to SceneActions.SetCallbacks. Each method receives
        /// every phase of its action, not only performed.
        /// </summary>
        public interface ISceneActions
        {
            /// <summary>
            /// context.phase tells started, performed and canceled apart for each call.
            /// </summary>
            void OnSubmit(InputAction.CallbackContext context);
            void OnCancel(InputAction.CallbackContext context);
            /// <summary>
            /// The context carries a Vector2, read with context.ReadValue&lt;Vector2&gt;().
            /// </summary>
            void OnSelect(InputAction.CallbackContext context);
        }

        /// <summary>
        /// Handlers for Standard's twelve actions. OnSelect here receives a button value, not the
        /// Vector2 that Scene's OnSelect receives.
        /// </summary>
        public interface IStandardActions
        {
            void OnSubmit(InputAction.CallbackContext context);
            void OnCancel(InputAction.CallbackContext context);
            void OnSelect(InputAction.CallbackContext context);
            void OnStart(InputAction.CallbackContext context);
            /// <summary>
            /// OnLeftstick and OnRightStick receive Vector2 values; the other ten methods receive
            /// buttons.
            /// </summary>
            void OnLeftstick(InputAction.CallbackContext context);
            void OnRightStick(InputAction.CallbackContext context);
            void OnLShoulder(InputAction.CallbackContext context);
            void OnRShoulder(InputAction.CallbackContext context);
            void OnLTrigger(InputAction.CallbackContext context);
            void OnRTrigger(InputAction.CallbackContext context);
            void OnXButton(InputAction.CallbackContext context);
            void OnYButton(InputAction.CallbackContext context);
        }

        /// <summary>
        /// Handlers for Safe's four actions; only OnLeftstick gets a Vector2.
        /// </summary>
        public interface ISafeActions
        {
            void OnLeftstick(InputAction.CallbackContext context);
            void OnRShoulder(InputAction.CallbackContext context);
            void OnLShoulder(InputAction.CallbackContext context);
            void OnCancel(InputAction.CallbackContext context);
        }

        /// <summary>
        /// Handlers for SaveSlot, taken by SaveSlotControls.SetCallbacks.
        /// </summary>
        public interface ISaveSlotActions
        {
            void OnSubmit(InputAction.CallbackContext context);
            void OnCancel(InputAction.CallbackContext context);
            void OnSelect(InputAction.CallbackContext context);
        }

        /// <summary>
        /// Handlers for OutGame; besides the three shared methods, an implementer must provide
        /// OnLeftTrigger.
        /// </summary>
        public interface IOutGameActions
        {
            void OnSubmit(InputAction.CallbackContext context);
            void OnCancel(InputAction.CallbackContext context);
            void OnSelect(InputAction.CallbackContext context);
            void OnLeftTrigger(InputAction.CallbackContext context);
        }

        /// <summary>
        /// Handlers for Player's seven actions. OnMove reads a Vector2, OnChangeCharaNext a float
        /// from the pass-through action, and the rest are buttons.
        /// </summary>
        public interface IPlayerActions
        {
            void OnMove(InputAction.CallbackContext context);
            void OnInterract(InputAction.CallbackContext context);
            void OnCancel(InputAction.CallbackContext context);
            void OnChangeCharaNext(InputAction.CallbackContext context);
            void OnSwitchLight(InputAction.CallbackContext context);
            void OnOpenMenu(InputAction.CallbackContext context);
            void OnReturnToTitle(InputAction.CallbackContext context);
        }

        /// <summary>
        /// Handlers for Inventory. It has the same members as ISceneActions but is a distinct type,
        /// so one class may implement both and register with each map.
        /// </summary>
        public interface IInventoryActions
        {
            void OnSubmit(InputAction.CallbackContext context);
            void OnCancel(InputAction.CallbackContext context);
            void OnSelect(InputAction.CallbackContext context);
        }

        /// <summary>
        /// The single handler for HandyLight's Vector2 Move.
        /// </summary>
        public interface IHandyLightActions
        {
            void OnMove(InputAction.CallbackContext context);
        }

        /// <summary>
        /// The single handler for GameOver's Submit.
        /// </summary>
        public interface IGameOverActions
        {
            void OnSubmit(InputAction.CallbackContext context);
        }

        /// <summary>
        /// Handlers for Dialog's Submit, Cancel and Vector2 Select.
        /// </summary>
        public interface IDialogActions
        {
            void OnSubmit(InputAction.CallbackContext context);
            void OnCancel(InputAction.CallbackContext context);
            void OnSelect(InputAction.CallbackContext context);
        }

        /// <summary>
        /// Handlers for Cursor's seven actions.
        /// </summary>
        public interface ICursorActions
        {
            void OnMove(InputAction.CallbackContext context);
            /// <summary>
            /// OnMouseMove reads a screen position in pixels, while OnMove reads a direction; both
            /// are Vector2.
            /// </summary>
            void OnMouseMove(InputAction.CallbackContext context);
            void OnActivate(InputAction.CallbackContext context);
            void OnCancel(InputAction.CallbackContext context);
            void OnOpenMenu(InputAction.CallbackContext context);
            void OnLShoulder(InputAction.CallbackContext context);
            void OnRShoulder(InputAction.CallbackContext context);
        }

        /// <summary>
        /// Handlers for ADV; all three methods receive buttons.
        /// </summary>
        public interface IADVActions
        {
            void OnSubmit(InputAction.CallbackContext context);
            void OnSkip(InputAction.CallbackContext context);
            void OnAuto(InputAction.CallbackContext context);
        }
    }
}
