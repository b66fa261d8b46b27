using System;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using Alriria;
using Cymemex.Framework.Localize;
using Cymemex.PostProcess;
using Cymemex.UI;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// The Extra scene as the editor would have set it up: the manager with its gallery player, the
/// menu of two buttons (gallery, endings), the gallery and ending panels with their thumbnail
/// prefab and layouts, the music player, and the in-game managers the gallery player drives.
/// </summary>
public static class ExtraScene
{
    public static readonly int[] StillIds = { 1, 2, 3 };
    public static readonly int[] EndingIds = { 1, 2 };

    public const string AlbumGimmick = "Gimmick_Album";

    /// <summary>The still-switching gimmick the stills name: its still animator plays "AlbumNN" on layer 1.</summary>
    public static void RegisterAlbumGimmick()
    {
        var gimmick = Host.Prefab(AlbumGimmick);
        var still = Host.Prefab("Still");
        still.transform.SetParent(gimmick.transform, false);
        still.AddComponent<Animator>();
        still.AddComponent<StillAnimatorController>();
        gimmick.AddComponent<BackgroundScrollController>();
        var data = ScriptableObject.CreateInstance<GimmickAnimationData>();
        data.animationDataList = Enumerable.Range(0, 3).Select(i => new AnimationData { actor = GameDefine.ACTOR.NONE, label = $"Album{i:D2}", layerIdx = 1, stateName = $"Album{i:D2}" }).ToList();
        Add<AnimationOnlyGimmickController>(gimmick, ("animationData", data));
        Host.RegisterResource(AlbumGimmick, gimmick);
    }

    public static GameObject Child(Transform parent, string name, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        var c = go.AddComponent<T>();
        foreach (var (field, value) in fields) Host.Set(c, field, value);
        return c;
    }

    public static void Register()
    {
        Host.RegisterScene(SceneName.Extra, () =>
        {
            // Built inactive, then woken at once, as a scene's objects wake after it has loaded.
            var root = Child(null, "ExtraManager");
            root.SetActive(false);
            var ui = Child(root.transform, "ExtraUI", typeof(CanvasGroup));
            var menu = Menu(ui.transform);
            var gallery = Panel<GalleryPanelInputController, GalleryPanelController>(ui.transform, "GalleryPanel", StillIds, 1);
            var scroll = Child(gallery.transform, "Scroll", typeof(ScrollRect));
            var content = Child(scroll.transform, "Content", typeof(RectTransform));
            ((RectTransform)content.transform).sizeDelta = new Vector2(600, 300);
            scroll.GetComponent<ScrollRect>().content = (RectTransform)content.transform;
            Host.Set(gallery, "scrollController", scroll.AddComponent<GalleryScrollController>());
            var ending = Panel<EndingPanelInputController, EndingPanelController>(ui.transform, "EndingPanel", EndingIds, 2);
            Host.Set(ending, "detailImage", Child(ending.transform, "DetailImage", typeof(Image)).GetComponent<Image>());
            Host.Set(ending, "detailTitle", Add<STMLocalizeText>(Child(ending.transform, "DetailTitle"), ("sheetName", "LocalizeData_ending_title")));
            Host.Set(ending, "detailText", Add<STMLocalizeText>(Child(ending.transform, "DetailText"), ("sheetName", "LocalizeData_ending_text")));
            var bgm = Child(ui.transform, "BGM");
            Child(bgm.transform, "Name", typeof(STMLocalizeText));
            bgm.AddComponent<ExtraBGMInputController>();

            var player = Add<GalleryPlayController>(root,
                ("leftArrow", Child(ui.transform, "LeftArrow")), ("rightArrow", Child(ui.transform, "RightArrow")),
                ("endingEntryData", ScriptableObject.CreateInstance<NewGameParameter>()));
            InGameParts(root.transform, player);
            Add<ExtraManager>(root,
                ("extraMenuController", menu), ("galleryPanelController", gallery), ("endingPanelController", ending),
                ("extraBGMController", bgm.AddComponent<ExtraBGMController>()),
                ("extraCanvasGroup", ui.GetComponent<CanvasGroup>()),
                ("blackOverlay", Child(root.transform, "BlackOverlay", typeof(CanvasGroup)).GetComponent<CanvasGroup>()));
            root.SetActive(true);
        });
    }

