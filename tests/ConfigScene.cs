/*
 * Builds the Config scene's object tree for tests and drives it frame by frame. Open boots the
 * game, waits for Splash, lets a caller adjust GameSetting, registers Build as the Config builder
 * and changes scene. Host then runs Build when it loads Config. Page and the row helpers (Slider,
 * OnOff, Switch) create child objects through Node, assign named fields through Set, and record
 * each page in Pages and each row in Elements. Enter, Leave and Settle tap keys and step Host
 * until the Footer shows the expected type, so a test moves between menu and page only after input
 * is handed over.
 */
using System.Collections.Generic;
using Alriria;
using Cymemex.Framework;
using Cymemex.UI;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using E = Alriria.SettingElementBase.ELEMENT_TYPE;

/// <summary>
/// The "Config" scene as the editor would set it up: ConfigManager with the side menu (System,
/// Sound, Text and Guide buttons under a cursor) and the content controller with the system, text,
/// sound and guide pages, each page a cursor over its setting rows. The tree is built inactive, then woken at once.
/// </summary>
public class ConfigScene
{
    public readonly Dictionary<BaseConfigContent.CONTENT_TYPE, BaseConfigContent> Pages = new Dictionary<BaseConfigContent.CONTENT_TYPE, BaseConfigContent>();
    /// <summary>
    /// Keyed by element type, so a type built on two pages keeps the later row. T_TEXT_SPEED and
    /// T_TEXT_COLOR are made first on SYSTEM and then on TEXT, so here they point at the TEXT
    /// page's rows.
    /// </summary>
    public readonly Dictionary<E, SettingElementBase> Elements = new Dictionary<E, SettingElementBase>();
    public Image LeftArrow, RightArrow, HalfGray;
    /// <summary>
    /// Looked up under Core.I on every read instead of being held, so it follows whatever footer is
    /// present at that moment.
    /// </summary>
    public Footer Footer => Core.I.GetComponentInChildren<Footer>();

    /// <summary>Boots, changes to Config and steps until the menu takes input.</summary>
    public static ConfigScene Open(string saveFolder = null, System.Action<GameSetting> before = null)
    {
        GameRun.Boot(saveFolder);
        // The settings callback runs and Config is registered only once Splash is active and Core
        // can change scene. The assert fails the test if StepUntil gives up first.
        Assert.True(Host.StepUntil(() => Host.ActiveScene == SceneName.Splash && Core.I.CanChangeScene));
        // The callback sees the booted GameSetting before the Config scene is built, so anything
        // it changes is already in place when Build runs.
        before?.Invoke(GameRun.App.gameSetting);
        var scene = new ConfigScene();
        // Host calls this instance's Build when it loads Config, which fills the Pages, Elements
        // and image fields that the test then reads.
        Host.RegisterScene(SceneName.Config, scene.Build);
        Core.I.ChangeScene(SceneName.Config);
        Assert.True(Host.StepUntil(() => Host.ActiveScene == SceneName.Config && Core.I.CanChangeScene));
        scene.Settle(AppDefine.FOOTER_TYPE.CONFIG_MENU_SELECT);
        return scene;
    }

    /// <summary>Steps until the footer turns to that type and its fade (0.2 s), whose callback hands over input, is over.</summary>
    public void Settle(AppDefine.FOOTER_TYPE footer)
    {
        // 120 bounds the wait for the footer type. The fixed 15 steps afterwards cover the fade
        // that follows the type change.
        Assert.True(Host.StepUntil(() => Footer.CurrentType == footer, 120));
        Host.Step(15);
    }

    public static void Tap(ButtonControl key) { GameRun.Tap(key); }
    /// <summary>Holds a key for that many frames, then releases it.</summary>
    public static void Hold(ButtonControl key, int frames) { key.Press(); Host.Step(frames); key.Release(); Host.Step(1); }
    public static Keyboard Keys => Keyboard.current;

