/*
 * Builds the Extra scene in code for the tests to boot into. RegisterPrefabs registers the album
 * gimmick together with the in-game prefabs, and it must run before GameRun.Boot. Register hands
 * Host a factory for SceneName.Extra. The factory builds the whole hierarchy under an inactive
 * root, wires each component's serialized fields by name through Host.Set, and activates the root
 * only at the end. ExtraManager is added last, once the menu, panels, music controller and gallery
 * player it receives already exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alriria;
using Cymemex.Framework.Localize;
using Cymemex.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Extra scene as the editor would have set it up: the manager with its gallery player, the
/// menu of two buttons (gallery, endings), the gallery and ending panels with their thumbnail
/// prefab and layouts, the music player, and the in-game parts (as InGameScene builds them) that
/// the gallery player drives, with the map and character an ending starts from.
/// </summary>
public static class ExtraScene
{
    /// <summary>
    /// The gallery lays these ids out in one line, so all three thumbnails share a row.
    /// </summary>
    public static readonly int[] StillIds = { 1, 2, 3 };
    /// <summary>
    /// The endings use two lines, so each row holds one thumbnail.
    /// </summary>
    public static readonly int[] EndingIds = { 1, 2 };

    public const string AlbumGimmick = "Gimmick_Album";

    /// <summary>
    /// The prefabs the Extra scene loads (call before GameRun.Boot): the still-switching gimmick the
    /// stills name, whose still animator plays "AlbumNN" on layer 1, and the map and characters an
    /// ending starts with.
    /// </summary>
    public static void RegisterPrefabs()
    {
        // The map and characters an ending starts with come from the in-game prefabs.
        InGameScene.RegisterPrefabs();
        var gimmick = Host.Prefab(AlbumGimmick);
        var still = Host.Prefab("Still");
        still.transform.SetParent(gimmick.transform, false);
        still.AddComponent<Animator>();
        still.AddComponent<StillAnimatorController>();
        gimmick.AddComponent<BackgroundScrollController>();
        var data = ScriptableObject.CreateInstance<GimmickAnimationData>();
        // This makes three entries on layer 1 whose label and state name match. The D2 format pads
        // the index, so i = 0 gives "Album00" and i = 2 gives "Album02".
        data.animationDataList = Enumerable.Range(0, 3).Select(i => new AnimationData { actor = GameDefine.ACTOR.NONE, label = $"Album{i:D2}", layerIdx = 1, stateName = $"Album{i:D2}" }).ToList();
        Add<AnimationOnlyGimmickController>(gimmick, ("animationData", data));
        Host.RegisterResource(AlbumGimmick, gimmick);
    }

    /// <summary>
    /// Gives the object a parent only when one is passed, keeping its local transform, and adds the
    /// listed components in order; with a null parent it is a root object.
    /// </summary>
    public static GameObject Child(Transform parent, string name, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// Fields are written through Host.Set only after AddComponent returns. On an active object
    /// Unity runs Awake inside AddComponent, before these values exist, whereas under the inactive
    /// root Awake waits until the root is activated.
    /// </summary>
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
            // The gallery panel gets a scroll view whose content is sized 600 by 300 and set as
            // the ScrollRect's content before the scroll controller is added.
            var gallery = Panel<GalleryPanelInputController, GalleryPanelController>(ui.transform, "GalleryPanel", StillIds, 1);
            var scroll = Child(gallery.transform, "Scroll", typeof(ScrollRect));
            var content = Child(scroll.transform, "Content", typeof(RectTransform));
            ((RectTransform)content.transform).sizeDelta = new Vector2(600, 300);
            scroll.GetComponent<ScrollRect>().content = (RectTransform)content.transform;
            Host.Set(gallery, "scrollController", scroll.AddComponent<GalleryScrollController>());
            var ending = Panel<EndingPanelInputController, EndingPanelController>(ui.transform, "EndingPanel", EndingIds, 2);
            // These are the ending panel's detail picture, title and text; the two text parts read
            // from separate localize sheets.
            Host.Set(ending, "detailImage", Child(ending.transform, "DetailImage", typeof(Image)).GetComponent<Image>());
            Host.Set(ending, "detailTitle", Add<STMLocalizeText>(Child(ending.transform, "DetailTitle"), ("sheetName", "LocalizeData_ending_title")));
            Host.Set(ending, "detailText", Add<STMLocalizeText>(Child(ending.transform, "DetailText"), ("sheetName", "LocalizeData_ending_text")));
            // The music room gets its Name text and input controller here; its ExtraBGMController
            // is added below, when ExtraManager is wired.
            var bgm = Child(ui.transform, "BGM");
            Child(bgm.transform, "Name", typeof(STMLocalizeText));
            bgm.AddComponent<ExtraBGMInputController>();

            var player = Add<GalleryPlayController>(root,
                ("leftArrow", Child(ui.transform, "LeftArrow")), ("rightArrow", Child(ui.transform, "RightArrow")),
                ("endingEntryData", EndingEntryData()));
            InGameParts(root.transform, player);
            Add<ExtraManager>(root,
                ("extraMenuController", menu), ("galleryPanelController", gallery), ("endingPanelController", ending),
                ("extraBGMController", bgm.AddComponent<ExtraBGMController>()),
                ("extraCanvasGroup", ui.GetComponent<CanvasGroup>()),
                ("blackOverlay", Child(root.transform, "BlackOverlay", typeof(CanvasGroup)).GetComponent<CanvasGroup>()));
            // Waking the root runs Awake and OnEnable on everything built above, now that it is
            // fully wired.
            root.SetActive(true);
        });
    }

    /// <summary>Where an ending starts: MAP_001 with Ikoma, the data set's map and character.</summary>
    static NewGameParameter EndingEntryData()
    {
        // Holds the first playable actor and the destination map an ending opens with.
        var data = ScriptableObject.CreateInstance<NewGameParameter>();
        data.firstPlayableActor = GameDefine.ACTOR.IKOMA;
        data.fistIntoMapData = new SearchPointController.DestinationAreaData { destinationMapName = "MAP_001" };
        return data;
    }

    static ExtraMenuController Menu(Transform parent)
    {
        var menu = Child(parent, "ExtraMenu");
        var cursor = Child(menu.transform, "Cursor", typeof(CursorCtrl));
        var layout = ScriptableObject.CreateInstance<MenuButtonLayoutData>();
        // The focus, unfocused and disabled colours are shared by both buttons, with a single
        // TYPE1 layout entry of sizes 40 and 30.
        layout.focusColor = "#FFFFFF"; layout.focusOutColor = "#989898"; layout.disableColor = "#404040";
        layout.layoutDataList = new List<MenuButtonData> { new MenuButtonData { type = MenuButtonData.MENU_BUTTON_TYPE.TYPE1, focsuSize = 40, focsuOutSize = 30 } };
        // The buttons are made in order, GALLERY then ENDING, as children of the cursor object.
        // Each is named after its type and gets front text, a shadow text and a blur image.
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
        // Rows are ids.Length / lines in integer division, so 3 / 1 gives 3 for the gallery and 2
        // / 2 gives 1 for the endings. Each thumbnail sits 200 further along x and is turned 5
        // more, so the third is at x 400 with angle 10.
        layout.row = ids.Length / lines; layout.line = lines; layout.focusSize = 1f; layout.focusOutSize = 0.8f;
        layout.layoutDataList = ids.Select((id, i) => new LayoutData { id = id, pos = new Vector2(i * 200, 0), angle = i * 5 }).ToList();
        panel.AddComponent<TInput>();
        return Add<TPanel>(panel, ("thumbnailPrefab", ThumbnailPrefab()), ("layoutData", layout));
    }

    static GameObject ThumbnailPrefab()
    {
        // Each call makes a new prefab whose Blur, Image, MovieIcon and HalfGray children each
        // carry an Image, wired into ExtraThumbnalButton's fields under the names shown.
        var prefab = Host.Prefab("Thumbnail");
        Image Img(string n) { var go = Host.Prefab(n); go.transform.SetParent(prefab.transform, false); return go.AddComponent<Image>(); }
        var blur = Img("Blur").gameObject.AddComponent<BlurUiController>();
        Add<ExtraThumbnalButton>(prefab, ("thumbnal", Img("Image")), ("blurUi", blur), ("movieIcon", Img("MovieIcon")), ("halfGlay", Img("HalfGray")));
        return prefab;
    }

    /// <summary>The in-game parts the gallery player initializes and drives.</summary>
    static void InGameParts(Transform root, GalleryPlayController player)
    {
        // InGameScene.Parts builds the search, adv, inventory and cursor managers under the root,
        // and each one is then set on the gallery player.
        var (search, adv, inventory, cursor) = InGameScene.Parts(root);
        Host.Set(player, "advMngr", adv);
        Host.Set(player, "searchMngr", search);
        Host.Set(player, "inventoryMngr", inventory);
        Host.Set(player, "cursorMngr", cursor);
    }
}