    static ExtraMenuController Menu(Transform parent)
    {
        var menu = Child(parent, "ExtraMenu");
        var cursor = Child(menu.transform, "Cursor", typeof(CursorCtrl));
        var layout = ScriptableObject.CreateInstance<MenuButtonLayoutData>();
        layout.focusColor = "#FFFFFF"; layout.focusOutColor = "#989898"; layout.disableColor = "#404040";
        layout.layoutDataList = new List<MenuButtonData> { new MenuButtonData { type = MenuButtonData.MENU_BUTTON_TYPE.TYPE1, focsuSize = 40, focsuOutSize = 30 } };
        foreach (var type in new[] { ExtraMenuButton.BUTTON_TYPE.GALLERY, ExtraMenuButton.BUTTON_TYPE.ENDING })
        {
            var button = Child(cursor.transform, type.ToString(), typeof(Animator));
            var front = Child(button.transform, "Text", typeof(SuperTextMesh)).GetComponent<SuperTextMesh>();
            front.text = type.ToString();
            Add<ExtraMenuButton>(button, ("type", type), ("layoutData", layout), ("frontText", front),
                ("dropShadowText", Child(button.transform, "Shadow", typeof(SuperTextMesh)).GetComponent<SuperTextMesh>()),
                ("blurUi", Child(button.transform, "Blur", typeof(Image), typeof(BlurUiController)).GetComponent<BlurUiController>()));
        }
        menu.AddComponent<ExtraMenuInputController>();
        return menu.AddComponent<ExtraMenuController>();
    }

    /// <summary>A panel: its input, a cursor for the thumbnails, the thumbnail prefab and a layout of ids in rows.</summary>
    static TPanel Panel<TInput, TPanel>(Transform parent, string name, int[] ids, int lines) where TInput : Component where TPanel : Component
    {
        var panel = Child(parent, name);
        Child(panel.transform, "Cursor", typeof(CursorCtrl));
        var layout = ScriptableObject.CreateInstance<ThumbnalLayoutData>();
        layout.row = ids.Length / lines; layout.line = lines; layout.focusSize = 1f; layout.focusOutSize = 0.8f;
        layout.layoutDataList = ids.Select((id, i) => new LayoutData { id = id, pos = new Vector2(i * 200, 0), angle = i * 5 }).ToList();
        panel.AddComponent<TInput>();
        return Add<TPanel>(panel, ("thumbnailPrefab", ThumbnailPrefab()), ("layoutData", layout));
    }

    static GameObject ThumbnailPrefab()
    {
        var prefab = Host.Prefab("Thumbnail");
        Image Img(string n) { var go = Host.Prefab(n); go.transform.SetParent(prefab.transform, false); return go.AddComponent<Image>(); }
        var blur = Img("Blur").gameObject.AddComponent<BlurUiController>();
        Add<ExtraThumbnalButton>(prefab, ("thumbnal", Img("Image")), ("blurUi", blur), ("movieIcon", Img("MovieIcon")), ("halfGlay", Img("HalfGray")));
        return prefab;
    }

