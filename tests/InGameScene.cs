/*
 * Builds the InGame scene hierarchy in code and registers it with Host, along with the three
 * prefabs the data set names, so that GameRun.Boot can load them. Register defers Build behind a
 * lambda. Enter asks Core to change scene, then steps the host until the manager exists and its
 * input is enabled. Build creates an inactive root and hangs the search, ADV, inventory, cursor,
 * game-over and save-panel subtrees under it. It wires InGameManager's references by field name,
 * lets the caller customize the root, and only then activates it, so every component wakes with
 * its fields already set. Node, Add, Scroll, Rows, Dialog and MenuButton are the shared building
 * blocks, and Parts is public so another scene can reuse the same subtree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Alriria;
using Coffee.UIEffects;
using Cymemex.Framework;
using Cymemex.PostProcess;
using Cymemex.UI;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The "InGame" scene as the editor would have set it up: InGameManager with its search, ADV,
/// inventory, cursor, game-over, save-panel and pause parts, the ADV, search and gimmick cameras,
/// and the prefabs that the data set names (the map MAP_001, the ADV and search characters).
/// Call Register() before GameRun.Boot(), then Enter() (or change to "InGame" through the game).
/// </summary>
public static class InGameScene
{
    /// <summary>Name of MAP_001's auto search point: it plays Scenario_001 while チャプター is 1 (a new game; it sets 2 first) or 3 (the ending; it sets 4 first).</summary>
    public const string StartPoint = "SP_START";

    /// <summary>Registers the scene and the prefabs (call before GameRun.Boot, which loads them).</summary>
    public static void Register(Action<GameObject> customize = null)
    {
        // The prefabs are registered first. The lambda defers Build, and with it the customize
        // callback, until Host actually builds "InGame".
        RegisterPrefabs();
        Host.RegisterScene("InGame", () => Build(customize));
    }

    /// <summary>The prefabs that the data set names: the map MAP_001, the ADV and search characters.</summary>
    public static void RegisterPrefabs()
    {
        // Each resource key matches the GameObject name its builder passes to Host.Prefab. These
        // are the names the data set uses to load them.
        Host.RegisterResource("Map_001", MapPrefab());
        Host.RegisterResource("Chara_ADV_01", AdvCharaPrefab());
        Host.RegisterResource("Chara_Search_01", SearchCharaPrefab());
    }

    /// <summary>Register + GameRun.Boot + Enter: boots and steps until InGame has started.</summary>
    public static void Start(string saveFolder = null, Action<GameObject> customize = null)
    {
        // Register must come before Boot, as its doc requires. Enter reads Core.I, so it runs only
        // after Boot.
        Register(customize);
        GameRun.Boot(saveFolder);
        Enter();
    }

    /// <summary>Changes to InGame through Core (as New Game does) and steps until its OnStart has run.</summary>
    public static void Enter()
    {
        // Waits for Core to be free before asking for the change. The message reports a busy scene
        // change if StepUntil returns false. ChangeScene's own result is asserted as well.
        Assert.True(Host.StepUntil(() => Core.I.CanChangeScene), "scene change busy");
        Assert.True(Core.I.ChangeScene("InGame"));
        WaitStarted();
    }

    /// <summary>Steps until InGame is the active, fully started scene (Core done, scene input on).</summary>
    public static void WaitStarted()
    {
        // All four conditions are re-checked on every step: the active scene name, an
        // InGameManager found in the scene, Core free again, and the manager's Input enabled,
        // which is what Started tests.
        Assert.True(Host.StepUntil(() => Host.ActiveScene == "InGame" && Manager != null && Core.I.CanChangeScene
            && Started(Manager)), "InGame did not start");
    }

    static bool Started(SceneBase scene)
    {
        // SceneBase's Input property is non-public, so it is read through reflection. get_enabled
        // is then looked up on the value's runtime type, so this code never names that type. A
        // null Input counts as not started.
        var input = typeof(SceneBase).GetProperty("Input", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene);
        return input != null && (bool)input.GetType().GetMethod("get_enabled").Invoke(input, null);
    }

    /// <summary>
    /// Each of these properties searches the loaded scene on every access. FindObjectOfType skips
    /// inactive objects, so Manager stays null until Build activates the root. Find searches under
    /// Manager, including inactive children, so it needs Manager to exist first.
    /// </summary>
    public static InGameManager Manager => UnityEngine.Object.FindObjectOfType<InGameManager>();
    public static AdvManager Adv => UnityEngine.Object.FindObjectOfType<AdvManager>();
    public static SearchManager Search => UnityEngine.Object.FindObjectOfType<SearchManager>();
    public static T Find<T>() where T : Component { return Manager.GetComponentInChildren<T>(true); }
    /// <summary>The box that shows TALK lines, and the one of the other modes.</summary>
    public static MessageBoxController TalkBox => Find<MessageBoxController>();
    /// <summary>
    /// Both boxes are created once each, by AdvUI through MessageBox.
    /// </summary>
    public static ShortMessageBoxController ShortBox => Find<ShortMessageBoxController>();

    // ---- the scene ----

    static void Build(Action<GameObject> customize)
    {
        // The root stays inactive while children are built and fields are set, so no component's
        // Awake or OnEnable runs against half-wired references. SetActive(true) at the end wakes
        // them all together.
        var root = new GameObject("InGameManager");
        root.SetActive(false);
        var t = root.transform;

        // Parts also builds the three cameras, and returns the four managers that InGameManager is
        // given below.
        var (search, adv, inventory, cursor) = Parts(t);
        Add<GameOverController>(t, "GameOver", typeof(CanvasGroup), typeof(Canvas));
        // The Effect child is found by the same name passed to Add, so the two strings must match.
        Node(root.transform.Find("GameOver"), "Effect").AddComponent<Animator>();
        SaveDataPanel(t);

        // The manager is added only after all its parts exist, and then receives them by field
        // name.
        var manager = root.AddComponent<InGameManager>();
        Host.Set(manager, "searchMngr", search);
        Host.Set(manager, "advMngr", adv);
        Host.Set(manager, "inventoryMngr", inventory);
        Host.Set(manager, "cursorMngr", cursor);
        // customize sees the fully wired but still inactive root, so anything it changes is in
        // place before any component wakes.
        customize?.Invoke(root);
        root.SetActive(true);
    }

    /// <summary>The cameras and the search, ADV, inventory and cursor parts, as the InGame and Extra scenes hold them.</summary>
    public static (SearchManager, AdvManager, InventoryManager, CursorManager) Parts(Transform t)
    {
        Cameras(t);
        var search = Node(t, "SearchManager").AddComponent<SearchManager>();
        // The map name display gets a Text child, and an UnderLine image assigned to its
        // underLineImg field.
        var mapName = Add<MapNameShowController>(search.transform, "MapName");
        Add<SuperTextMesh>(mapName.transform, "Text");
        Host.Set(mapName, "underLineImg", Add<Image>(mapName.transform, "UnderLine"));

        var adv = Node(t, "AdvManager").AddComponent<AdvManager>();
        // advUIRoot points at the AdvUI node, which holds the talk and short boxes, the streaming
        // chat and the recording, telephone and skip UIs.
        Host.Set(adv, "advUIRoot", AdvUI(adv.transform));
        Node(adv.transform, "GimmickManager").AddComponent<GimmickManager>();
        Node(adv.transform, "Portrait").AddComponent<AdvPortraitController>();
        Background(adv.transform, "Background");
        Transition(adv.transform);
        Add<AdvItemBoxController>(adv.transform, "ItemBox", typeof(CanvasGroup), typeof(Image));
        // The telephone screen gets its own portrait and background controllers, separate from the
        // ADV ones created above.
        var tel = Add<TelephoneScreenController>(adv.transform, "Telephone");
        Host.Set(tel, "telephoneScreen", Node(tel.transform, "Screen"));
        Host.Set(tel, "advPortraitCtrl", Node(tel.transform, "Portrait").AddComponent<AdvPortraitController>());
        Host.Set(tel, "advBackgroundCtrl", Background(tel.transform, "Background"));
        // The pause system carries a CanvasGroup and a Canvas, and holds a PauseDialog built by
        // Dialog.
        var pause = Add<PauseSystemController>(adv.transform, "PauseSystem", typeof(CanvasGroup), typeof(Canvas));
        Dialog<PauseDialog>(pause.transform, "PauseDialog");

        // Inventory and Cursor hang directly under t, as siblings of the search and ADV managers.
        return (search, adv, Inventory(t), Cursor(t));
    }

    static void Cameras(Transform t)
    {
        // Reading volume.profile creates a profile instance for this Volume. The ADV volume gets a
        // vignette at 0.4 intensity plus five more overrides.
        var advCam = Node(t, "AdvCamera", typeof(Camera), typeof(CameraShakeEffect));
        var volume = Node(advCam.transform, "Volume").AddComponent<Volume>();
        volume.profile.Add<Vignette>().intensity.value = 0.4f;
        volume.profile.Add<ChromaticAberration>();
        volume.profile.Add<TelevisionEffect>();
        volume.profile.Add<CentralLineEffect>();
        volume.profile.Add<SaturationEffect>();
        volume.profile.Add<SepiaEffect>();
        advCam.AddComponent<AdvCameraController>();

        // The search camera sits under a rig node. It has its own volume with depth of field and a
        // vignette at default settings, a LetterBox canvas group and a Light2D.
        var rig = Node(t, "SearchCameraRig");
        var searchCam = Node(rig.transform, "SearchCamera", typeof(Camera));
        var searchVolume = Node(searchCam.transform, "Volume").AddComponent<Volume>();
        searchVolume.profile.Add<DepthOfField>();
        searchVolume.profile.Add<Vignette>();
        Node(searchCam.transform, "LetterBox", typeof(CanvasGroup));
        Node(searchCam.transform, "HidingLight", typeof(Light2D));
        searchCam.AddComponent<SearchCameraController>();

        // The gimmick camera has no controller; it carries only a shake effect and the "Gimmick"
        // tag.
        var gimmickCam = Node(t, "GimmickCamera", typeof(Camera), typeof(CameraShakeEffect));
        gimmickCam.tag = "Gimmick";
    }

    static Transform AdvUI(Transform adv)
    {
        var ui = Node(adv, "AdvUI").transform;
        var talk = MessageBox<MessageBoxController>(ui, "MessageBox");
        // The name plate is created inside MessageBox, so it is fetched back from the box's
        // children. Only the talk box gets namePlateCtrl assigned.
        Host.Set(talk, "namePlateCtrl", talk.GetComponentInChildren<NamePlateController>(true));
        MessageBox<ShortMessageBoxController>(ui, "ShortMessageBox");

        var streaming = Add<StreamingUIController>(ui, "Streaming", typeof(CanvasGroup));
        // The chat box is a scroll view whose content stacks rows vertically and fits its size to
        // them. Each message field gets its own instance from ChatMessagePrefab.
        var chat = Scroll(streaming.transform, "ChatBox", typeof(ContentSizeFitter), typeof(VerticalLayoutGroup)).AddComponent<ChatBoxController>();
        Host.Set(chat, "charaChatMessage", ChatMessagePrefab());
        Host.Set(chat, "ghoastChatMessage", ChatMessagePrefab());
        Add<RecordingUIController>(ui, "Recording", typeof(CanvasGroup));
        Add<TelephoneUIController>(ui, "TelephoneUI", typeof(CanvasGroup));
        Add<AllowSkipUIController>(ui, "AllowSkip", typeof(CanvasGroup));
        return ui;
    }

    /// <summary>
    /// The box gets a text, a wait icon, a name plate and an auto-play option. The controller is
    /// added after its children exist, so autoPlayCtrl can be set at once.
    /// </summary>
    static T MessageBox<T>(Transform ui, string name) where T : BaseMessageBoxController
    {
        var box = Node(ui, name, typeof(CanvasGroup));
        var text = Add<SuperTextMesh>(box.transform, "Text");
        Add<WaitIconController>(box.transform, "WaitIcon", typeof(Animator));
        var plate = Add<NamePlateController>(box.transform, "NamePlate");
        Add<SuperTextMesh>(plate.transform, "Name");
        var option = Add<MessageOptionController>(box.transform, "AutoPlay");
        Host.Set(option, "bg", Add<Image>(option.transform, "Bg"));
        Host.Set(option, "iconImg", Add<Image>(option.transform, "Icon"));
        Host.Set(option, "stmTxt", Add<SuperTextMesh>(option.transform, "Label"));
        // OptionData is MessageOptionController's nested row type, created by Rows. Its keys must
        // match that type's field names. The first row is enabled and white, the second disabled
        // and gray.
        Host.Set(option, "optionDataList", Rows(typeof(MessageOptionController), "OptionData",
            new Dictionary<string, object> { ["isEnable"] = true, ["color"] = Color.white },
            new Dictionary<string, object> { ["isEnable"] = false, ["color"] = Color.gray }));
        var ctrl = box.AddComponent<T>();
        Host.Set(ctrl, "autoPlayCtrl", option);
        // The text's events call the box, as wired in the editor.
        text.onCompleteEvent.AddListener(ctrl.OnShowComplete);
        // The controller is created before these listeners are attached, because its methods are
        // the handlers.
        text.onUndrawnEvent.AddListener(ctrl.OnUnDrawComplete);
        return ctrl;
    }

    static GameObject ChatMessagePrefab()
    {
        var go = Host.Prefab("ChatMessage");
        // Host.Prefab returns a plain GameObject. Adding a RectTransform replaces its Transform,
        // so the message can take part in the chat content's layout.
        go.AddComponent<RectTransform>();
        var ctrl = go.AddComponent<ChatMessageBoxController>();
        Host.Set(ctrl, "nameText", Add<SuperTextMesh>(go.transform, "Name"));
        Host.Set(ctrl, "messageText", Add<SuperTextMesh>(go.transform, "Message"));
        return go;
    }

    static BackgroundController Background(Transform parent, string name)
    {
        // A background has three images: Bg, Front and DissolveFront. Front is fetched back by
        // name to get its own transition effect, so dissolveEffect and transitionEffect are two
        // separate UITransitionEffect components.
        var bg = Add<BackgroundController>(parent, name);
        Host.Set(bg, "bgImage", Add<Image>(bg.transform, "Bg"));
        Host.Set(bg, "frontImage", Add<Image>(bg.transform, "Front"));
        var dissolve = Add<Image>(bg.transform, "DissolveFront");
        Host.Set(bg, "dissolveFrontImage", dissolve);
        Host.Set(bg, "dissolveEffect", dissolve.gameObject.AddComponent<UITransitionEffect>());
        Host.Set(bg, "transitionEffect", bg.transform.Find("Front").gameObject.AddComponent<UITransitionEffect>());
        return bg;
    }

    static void Transition(Transform parent)
    {
        // A single Fade image carries both the fade and its transition effect.
        var tr = Add<TransitionController>(parent, "Transition");
        var fade = Add<Image>(tr.transform, "Fade");
        Host.Set(tr, "fadeImage", fade);
        Host.Set(tr, "transitionEff", fade.gameObject.AddComponent<UITransitionEffect>());
    }

    static InventoryManager Inventory(Transform t)
    {
        // The root and its Menu child each get their own InventoryInputController.
        var go = Node(t, "Inventory", typeof(Canvas), typeof(InventoryInputController));
        Add<DetailViewController>(go.transform, "DetailView", typeof(CanvasGroup));
        var menu = Add<InventoryMenuController>(go.transform, "Menu", typeof(CanvasGroup), typeof(InventoryInputController));
        Host.Set(menu, "iconList", new List<InventoryMenuIconController>());
        var inv = go.AddComponent<InventoryManager>();
        // Rows is called with no rows here, so listCtrlList is an empty list of InventoryManager's
        // nested MenuTarget type. iconList above also starts empty.
        Host.Set(inv, "listCtrlList", Rows(typeof(InventoryManager), "MenuTarget"));
        Host.Set(inv, "menuCtrl", menu);
        return inv;
    }

    static CursorManager Cursor(Transform t)
    {
        var go = Node(t, "Cursor", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler));
        var cursor = Node(go.transform, "Cursor", typeof(RectTransform), typeof(CircleCollider2D));
        var ctrl = cursor.AddComponent<CursorController>();
        // Each Image child is named after the field it fills, so these four strings serve as both
        // node names and field names.
        foreach (var f in new[] { "cursorImg", "tappableCursorImg", "itemGrabCursorImg", "itemIcon" })
            Host.Set(ctrl, f, Add<Image>(cursor.transform, f));
        Host.Set(ctrl, "lightCursor", Node(cursor.transform, "LightCursor"));
        // CursorManager goes on the outer canvas node. The CursorController and its collider sit
        // on the inner Cursor child.
        return go.AddComponent<CursorManager>();
    }

    static void SaveDataPanel(Transform t)
    {
        var go = Node(t, "SaveDataPanel");
        var canvas = Node(go.transform, "Canvas", typeof(Canvas), typeof(CanvasGroup));
        // The slot list carries the input controller, a cursor and a slot animation. Its
        // SaveSlotController gets the slot prefab, a scroll controller and a blurred cursor image.
        var slots = Node(canvas.transform, "SaveSlot", typeof(SaveSlotInputController));
        Node(slots.transform, "Cursor", typeof(CursorCtrl));
        Node(slots.transform, "SlotAnim", typeof(SlotAnimController));
        var slotCtrl = slots.AddComponent<SaveSlotController>();
        Host.Set(slotCtrl, "saveSlotPrefab", SaveSlotPrefab());
        Host.Set(slotCtrl, "scrollController", Scroll(slots.transform, "Scroll").AddComponent<SaveSlotScrollController>());
        Host.Set(slotCtrl, "cursorUi", Node(slots.transform, "CursorUi", typeof(Image)).AddComponent<BlurUiController>());
        var dialogs = Node(canvas.transform, "Dialogs").AddComponent<SlotDialogController>();
        // One dialog is made per DIALOG_TYPE value, named "Dialog" plus the value. Each dialog's
        // type field is set to that value.
        foreach (SlotDialog.DIALOG_TYPE type in Enum.GetValues(typeof(SlotDialog.DIALOG_TYPE)))
            Host.Set(Dialog<SlotDialog>(dialogs.transform, "Dialog" + type), "type", type);
        var menus = Node(canvas.transform, "Menus");
        foreach (SlotMenuController.MENU_TYPE type in Enum.GetValues(typeof(SlotMenuController.MENU_TYPE)))
        {
            var menu = Node(menus.transform, "Menu" + type, typeof(SlotMenuInputController));
            var cursor = Node(menu.transform, "Cursor", typeof(CursorCtrl));
            // MenuButtons is indexed for every MENU_TYPE value, so each value needs an entry there
            // or the indexer throws KeyNotFoundException. Each button's node name and type field
            // come from the same BUTTON_TYPE.
            foreach (var b in MenuButtons[type]) Host.Set(MenuButton<SlotMenuButton>(cursor.transform, b.ToString()), "type", b);
            // The menu controller is added after its buttons exist, and its type is set to the
            // loop's MENU_TYPE.
            Host.Set(menu.AddComponent<SlotMenuController>(), "type", type);
        }
        // The panel reaches its slot controller, its dialogs and the root that holds every menu
        // through these three fields.
        var panel = go.AddComponent<SaveDataPanelController>();
        Host.Set(panel, "saveSlotController", slotCtrl);
        Host.Set(panel, "slotDialogController", dialogs);
        Host.Set(panel, "slotMenuRoot", menus.transform);
    }

    /// <summary>The buttons of each slot menu, in cursor order.</summary>
    public static readonly Dictionary<SlotMenuController.MENU_TYPE, SlotMenuButton.BUTTON_TYPE[]> MenuButtons = new Dictionary<SlotMenuController.MENU_TYPE, SlotMenuButton.BUTTON_TYPE[]>
    {
        [SlotMenuController.MENU_TYPE.OUT_GAME] = new[] { SlotMenuButton.BUTTON_TYPE.LOAD, SlotMenuButton.BUTTON_TYPE.DELETE },
        [SlotMenuController.MENU_TYPE.IN_GAME] = new[] { SlotMenuButton.BUTTON_TYPE.LOAD, SlotMenuButton.BUTTON_TYPE.SAVE, SlotMenuButton.BUTTON_TYPE.DELETE },
        [SlotMenuController.MENU_TYPE.SAVE] = new[] { SlotMenuButton.BUTTON_TYPE.SAVE, SlotMenuButton.BUTTON_TYPE.OVERWRITE },
    };

    /// <summary>A menu button (texts, blur image, animator) with a shared layout.</summary>
    public static T MenuButton<T>(Transform parent, string name) where T : BaseMenuButton
    {
        var go = Node(parent, name, typeof(Animator));
        var button = go.AddComponent<T>();
        var front = Add<SuperTextMesh>(go.transform, "Text");
        // The visible text is the node name. For example, the LOAD entry from MenuButtons shows
        // "LOAD".
        front.text = name;
        Host.Set(button, "frontText", front);
        Host.Set(button, "dropShadowText", Add<SuperTextMesh>(go.transform, "Shadow"));
        Host.Set(button, "blurUi", Add<BlurUiController>(go.transform, "Blur", typeof(Image)));
        // Every button shares the single cached Layout instance.
        Host.Set(button, "layoutData", Layout);
        return button;
    }

    /// <summary>
    /// Created lazily. The first read of Layout builds the ScriptableObject, and every later read
    /// returns the same instance.
    /// </summary>
    static MenuButtonLayoutData layout;
    static MenuButtonLayoutData Layout
    {
        get
        {
            if (layout != null) return layout;
            layout = ScriptableObject.CreateInstance<MenuButtonLayoutData>();
            // The colors are stored as hex strings. TYPE1 and TYPE2 rows give focused and
            // unfocused sizes of 40/32 and 36/28; the field names are spelled as the type declares
            // them.
            layout.focusColor = "#ffffff"; layout.focusOutColor = "#989898"; layout.disableColor = "#505050";
            layout.blurDuration = 1f; layout.blurMinTransmittance = 0.2f;
            layout.layoutDataList = new List<MenuButtonData>
            {
                new MenuButtonData { type = MenuButtonData.MENU_BUTTON_TYPE.TYPE1, focsuSize = 40, focsuOutSize = 32 },
                new MenuButtonData { type = MenuButtonData.MENU_BUTTON_TYPE.TYPE2, focsuSize = 36, focsuOutSize = 28 },
            };
            return layout;
        }
    }

    static GameObject SaveSlotPrefab()
    {
        var go = Host.Prefab("SaveSlot");
        var button = go.AddComponent<SaveSlotButton>();
        Host.Set(button, "rootTransform", go.transform);
        // As with the cursor images, each child node takes the name of the field it fills.
        foreach (var f in new[] { "slotNo", "date", "playTime" }) Host.Set(button, f, Add<SuperTextMesh>(go.transform, f));
        foreach (var f in new[] { "thumbnail", "noiseImage" }) Host.Set(button, f, Add<Image>(go.transform, f));
        return go;
    }

    /// <summary>A yes/no dialog: the dialog with its animator and cursor, and a confirm and a cancel button.</summary>
    public static T Dialog<T>(Transform parent, string name) where T : ConfilmOrCancelDialog
    {
        var go = Node(parent, name, typeof(Animator));
        var cursor = Node(go.transform, "Buttons").AddComponent<CursorCtrl>();
        // One button is made per BUTTON_TYPE value, each under the Buttons node that the dialog's
        // CursorCtrl manages.
        foreach (DialogButton.BUTTON_TYPE type in Enum.GetValues(typeof(DialogButton.BUTTON_TYPE)))
        {
            var b = Node(cursor.transform, type.ToString(), typeof(Animator));
            var focus = Node(b.transform, "Focus", typeof(Image));
            var focusOut = Node(b.transform, "FocusOut", typeof(Image));
            var button = b.AddComponent<DialogButton>();
            Host.Set(button, "rootFocusObj", focus.transform);
            Host.Set(button, "rootFocusOutObj", focusOut.transform);
            // The animator field takes the Animator that Node added to this button node.
            Host.Set(button, "animator", b.GetComponent<Animator>());
            Host.Set(button, "type", type);
            Host.Set(button, "text", Add<SuperTextMesh>(b.transform, "Text"));
        }
        // The dialog is added last, so its cursor and animator fields point at nodes that already
        // exist.
        var dialog = go.AddComponent<T>();
        Host.Set(dialog, "cursorCtrl", cursor);
        Host.Set(dialog, "animator", go.GetComponent<Animator>());
        return dialog;
    }

    // ---- prefabs the data set names ----

    /// <summary>MAP_001: an initial point and the auto point SP_START that plays Scenario_001 while チャプター is 1 or 3 (setting it to 2 or 4 first).</summary>
    static GameObject MapPrefab()
    {
        // InitialPoint is an empty node. It becomes the map controller's initialPoint below.
        var map = Host.Prefab("Map_001");
        var initial = Node(map.transform, "InitialPoint");
        var point = Node(map.transform, StartPoint);
        var sp = point.AddComponent<SearchPointController>();
        Host.Set(sp, "searchPointName", StartPoint);
        var list = new SearchPointController.SearchPointContainerList();
        // While チャプター is 1 (a new game) and again at 3 (its ending), setting it on first.
        foreach (var (chapter, next) in new[] { (1, 2), (3, 4) })
        {
            var container = new SearchPointController.SearchPointContainer
            {
                target = Node(point.transform, "Chapter" + chapter),
                scenarioLabel = "Scenario_001",
                procTrigger = GameDefine.ACTIVATE_TYPE.AUTO,
                destinationData = new SearchPointController.DestinationAreaData(),
                compareList = new SearchPointController.CompareDataList(),
                beginOperateVariableList = new SearchPointController.OperateVariableList(),
            };
            container.compareList.Add(new SearchPointController.CompareData { valueName = "チャプター", operation = SearchPointController.CompareData.OPERATION.EQUAL, value = chapter });
            container.beginOperateVariableList.Add(new SearchPointController.OperateVariable { valueName = "チャプター", operation = SearchPointController.OperateVariable.OPERATION.ASSIGN, value = next });
            list.Add(container);
        }
        Host.Set(sp, "searchPointContainerList", list);
        var ctrl = map.AddComponent<SearchMapController>();
        Host.Set(ctrl, "initialPoint", initial.transform);
        // The camera is limited to the box from (-10, -5) to (10, 5), which is 20 by 10 units.
        Host.Set(ctrl, "cameraMoveLimit", new SearchMapController.CameraMoveLimit { leftBottom = new Vector2(-10, -5), rightTop = new Vector2(10, 5) });
        // The map has no enemy pop points and an empty environment sound name.
        Host.Set(ctrl, "enemyPopPointList", new List<Transform>());
        Host.Set(ctrl, "environmentSound", string.Empty);
        return map;
    }

    static GameObject AdvCharaPrefab()
    {
        var chara = Host.Prefab("Chara_ADV_01");
        // The ADV character is a Body with a sorting group and an Animator, plus a Sprite child
        // under it.
        var body = Node(chara.transform, "Body", typeof(SortingGroup), typeof(Animator));
        Node(body.transform, "Sprite", typeof(SpriteRenderer));
        body.AddComponent<AdvCharaAnimatorController>();
        chara.AddComponent<AdvCharaController>();
        return chara;
    }

    static GameObject SearchCharaPrefab()
    {
        var chara = Host.Prefab("Chara_Search_01");
        chara.AddComponent<SortingGroup>();
        var motion = Node(chara.transform, "Motion", typeof(MotionVoiceController));
        // One rig per motion state; the motion controller shows the rig of the current state.
        foreach (GameDefine.SEARCH_CHARA_MOTION_STATE state in Enum.GetValues(typeof(GameDefine.SEARCH_CHARA_MOTION_STATE)))
        {
            // NONE gets no rig. Every other state gets a Body_ node with a sprite, a bone_focus
            // child and its motion_state set.
            if (state == GameDefine.SEARCH_CHARA_MOTION_STATE.NONE) continue;
            var body = Node(motion.transform, "Body_" + state, typeof(Animator));
            Node(body.transform, "Sprite", typeof(SpriteRenderer));
            Node(body.transform, "bone_focus");
            Host.Set(body.AddComponent<SearchCharaAnimatorController>(), "motion_state", state);
        }
        motion.AddComponent<SearchCharaMotionController>();
        Node(chara.transform, "QuestionMark", typeof(SpriteRenderer)).AddComponent<QuestionMarkController>();
        // The use-item mark has a PingPongMover and an Icon sprite assigned to its controller's
        // itemIcon.
        var mark = Node(chara.transform, "UseItemMark", typeof(PingPongMover));
        Host.Set(mark.AddComponent<UseItemMarkController>(), "itemIcon", Add<SpriteRenderer>(mark.transform, "Icon"));
        chara.AddComponent<CharaOperationController>();
        var ctrl = chara.AddComponent<SearchCharaController>();
        // The actor is fixed to IKOMA, and the character gets a default CharacterParameter.
        Host.Set(ctrl, "actor", GameDefine.ACTOR.IKOMA);
        Host.Set(ctrl, "charaParam", new CharacterParameter());
        // Body and search interaction each use their own BoxCollider2D child.
        Host.Set(ctrl, "bodyInteractionCtrl", Node(chara.transform, "BodyCollider", typeof(BoxCollider2D)).AddComponent<InteractionColliderController>());
        Host.Set(ctrl, "searchInteractionCtrl", Node(chara.transform, "SearchCollider", typeof(BoxCollider2D)).AddComponent<InteractionColliderController>());
        Host.Set(ctrl, "menuPopPosition", Node(chara.transform, "MenuPos").transform);
        // No rows are given, so the handy light list is empty.
        Host.Set(ctrl, "handyLightAssignDataList", Rows(typeof(SearchCharaController), "HandyLightAssignData"));
        // GetComponent returns the Light2D that Node just added.
        Host.Set(ctrl, "globalCharaLight", Node(chara.transform, "GlobalLight", typeof(Light2D)).GetComponent<Light2D>());
        return chara;
    }

    // ---- helpers ----

    /// <summary>A child GameObject (a prefab node, entering the scene with its parent) with the given components.</summary>
    public static GameObject Node(Transform parent, string name, params Type[] components)
    {
        var go = Host.Prefab(name);
        // Passing false keeps the node's local position, rotation and scale instead of its world
        // ones. Components are then added in the order given.
        go.transform.SetParent(parent, false);
        foreach (var c in components) go.AddComponent(c);
        return go;
    }

    /// <summary>A ScrollRect whose content child has the given components.</summary>
    public static GameObject Scroll(Transform parent, string name, params Type[] contentComponents)
    {
        var go = Node(parent, name, typeof(ScrollRect));
        var content = Node(go.transform, "Content", typeof(RectTransform));
        foreach (var c in contentComponents) content.AddComponent(c);
        // The ScrollRect's content is wired to the Content child's RectTransform.
        go.GetComponent<ScrollRect>().content = content.GetComponent<RectTransform>();
        return go;
    }

    public static T Add<T>(Transform parent, string name, params Type[] siblings) where T : Component
    {
        // The sibling components are added first, and T is added last.
        return Node(parent, name, siblings).AddComponent<T>();
    }

    /// <summary>A list of a (possibly private) nested serializable row type, each row's fields set by name.</summary>
    static IList Rows(Type owner, string nested, params Dictionary<string, object>[] rows)
    {
        // GetNestedType is asked for both public and non-public nested types. CreateInstance(type,
        // true) also accepts a non-public constructor. With no rows, the result is an empty list
        // of that row type.
        var type = owner.GetNestedType(nested, BindingFlags.Public | BindingFlags.NonPublic);
        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
        foreach (var row in rows)
        {
            var item = Activator.CreateInstance(type, true);
            foreach (var kv in row) Host.Set(item, kv.Key, kv.Value);
            list.Add(item);
        }
        return list;
    }
}
