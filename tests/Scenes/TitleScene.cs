using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Alriria;
using Cymemex.Framework;
using Cymemex.Framework.Localize;
using Cymemex.UI;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

/// <summary>Set-up helpers for the scene builders: children and the inspector's nested list items.</summary>
public static class SceneKit
{
    public static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>Adds an item of the list's private [Serializable] class, its public fields given as name/value pairs.</summary>
    public static void AddItem(object owner, string listField, params object[] fields)
    {
        var field = owner.GetType().GetField(listField, BindingFlags.Instance | BindingFlags.NonPublic);
        var list = (IList)field.GetValue(owner);
        if (list == null) field.SetValue(owner, list = (IList)System.Activator.CreateInstance(field.FieldType));
        var type = list.GetType().GetGenericArguments()[0];
        var item = System.Activator.CreateInstance(type);
        for (int i = 0; i < fields.Length; i += 2) type.GetField((string)fields[i]).SetValue(item, fields[i + 1]);
        list.Add(item);
    }

    /// <summary>Steps until the condition holds and gives the game time that took.</summary>
    public static float Wait(System.Func<bool> condition, string what)
    {
        float start = Time.time;
        Assert.True(Host.StepUntil(condition, 1200), what);
        return Time.time - start;
    }

    /// <summary>Presses and releases a key, leaving a few frames for what it starts.</summary>
    public static void Press(ButtonControl key)
    {
        key.Press();
        Host.Step(2);
        key.Release();
        Host.Step(2);
    }
}

/// <summary>
/// The Title scene as the editor sets it up: the top screen with its logo, the menu of six
/// buttons under a cursor, and the Continue and Quit dialogs with Yes and No buttons.
/// </summary>
public class TitleScene
{
    public GameObject Top;
    public Image Logo;
    public TitleMenuController Menu;
    public readonly List<TitleMenuButton> Buttons = new List<TitleMenuButton>();
    public TitleDialog ContinueDialog, QuitDialog;
    public static readonly Sprite JpnLogo = new Sprite { name = "Logo_Jpn" }, UsaLogo = new Sprite { name = "Logo_Usa" };

    /// <summary>Boots; the host stands in for Splash and changes to Title, stepping until the title has opened.</summary>
    public static TitleScene Open(System.Action before_title = null)
    {
        var scene = new TitleScene();
        GameRun.Boot();
        Host.RegisterScene(SceneName.Splash, () => { });
        Host.RegisterScene(SceneName.Title, scene.Build);
        before_title?.Invoke();
        Assert.True(Host.StepUntil(() => Host.ActiveScene == SceneName.Splash && Core.I.CanChangeScene));
        Core.I.ChangeScene(SceneName.Title);
        SceneKit.Wait(() => Host.ActiveScene == SceneName.Title && Core.I.CanChangeScene, "Title did not load");
        SceneKit.Wait(() => GameRun.App.IsMoveToTitle, "Title did not open");
        return scene;
    }

    /// <summary>
    /// Steps until the footer shows the menu's guide and its fade (0.2 s, even from one guide to
    /// another at full alpha) has called back: the menu takes input from then on.
    /// </summary>
    public static void WaitForMenu()
    {
        var footer = Object.FindObjectOfType<Footer>();
        SceneKit.Wait(() => footer.CurrentType == AppDefine.FOOTER_TYPE.TITLE_MENU_SELECT && footer.GetComponent<CanvasGroup>().alpha == 1f, "the menu's footer did not show");
        Host.Step(15);
    }

    public TitleMenuButton Button(TitleMenuButton.BUTTON_TYPE type) { return Buttons.Find(b => b.Type == type); }

    /// <summary>The focused button: the one the cursor shows at the focus size.</summary>
    public TitleMenuButton Focused => Buttons.Find(b => Label(b).size == FocusSize);

    /// <summary>A disabled button shows its label in the layout's disabled colour.</summary>
    public bool IsShownDisabled(TitleMenuButton.BUTTON_TYPE type)
    {
        ColorUtility.TryParseHtmlString(DisabledColor, out var color);
        return Label(Button(type)).color == color;
    }

    const int FocusSize = 40;
    const string DisabledColor = "#404040";
    static SuperTextMesh Label(TitleMenuButton b) { return b.GetComponentsInChildren<SuperTextMesh>()[0]; }