    /// <summary>The in-game managers the gallery player initializes and drives, with the objects they look up.</summary>
    static void InGameParts(Transform root, GalleryPlayController player)
    {
        // Cameras: the search camera (moved by its rig, with blur, vignette, letter box and light),
        // the adventure camera with its effects, and the gimmick camera.
        var rig = Child(root, "SearchCameraRig");
        var search_cam = Child(rig.transform, "SearchCamera", typeof(Camera));
        Effects(search_cam, typeof(DepthOfField), typeof(Vignette));
        Child(search_cam.transform, "LetterBox", typeof(CanvasGroup));
        Child(search_cam.transform, "HidingLight", typeof(Light2D));
        search_cam.AddComponent<SearchCameraController>();
        var adv_cam = Child(root, "AdvCamera", typeof(Camera), typeof(CameraShakeEffect));
        Effects(adv_cam, typeof(Vignette), typeof(ChromaticAberration), typeof(TelevisionEffect), typeof(CentralLineEffect), typeof(SaturationEffect), typeof(SepiaEffect));
        adv_cam.AddComponent<AdvCameraController>();
        var gimmick_cam = Child(root, "GimmickCamera");
        gimmick_cam.tag = "Gimmick";
        gimmick_cam.AddComponent<Camera>();
        gimmick_cam.AddComponent<CameraShakeEffect>();

        // The adventure part: gimmicks, pause dialog, portraits, background, transition, item box,
        // telephone screen and the message boxes under its UI root.
        var adv = Child(root, "AdvManager");
        Child(adv.transform, "GimmickManager", typeof(GimmickManager));
        var pause = Child(adv.transform, "Pause", typeof(CanvasGroup), typeof(Canvas));
        var dialog = Child(pause.transform, "PauseDialog", typeof(Animator));
        var dialog_cursor = Child(dialog.transform, "Cursor", typeof(CursorCtrl));
        var yes = Child(dialog_cursor.transform, "Yes", typeof(Animator));
        Add<DialogButton>(yes, ("rootFocusObj", Child(yes.transform, "Focus", typeof(Image)).transform),
            ("rootFocusOutObj", Child(yes.transform, "FocusOut", typeof(Image)).transform),
            ("animator", yes.GetComponent<Animator>()), ("text", Child(yes.transform, "Text", typeof(SuperTextMesh)).GetComponent<SuperTextMesh>()));
        Add<PauseDialog>(dialog, ("cursorCtrl", dialog_cursor.GetComponent<CursorCtrl>()), ("animator", dialog.GetComponent<Animator>()));
        pause.AddComponent<PauseSystemController>();
        var portrait = Child(adv.transform, "Portrait", typeof(AdvPortraitController)).GetComponent<AdvPortraitController>();
        var bg = Child(adv.transform, "Background");
        var background = Add<BackgroundController>(bg, ("bgImage", Child(bg.transform, "Bg", typeof(Image)).GetComponent<Image>()),
            ("frontImage", Child(bg.transform, "Front", typeof(Image)).GetComponent<Image>()),
            ("dissolveFrontImage", Child(bg.transform, "DissolveFront", typeof(Image)).GetComponent<Image>()));
        var fade = Child(adv.transform, "Transition", typeof(Image));
        Add<TransitionController>(fade, ("fadeImage", fade.GetComponent<Image>()));
        Child(adv.transform, "ItemBox", typeof(CanvasGroup), typeof(Image), typeof(AdvItemBoxController));
        Add<TelephoneScreenController>(Child(adv.transform, "TelephoneScreen"), ("telephoneScreen", Child(adv.transform, "Telephone")),
            ("advPortraitCtrl", portrait), ("advBackgroundCtrl", background));
        var adv_ui = Child(adv.transform, "AdvUI");
        var streaming = Child(adv_ui.transform, "Streaming", typeof(CanvasGroup));
        var chat = Child(streaming.transform, "ChatBox");
        chat.SetActive(false);
        chat.AddComponent<ChatBoxController>();
        streaming.AddComponent<StreamingUIController>();
        Child(adv_ui.transform, "Recording", typeof(CanvasGroup), typeof(RecordingUIController));
        Child(adv_ui.transform, "TelephoneUI", typeof(CanvasGroup), typeof(TelephoneUIController));
        Child(adv_ui.transform, "AllowSkip", typeof(CanvasGroup), typeof(AllowSkipUIController));
        MessageBox<MessageBoxController>(adv_ui.transform, "MessageBox");
        MessageBox<ShortMessageBoxController>(adv_ui.transform, "ShortMessageBox");
        var adv_mngr = Add<AdvManager>(adv, ("advUIRoot", adv_ui.transform));

        var search = Child(root, "SearchManager", typeof(SearchManager));

        // The inventory (its menu and detail view) and the cursor on its canvas.
        var inventory = Child(root, "Inventory", typeof(Canvas), typeof(InventoryInputController));
        Child(inventory.transform, "Detail", typeof(CanvasGroup), typeof(DetailViewController));
        var inventory_menu = Child(inventory.transform, "Menu", typeof(CanvasGroup), typeof(InventoryInputController), typeof(InventoryMenuController));
        var inventory_mngr = Add<InventoryManager>(inventory, ("menuCtrl", inventory_menu.GetComponent<InventoryMenuController>()),
            ("listCtrlList", Rows(typeof(InventoryManager), "MenuTarget", 0)));
        var cursor_canvas = Child(root, "CursorCanvas", typeof(Canvas), typeof(CanvasScaler));
        cursor_canvas.GetComponent<Canvas>().worldCamera = adv_cam.GetComponent<Camera>();
        var cursor = Child(cursor_canvas.transform, "Cursor", typeof(RectTransform), typeof(CircleCollider2D));
        Add<CursorController>(cursor, ("cursorImg", Child(cursor.transform, "Normal", typeof(Image)).GetComponent<Image>()),
            ("tappableCursorImg", Child(cursor.transform, "Tappable", typeof(Image)).GetComponent<Image>()),
            ("itemGrabCursorImg", Child(cursor.transform, "Grab", typeof(Image)).GetComponent<Image>()),
            ("itemIcon", Child(cursor.transform, "ItemIcon", typeof(Image)).GetComponent<Image>()),
            ("lightCursor", Child(cursor.transform, "Light")));
        var cursor_mngr = cursor_canvas.AddComponent<CursorManager>();

        Host.Set(player, "advMngr", adv_mngr);
        Host.Set(player, "searchMngr", search.GetComponent<SearchManager>());
        Host.Set(player, "inventoryMngr", inventory_mngr);
        Host.Set(player, "cursorMngr", cursor_mngr);
    }