    /// <summary>Submits the menu entry and waits until the page takes input.</summary>
    public void Enter(bool guide = false)
    {
        // The guide page settles on its own footer type, and every other page on
        // CONFIG_CONTENT_SELECT. Passing the wrong flag makes Settle's assert fail.
        Tap(Keys.enterKey);
        Settle(guide ? AppDefine.FOOTER_TYPE.CONFIG_GUIDE_SELECT : AppDefine.FOOTER_TYPE.CONFIG_CONTENT_SELECT);
    }
    /// <summary>Leaves the page (its values are applied and saved) and waits until the menu takes input.</summary>
    public void Leave()
    {
        Tap(Keys.escapeKey);
        Settle(AppDefine.FOOTER_TYPE.CONFIG_MENU_SELECT);
    }

    // ---- building ----
    void Build()
    {
        var root = new GameObject("ConfigManager");
        // The root stays inactive while components are added and fields are set, and is activated
        // only as the last step of Build.
        root.SetActive(false);
        var manager = root.AddComponent<ConfigManager>();

        var menu = Node("Menu", root);
        var menuCtrl = menu.AddComponent<ConfigMenuController>();
        menu.AddComponent<ConfigMenuInputController>();
        var buttons = Node("Buttons", menu);
        buttons.AddComponent<CursorCtrl>();
        // One layout asset is shared by all four menu buttons, with a single MenuButtonData entry
        // in its list.
        var layout = ScriptableObject.CreateInstance<MenuButtonLayoutData>();
        layout.focusColor = "#ffffff"; layout.focusOutColor = "#989898"; layout.disableColor = "#444444";
        layout.blurDuration = 1f; layout.blurMinTransmittance = 0.2f;
        layout.layoutDataList = new List<MenuButtonData> { new MenuButtonData { focsuSize = 40, focsuOutSize = 30 } };
        // The buttons become children of the Buttons node in this order, all under the one
        // CursorCtrl on that node.
        foreach (var type in new[] { ConfigMenuButton.BUTTON_TYPE.SYSTEM, ConfigMenuButton.BUTTON_TYPE.SOUND, ConfigMenuButton.BUTTON_TYPE.TEXT, ConfigMenuButton.BUTTON_TYPE.GUIDE })
        {
            var go = Node(type.ToString(), buttons);
            var button = go.AddComponent<ConfigMenuButton>();
            var front = Text(go, type.ToString());
            Set(button, ("type", type), ("layoutData", layout), ("blurUi", Blur(go)), ("frontText", front), ("dropShadowText", Text(go, "")));
        }

        var content = Node("Content", root);
        var contentCtrl = content.AddComponent<ConfigContentController>();
        content.AddComponent<ConfigContentInputController>();
        Page<ContentSystem>(content, BaseConfigContent.CONTENT_TYPE.SYSTEM, page =>
        {
            Slider(page, E.T_TEXT_SPEED);
            OnOff(page, E.T_TEXT_COLOR);
            Switch(page, E.SY_LANGUAGE, 5);
            Switch(page, E.SY_DISPLAY, 3);
        });
        Page<ContentText>(content, BaseConfigContent.CONTENT_TYPE.TEXT, page =>
        {
            Slider(page, E.T_TEXT_SPEED);
            Slider(page, E.T_AUTO_TEST_SPEED);
            OnOff(page, E.T_TEXT_SKIP);
            OnOff(page, E.T_TEXT_COLOR);
        });
        Page<ContentSound>(content, BaseConfigContent.CONTENT_TYPE.SOUND, page =>
        {
            foreach (var t in new[] { E.SO_MASTER, E.SO_BGM, E.SO_SE, E.SO_ENVIRNMENT, E.SO_VOICE_MASTER, E.SO_VOICE_IKOMA }) Slider(page, t);
        });
        // Page returns the component, so the guide page gets its gray overlay and arrows after its
        // rows are built.
        var guide = Page<ContentGuide>(content, BaseConfigContent.CONTENT_TYPE.GUIDE, page =>
        {
            for (int i = 0; i < 3; i++)
            {
                var go = Node("Guide" + i, page);
                Set(go.AddComponent<GuideElement>(), ("guideImage", go.AddComponent<Image>()));
                Text(go, "guide " + i);
            }
        });
        // Each image is stored in a public field in the same expression that hands it to the page,
        // so tests can inspect it.
        Set(guide, ("halfGray", HalfGray = Img(guide.gameObject, "HalfGray")), ("leftArrow", LeftArrow = Img(guide.gameObject, "Left")),
            ("rightArrow", RightArrow = Img(guide.gameObject, "Right")));

        // The manager's two controller fields are the last to be set, just before the root is
        // activated.
        Set(manager, ("configMenuController", menuCtrl), ("configContentController", contentCtrl));
        root.SetActive(true);
    }

