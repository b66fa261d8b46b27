using System.Linq;
using Alriria;
using Coffee.UIEffects;
using Cymemex.Framework.Localize;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Alriria.GameDefine;
using static SearchBuilder;

public class InventoryTests
{
    /// <summary>
    /// The inventory as the in-game scene holds it: a canvas with its input, the menu with an item
    /// and a memo icon, the item and memo lists (each a box in a fading panel) beside the overlay,
    /// and the detail view.
    /// </summary>
    static InventoryManager BuildInventory()
    {
        var root = Node(null, "Inventory");
        root.AddComponent<Canvas>();
        root.AddComponent<InventoryInputController>();
        var inventory = root.AddComponent<InventoryManager>();

        var menu = Node(root, "Menu");
        menu.AddComponent<CanvasGroup>();
        menu.AddComponent<InventoryInputController>();
        var menuCtrl = menu.AddComponent<InventoryMenuController>();
        Host.Set(inventory, "menuCtrl", menuCtrl);
        List(menuCtrl, "iconList", new[] { INVENTORY_BOX_TYPE.ITEM, INVENTORY_BOX_TYPE.MEMO }.Select(type =>
        {
            var icon = Node(menu, "Icon_" + type);
            icon.AddComponent<UIEffect>();
            var ctrl = icon.AddComponent<InventoryMenuIconController>();
            Host.Set(ctrl, "type", type);
            Host.Set(ctrl, "iconLabelTransform", Node(icon, "Label").transform);
            return (object)ctrl;
        }).ToArray());

        var boxes = Node(root, "Boxes");
        var overlay = Node(boxes, "Overlay");
        overlay.AddComponent<CanvasGroup>();
        var overlayCtrl = overlay.AddComponent<OverlayController>();
        Host.Set(overlayCtrl, "leftEffect", Node(overlay, "Left").transform);
        Host.Set(overlayCtrl, "rightEffect", Node(overlay, "Right").transform);
        var cursor = Node(null, "Cursor");
        cursor.AddComponent<CanvasGroup>();
        cursor.AddComponent<ItemCursorController>();

        var itemIcon = Node(null, "ItemIcon");
        itemIcon.AddComponent<CanvasGroup>();
        var itemIconCtrl = itemIcon.AddComponent<ItemIconController>();
        Host.Set(itemIconCtrl, "iconBoxBgOnFocused", Node(itemIcon, "Bg").AddComponent<Image>());
        Host.Set(itemIconCtrl, "iconImage", Node(itemIcon, "Image").AddComponent<Image>());
        var itemBox = ListPanel(boxes, "ItemList").AddComponent<ItemBoxController>();
        Host.Set(itemBox, "initialPosX", -300f);
        Host.Set(itemBox, "itemIconBase", itemIcon);
        Host.Set(itemBox, "cursorObj", cursor);
        Host.Set(itemBox, "contentTransform", Node(itemBox.gameObject, "Content").transform);

        var memoIcon = Node(null, "MemoIcon");
        var memoIconCtrl = memoIcon.AddComponent<MemoIconController>();
        Host.Set(memoIconCtrl, "iconImage", Node(memoIcon, "Image").AddComponent<Image>());
        var title = Node(memoIcon, "Title");
        title.AddComponent<SuperTextMesh>();
        title.AddComponent<STMLocalizeText>();
        var memoBox = ListPanel(boxes, "MemoList").AddComponent<MemoBoxController>();
        Host.Set(memoBox, "initialPosX", -300f);
        Host.Set(memoBox, "memoIconBase", memoIcon);
        Host.Set(memoBox, "cursorObj", cursor);
        var scroll = Node(memoBox.gameObject, "Scroll").AddComponent<SnapScrollRect>();
        scroll.viewport = Node(scroll.gameObject, "Viewport").AddComponent<RectTransform>();
        scroll.content = Node(scroll.viewport.gameObject, "Content").AddComponent<RectTransform>();

        List(inventory, "listCtrlList",
            Item(inventory, "listCtrlList", ("type", INVENTORY_BOX_TYPE.ITEM), ("controller", itemBox.transform.parent.GetComponent<ItemListController>())),
            Item(inventory, "listCtrlList", ("type", INVENTORY_BOX_TYPE.MEMO), ("controller", memoBox.transform.parent.GetComponent<ItemListController>())));

        var detail = Node(root, "Detail");
        detail.AddComponent<CanvasGroup>();
        var detailCtrl = detail.AddComponent<DetailViewController>();
        Host.Set(detailCtrl, "itemImage", Node(detail, "Image").AddComponent<Image>());
        foreach (var label in new[] { "itemNameLabel", "itemDescLabel" })
        {
            var text = Node(detail, label);
            text.AddComponent<SuperTextMesh>();
            Host.Set(detailCtrl, label, text.AddComponent<STMLocalizeText>());
        }
        return Object.Instantiate(root).GetComponent<InventoryManager>();
    }

    /// <summary>A fading list panel holding a box (the box's component is added by the caller).</summary>
    static GameObject ListPanel(GameObject parent, string name)
    {
        var panel = Node(parent, name);
        panel.AddComponent<CanvasGroup>();
        panel.AddComponent<ItemListController>();
        var box = Node(panel, name + "Box");
        box.AddComponent<CanvasGroup>();
        return box;
    }

    static string Text(Component c) { return c.GetComponent<SuperTextMesh>().text; }