    static void Effects(GameObject camera, params Type[] effects)
    {
        var profile = Child(camera.transform, "Volume", typeof(Volume)).GetComponent<Volume>().profile;
        foreach (var t in effects) profile.components.Add((VolumeComponent)ScriptableObject.CreateInstance(t));
    }

    static void MessageBox<T>(Transform parent, string name) where T : BaseMessageBoxController
    {
        var box = Child(parent, name, typeof(CanvasGroup));
        Child(box.transform, "Text", typeof(SuperTextMesh));
        Child(box.transform, "WaitIcon", typeof(Animator), typeof(WaitIconController));
        var plate = Child(box.transform, "NamePlate");
        Child(plate.transform, "Name", typeof(SuperTextMesh));
        var option = Child(box.transform, "AutoPlay");
        var rows = Rows(typeof(MessageOptionController), "OptionData", 2);
        Host.Set(rows[1], "isEnable", true);
        Add<MessageOptionController>(option, ("bg", Child(option.transform, "Bg", typeof(Image)).GetComponent<Image>()),
            ("iconImg", Child(option.transform, "Icon", typeof(Image)).GetComponent<Image>()),
            ("stmTxt", Child(option.transform, "Label", typeof(SuperTextMesh)).GetComponent<SuperTextMesh>()), ("optionDataList", rows));
        Add<T>(box, ("namePlateCtrl", plate.AddComponent<NamePlateController>()), ("autoPlayCtrl", option.GetComponent<MessageOptionController>()));
    }

    /// <summary>A list of count new rows of a (possibly private) nested serializable type.</summary>
    static IList Rows(Type owner, string nested, int count)
    {
        var type = owner.GetNestedType(nested, BindingFlags.Public | BindingFlags.NonPublic);
        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
        for (int i = 0; i < count; i++) list.Add(Activator.CreateInstance(type, true));
        return list;
    }
}
