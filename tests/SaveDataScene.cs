/*
 * Builds the SaveData scene in code, fills each component's private fields with Host.Set, and
 * registers the result as that scene so Core can change to it. Open registers, changes scene and
 * steps until the list takes input. Manager and Slots search the live scene on every read.
 */
using System.Collections.Generic;
using System.Linq;
using Alriria;
using Cymemex.Framework;
using Cymemex.UI;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The SaveData scene as the editor would set it up: the manager and its panel with the slot
/// list (slot prefab, cursor, open/close animation, scroll), the title's slot menu (Load, Delete)
/// and the load and delete dialogs (Yes, No).
/// </summary>
public static class SaveDataScene
{
    /// <summary>
    /// This is null until the scene is built; Open's wait tests the active scene first, so the
    /// &amp;&amp; stops before Slots would use it.
    /// </summary>
    public static SaveDataManager Manager => Object.FindObjectOfType<SaveDataManager>();

    /// <summary>The ten slots of the list, in slot order.</summary>
    public static List<SaveSlotButton> Slots =>
        Manager.GetComponentInChildren<CursorCtrl>(true).GetComponentsInChildren<SaveSlotButton>(true).ToList();

    /// <summary>Registers the scene and changes to it as the title does; steps until the list takes input.</summary>
    public static void Open()
    {
        // Registration must come before ChangeScene, since Build is what creates the scene's
        // content.
        Host.RegisterScene(SceneName.SaveData, Build);
        Core.I.ChangeScene(SceneName.SaveData);
        // The list counts as ready when the scene is active, ten slot buttons exist, the first
        // slot's first child is active and the list's own cursor Image is enabled.
        Xunit.Assert.True(Host.StepUntil(() => Host.ActiveScene == SceneName.SaveData && Slots.Count == 10
            && Slots[0].transform.GetChild(0).gameObject.activeSelf && Manager.GetComponentInChildren<SaveSlotController>().GetComponent<Image>().enabled),
            "the slot list did not open");
        Xunit.Assert.Empty(Host.Exceptions);
    }

    /// <summary>Presses and releases a key, each seen on the next frame, then lets the UI settle.</summary>
    public static void Press(ButtonControl key, int settle = 30) { GameRun.Tap(key, settle); }