    void Build()
    {
        Buttons.Clear();
        var root = new GameObject("TitleManager");
        root.SetActive(false);
        var manager = root.AddComponent<TitleManager>();

        Top = SceneKit.Child(root, "Top");
        var logo = SceneKit.Child(Top, "Logo");
        Logo = logo.AddComponent<Image>();
        var logoCtrl = logo.AddComponent<TitleLogoController>();
        SceneKit.AddItem(logoCtrl, "localizedLogoList", "language", LocalizeModel.Language.Jpn, "logoImg", JpnLogo);
        SceneKit.AddItem(logoCtrl, "localizedLogoList", "language", LocalizeModel.Language.Usa, "logoImg", UsaLogo);

        var menu = SceneKit.Child(root, "Menu");
        Menu = menu.AddComponent<TitleMenuController>();
        menu.AddComponent<TitleInputController>();
        var cursor = SceneKit.Child(menu, "Cursor").AddComponent<CursorCtrl>();
        var layout = ScriptableObject.CreateInstance<MenuButtonLayoutData>();
        layout.focusColor = "#ffffff"; layout.focusOutColor = "#989898"; layout.disableColor = DisabledColor;
        layout.blurDuration = 1f; layout.blurMinTransmittance = 0.5f;
        layout.layoutDataList = new List<MenuButtonData> { new MenuButtonData { type = MenuButtonData.MENU_BUTTON_TYPE.TYPE1, focsuSize = FocusSize, focsuOutSize = 32 } };
        foreach (TitleMenuButton.BUTTON_TYPE type in System.Enum.GetValues(typeof(TitleMenuButton.BUTTON_TYPE)))
        {
            var go = SceneKit.Child(cursor.gameObject, type.ToString());
            go.AddComponent<Animator>();
            var button = go.AddComponent<TitleMenuButton>();
            var blur = SceneKit.Child(go, "Blur");
            blur.AddComponent<Image>();
            Host.Set(button, "type", type);
            Host.Set(button, "layoutData", layout);
            Host.Set(button, "blurUi", blur.AddComponent<BlurUiController>());
            var front = SceneKit.Child(go, "Text").AddComponent<SuperTextMesh>();
            front.text = type.ToString();
            Host.Set(button, "frontText", front);
            Host.Set(button, "dropShadowText", SceneKit.Child(go, "Shadow").AddComponent<SuperTextMesh>());
            Buttons.Add(button);
        }

        var dialogs = SceneKit.Child(root, "Dialogs");
        var dialogCtrl = dialogs.AddComponent<TitleDialogController>();
        ContinueDialog = Dialog(dialogs, TitleDialog.DIALOG_TYPE.CONTINUE);
        QuitDialog = Dialog(dialogs, TitleDialog.DIALOG_TYPE.QUIT);

        Host.Set(manager, "top", Top);
        Host.Set(manager, "titleMenuController", Menu);
        Host.Set(manager, "titleDialogController", dialogCtrl);
        root.SetActive(true);
    }

    static TitleDialog Dialog(GameObject parent, TitleDialog.DIALOG_TYPE type)
    {
        var go = SceneKit.Child(parent, type + "Dialog");
        var dialog = go.AddComponent<TitleDialog>();
        var cursor = SceneKit.Child(go, "Cursor").AddComponent<CursorCtrl>();
        Host.Set(dialog, "type", type);
        Host.Set(dialog, "cursorCtrl", cursor);
        Host.Set(dialog, "animator", go.AddComponent<Animator>());
        foreach (var buttonType in new[] { DialogButton.BUTTON_TYPE.CONFILM, DialogButton.BUTTON_TYPE.CANCEL })
        {
            var b = SceneKit.Child(cursor.gameObject, buttonType.ToString());
            var button = b.AddComponent<DialogButton>();
            Host.Set(button, "type", buttonType);
            Host.Set(button, "animator", b.AddComponent<Animator>());
            Host.Set(button, "text", b.AddComponent<SuperTextMesh>());
            SceneKit.Child(b, "Focus").AddComponent<Image>();
            SceneKit.Child(b, "FocusOut").AddComponent<Image>();
            Host.Set(button, "rootFocusObj", b.transform.GetChild(0));
            Host.Set(button, "rootFocusOutObj", b.transform.GetChild(1));
        }
        return dialog;
    }
}