    T Page<T>(GameObject parent, BaseConfigContent.CONTENT_TYPE type, System.Action<GameObject> rows) where T : BaseConfigContent
    {
        var go = Node(type.ToString(), parent);
        var page = go.AddComponent<T>();
        var rowsRoot = Node("Rows", go);
        // Each page's CursorCtrl sits on its Rows node, and the rows callback builds its rows
        // under that same node.
        Set(page, ("type", type), ("cursorCtrl", rowsRoot.AddComponent<CursorCtrl>()));
        rows(rowsRoot);
        // A second page of the same type would replace the first entry here.
        Pages[type] = page;
        return page;
    }

    void Row(SettingElementBase elem, E type)
    {
        Set(elem, ("type", type), ("text", Text(elem.gameObject, type.ToString())), ("blurUi", Blur(elem.gameObject)));
        Elements[type] = elem;
    }

    void Slider(GameObject page, E type)
    {
        var go = Node(type.ToString(), page);
        var elem = go.AddComponent<SliderElement>();
        Set(elem, ("slider", Node("Slider", go).AddComponent<Slider>()), ("minHalfGray", Img(go, "Min")), ("maxHalfGray", Img(go, "Max")),
            ("sliderBarHalfGray", Img(go, "Bar")), ("sliderHandleHalfGray", Img(go, "Handle")));
        Row(elem, type);
    }

    void OnOff(GameObject page, E type)
    {
        var go = Node(type.ToString(), page);
        var elem = go.AddComponent<OnOffElement>();
        Set(elem, ("onImage", Img(go, "On")), ("offImage", Img(go, "Off")), ("onHalfGray", Img(go, "OnGray")), ("offHalfGray", Img(go, "OffGray")),
            ("onText", Text(go, "ON")), ("offText", Text(go, "OFF")));
        Row(elem, type);
    }

    void Switch(GameObject page, E type, int options)
    {
        var go = Node(type.ToString(), page);
        var elem = go.AddComponent<SwitchElement>();
        // The options get their own Options node, which holds the switch's CursorCtrl and serves
        // as its selectableRoot. Each option carries a SuperTextMesh label and a SwitchSelectable.
        var opts = Node("Options", go);
        for (int i = 0; i < options; i++)
        {
            var opt = Node("Option" + i, opts);
            opt.AddComponent<SuperTextMesh>().text = "option " + i;
            opt.AddComponent<SwitchSelectable>();
        }
        Set(elem, ("cursorCtrl", opts.AddComponent<CursorCtrl>()), ("selectableRoot", opts.transform));
        Row(elem, type);
    }

    static GameObject Node(string name, GameObject parent)
    {
        var go = new GameObject(name);
        // Passing false keeps the new object's local transform as created instead of preserving
        // its world position.
        go.transform.SetParent(parent.transform, false);
        return go;
    }
    static SuperTextMesh Text(GameObject parent, string text)
    {
        var stm = Node("Text", parent).AddComponent<SuperTextMesh>();
        stm.text = text;
        return stm;
    }
    static Image Img(GameObject parent, string name) { return Node(name, parent).AddComponent<Image>(); }
    static BlurUiController Blur(GameObject parent)
    {
        var go = Node("Blur", parent);
        // The Blur node gets an Image before its BlurUiController.
        go.AddComponent<Image>();
        return go.AddComponent<BlurUiController>();
    }
    static void Set(object target, params (string field, object value)[] fields)
    {
        // The pairs go to Host.Set one at a time, in the order given.
        foreach (var (field, value) in fields) Host.Set(target, field, value);
    }
}