    static void Build()
    {
        var root = new GameObject("SaveDataManager");
        // The root is kept inactive while wiring, so the components' Awake and OnEnable run only
        // once every field set below is in place.
        root.SetActive(false);
        var panelObj = Child(root, "SaveDataPanel");
        var panel = panelObj.AddComponent<SaveDataPanelController>();
        Host.Set(root.AddComponent<SaveDataManager>(), "saveDataPanelController", panel);
        var canvas = Child(panelObj, "Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasGroup>();

        // スロット一覧：カーソル画像は一覧自身のImage
        var list = Child(canvas, "SaveSlots");
        list.AddComponent<SaveSlotInputController>();
        var slots = list.AddComponent<SaveSlotController>();
        list.AddComponent<Image>();
        Host.Set(panel, "saveSlotController", slots);
        // This CursorCtrl is created before those of the slot menu and the dialogs, so it is the
        // one Slots finds first through GetComponentInChildren.
        Child(list, "Slots").AddComponent<CursorCtrl>();
        Child(list, "SlotAnim").AddComponent<SlotAnimController>();
        var scrollObj = Child(list, "Scroll");
        scrollObj.AddComponent<ScrollRect>().content = Child(scrollObj, "Content").AddComponent<RectTransform>();
        Host.Set(slots, "saveSlotPrefab", SlotPrefab());
        Host.Set(slots, "scrollController", scrollObj.AddComponent<SaveSlotScrollController>());
        Host.Set(slots, "cursorUi", list.AddComponent<BlurUiController>());

        // タイトルから呼ばれたときのメニュー
        var menuRoot = Child(canvas, "SlotMenus");
        Host.Set(panel, "slotMenuRoot", menuRoot.transform);
        var menuObj = Child(menuRoot, "OutGameMenu");
        menuObj.AddComponent<SlotMenuInputController>();
        // Only the title's menu type is built, so the scene serves the flow from the title, with
        // Load and Delete and no save entry.
        Host.Set(menuObj.AddComponent<SlotMenuController>(), "type", SlotMenuController.MENU_TYPE.OUT_GAME);
        var menuCursor = Child(menuObj, "Cursor");
        menuCursor.AddComponent<CursorCtrl>();
        // Load comes first and Delete second, so one Down from the first entry reaches Delete.
        MenuButton(menuCursor, SlotMenuButton.BUTTON_TYPE.LOAD, "ロード");
        MenuButton(menuCursor, SlotMenuButton.BUTTON_TYPE.DELETE, "削除");

        var dialogs = Child(canvas, "SlotDialogs");
        Host.Set(panel, "slotDialogController", dialogs.AddComponent<SlotDialogController>());
        // One dialog is built for each action the title menu offers: loading out-game and
        // deleting.
        Dialog(dialogs, SlotDialog.DIALOG_TYPE.LOAD_FOR_OUTGAME);
        Dialog(dialogs, SlotDialog.DIALOG_TYPE.DELETE);

        root.SetActive(true);
    }

    /// <summary>
    /// Builds the slot template: the slotNo, date and playTime texts, then the thumbnail and
    /// noiseImage Images, all under Root. Tests rely on this order when they index a slot's texts
    /// as number, date and play time, and its first Image as the thumbnail.
    /// </summary>
    static GameObject SlotPrefab()
    {
        var prefab = Host.Prefab("SaveSlot");
        var slot = prefab.AddComponent<SaveSlotButton>();
        var body = Child(prefab, "Root");
        Host.Set(slot, "rootTransform", body.transform);
        foreach (var name in new[] { "slotNo", "date", "playTime" }) Host.Set(slot, name, Child(body, name).AddComponent<SuperTextMesh>());
        foreach (var name in new[] { "thumbnail", "noiseImage" }) Host.Set(slot, name, Child(body, name).AddComponent<Image>());
        return prefab;
    }

    static void MenuButton(GameObject parent, SlotMenuButton.BUTTON_TYPE type, string label)
    {
        var go = Child(parent, type.ToString());
        var button = go.AddComponent<SlotMenuButton>();
        Host.Set(button, "type", type);
        var blur = Child(go, "Blur");
        blur.AddComponent<Image>();
        Host.Set(button, "blurUi", blur.AddComponent<BlurUiController>());
        // Front is added before Shadow, so the first SuperTextMesh under a button is its label.
        var front = Child(go, "Front").AddComponent<SuperTextMesh>();
        front.text = label;
        Host.Set(button, "frontText", front);
        Host.Set(button, "dropShadowText", Child(go, "Shadow").AddComponent<SuperTextMesh>());
        // Each button gets its own layout asset, with three colours, a one-second blur and a
        // single TYPE1 size entry (40 focused, 32 unfocused).
        var layout = ScriptableObject.CreateInstance<MenuButtonLayoutData>();
        layout.focusColor = "#ffffff";
        layout.focusOutColor = "#989898";
        layout.disableColor = "#404040";
        layout.blurDuration = 1f;
        layout.blurMinTransmittance = 0.2f;
        layout.layoutDataList = new List<MenuButtonData> { new MenuButtonData { type = MenuButtonData.MENU_BUTTON_TYPE.TYPE1, focsuSize = 40, focsuOutSize = 32 } };
        Host.Set(button, "layoutData", layout);
    }

    /// <summary>
    /// Builds one dialog: an Animator and a CursorCtrl whose children are CONFILM first and CANCEL
    /// second, so one Right press moves from confirm to cancel.
    /// </summary>
    static void Dialog(GameObject parent, SlotDialog.DIALOG_TYPE type)
    {
        var go = Child(parent, type.ToString());
        var dialog = go.AddComponent<SlotDialog>();
        Host.Set(dialog, "type", type);
        Host.Set(dialog, "animator", go.AddComponent<Animator>());
        var cursor = Child(go, "Buttons");
        Host.Set(dialog, "cursorCtrl", cursor.AddComponent<CursorCtrl>());
        foreach (var buttonType in new[] { DialogButton.BUTTON_TYPE.CONFILM, DialogButton.BUTTON_TYPE.CANCEL })
        {
            var b = Child(cursor, buttonType.ToString());
            var button = b.AddComponent<DialogButton>();
            Host.Set(button, "type", buttonType);
            Host.Set(button, "animator", b.AddComponent<Animator>());
            Host.Set(button, "text", Child(b, "Text").AddComponent<SuperTextMesh>());
            // Each focus state is a Transform that holds one Image and is handed to the button as
            // that Transform.
            foreach (var name in new[] { "rootFocusObj", "rootFocusOutObj" })
            {
                var images = Child(b, name);
                Child(images, "Image").AddComponent<Image>();
                Host.Set(button, name, images.transform);
            }
        }
    }

    /// <summary>
    /// Host.Prefab creates the object, and worldPositionStays false keeps its local position under
    /// the new parent rather than its world one.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var go = Host.Prefab(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