    [Fact]
    public void TheInventoryListsWhatTheScriptValuesHoldAndAChosenItemIsUsedOnAPoint()
    {
        var s = Start(map => Point(map, "Lock", 1f, State("Lock")), extra: BuildInventory);
        var kb = Keyboard.current;
        var model = GameRun.App.gameDataModel;
        var ikoma = s.Chara(ACTOR.IKOMA);
        model.AssignValue("ITEM_001", 1);
        model.AssignValue("MEMO_001", 1);
        var canvas = s.Inventory.GetComponent<Canvas>();
        var detail = s.Inventory.GetComponentInChildren<DetailViewController>();
        var detailName = detail.transform.Find("itemNameLabel");
        var detailImage = detail.transform.Find("Image").GetComponent<Image>();
        Assert.False(canvas.enabled);

        // The menu button opens the menu on the item icon; right and submit open the memo list.
        Search.Tap(kb.tabKey, 30);
        Assert.True(canvas.enabled);
        Search.Tap(kb.rightArrowKey, 30);
        Search.Tap(kb.enterKey, 60);
        var memos = s.Inventory.GetComponentsInChildren<MemoIconController>();
        Assert.Equal("走り書きのメモ", Text(Assert.Single(memos).GetComponentInChildren<STMLocalizeText>()));
        Assert.Equal("走り書きのメモ", Text(detailName));
        Assert.Equal("「鍵は奥の部屋」と書いてある。", Text(detail.transform.Find("itemDescLabel")));

        // Cancel goes back to the menu; left and submit open the items: the held one shows, the other is dimmed.
        Search.Tap(kb.escapeKey, 60);
        Search.Tap(kb.leftArrowKey, 30);
        Search.Tap(kb.enterKey, 60);
        var items = s.Inventory.GetComponentsInChildren<ItemIconController>();
        Assert.Equal(2, items.Length);
        Assert.True(items[0].transform.Find("Image").GetComponent<Image>().enabled);
        Assert.Equal(1f, items[0].GetComponent<CanvasGroup>().alpha);
        Assert.False(items[1].transform.Find("Image").GetComponent<Image>().enabled);
        Assert.Equal(0.5f, items[1].GetComponent<CanvasGroup>().alpha);
        Assert.Equal("鍵", Text(detailName));
        Assert.Equal("古い真鍮の鍵。", Text(detail.transform.Find("itemDescLabel")));
        Assert.True(detailImage.enabled);

        // The item not held shows as unknown and cannot be chosen.
        Search.Tap(kb.rightArrowKey, 10);
        Assert.Equal("？？？", Text(detailName));
        Assert.False(detailImage.enabled);
        Search.Tap(kb.enterKey, 10);
        Assert.Equal(-1, model.GetScriptValue("使用アイテム"));

        // The held item is chosen: "使用アイテム" holds its id, the inventory closes and the character shows the mark.
        Search.Tap(kb.leftArrowKey, 10);
        Search.Tap(kb.enterKey, 60);
        Assert.Equal(1, model.GetScriptValue("使用アイテム"));
        Assert.True(ikoma.CheckOperatable());
        var mark = ikoma.GetComponentInChildren<UseItemMarkController>(true);
        Assert.True(mark.IsActive);

        // Used on a point: its scenario plays with the item in use, and the use is reset when it ends.
        Search.Tap(kb.fKey);
        s.LightTouches(ACTOR.IKOMA, "Lock");
        Search.Tap(kb.enterKey);
        Assert.Equal(new[] { "Lock" }, s.Scenarios);
        Assert.Equal(1, model.GetScriptValue("使用アイテム"));
        Assert.False(mark.IsActive);
        s.ScenarioFinished();
        Assert.Equal(-1, model.GetScriptValue("使用アイテム"));

        // Chosen again and cancelled on the character instead: the use is reset too.
        Search.Tap(kb.tabKey, 30);
        Search.Tap(kb.enterKey, 60);
        Search.Tap(kb.enterKey, 60);
        Assert.Equal(1, model.GetScriptValue("使用アイテム"));
        Search.Tap(kb.escapeKey);
        Assert.Equal(-1, model.GetScriptValue("使用アイテム"));
        Assert.False(mark.IsActive);

        // Cancel on the menu closes the inventory and gives control back.
        Search.Tap(kb.tabKey, 30);
        Assert.False(ikoma.CheckOperatable());
        Search.Tap(kb.escapeKey, 30);
        Assert.False(canvas.enabled);
        Assert.True(ikoma.CheckOperatable());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ABoxOpenedDirectlyClosesWithoutTheMenu()
    {
        var s = Start(extra: BuildInventory);
        var menu = s.Inventory.GetComponentInChildren<InventoryMenuController>();
        bool closed = false;
        GameRun.App.gameDataModel.AssignValue("使用アイテム", 1);
        s.Inventory.OpenBoxByDirect(INVENTORY_BOX_TYPE.ITEM, () => closed = true);
        Host.Step(60);
        Assert.True(s.Inventory.GetComponent<Canvas>().enabled);

        // Cancel in the box: no item in use, and it finishes through the close callback, the menu left hidden.
        Search.Tap(Keyboard.current.escapeKey, 60);
        Assert.True(closed);
        Assert.Equal(-1, GameRun.App.gameDataModel.GetScriptValue("使用アイテム"));
        Assert.Equal(0f, menu.GetComponent<CanvasGroup>().alpha);
        Assert.Empty(Host.Exceptions);
    }
}
