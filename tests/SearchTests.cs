using Alriria;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Alriria.GameDefine;

public class SearchTests
{
    static float X(Component c) { return c.transform.position.x; }

    [Fact]
    public void TheMoveInputWalksThePlayerAndItsButtonsDoWhatTheCharacterSendsThemTo()
    {
        var s = SearchBuilder.Start();
        s.Manager.JoinSearchChara(ACTOR.SAKURAI, true, false);
        var ikoma = s.Chara(ACTOR.IKOMA);
        var kb = Keyboard.current;
        var pad = Gamepad.Connect();
        Assert.True(ikoma.CheckOperatable());
        Assert.Equal(0f, X(ikoma));

        // Full tilt right: IKOMA's walk speed, 3 a second, in fixed steps of 0.02 s.
        kb.rightArrowKey.Press();
        Host.Step(60);
        Assert.InRange(X(ikoma), 2.93f, 3.01f);
        Assert.Equal(SEARCH_CHARA_DIRECTION.RIGHT, ikoma.Direction);
        kb.rightArrowKey.Release();
        Host.Step();
        var x = X(ikoma);
        Host.Step(30);
        Assert.Equal(x, X(ikoma));

        // The stick between 0.2 and 0.5 walks at that rate and turns the character; inside 0.2 it stands.
        pad.leftStick.Set(new Vector2(-0.35f, 0f));
        Host.Step(60);
        Assert.InRange(x - X(ikoma), 0.35f * 3 * 0.97f, 0.35f * 3 * 1.01f);
        Assert.Equal(SEARCH_CHARA_DIRECTION.LEFT, ikoma.Direction);
        Assert.Equal(-1f, ikoma.transform.localScale.x);
        pad.leftStick.Set(new Vector2(-0.15f, 0f));
        Host.Step();
        x = X(ikoma);
        Host.Step(30);
        Assert.Equal(x, X(ikoma));
        pad.leftStick.Set(Vector2.zero);

        // The light button lights the handy light.
        SearchBuilder.Search.Tap(kb.fKey);
        Assert.True(ikoma.IsLightOn);

        // Changing character: SAKURAI takes over at IKOMA's place and facing, with the light on.
        SearchBuilder.Search.Tap(kb.cKey);
        var sakurai = s.Chara(ACTOR.SAKURAI);
        Assert.False(ikoma.gameObject.activeSelf);
        Assert.True(s.Manager.IsCurrentOperatingChara(ACTOR.SAKURAI));
        Assert.True(sakurai.CheckOperatable());
        Assert.Equal(x, X(sakurai));
        Assert.Equal(SEARCH_CHARA_DIRECTION.LEFT, sakurai.Direction);
        Assert.True(sakurai.IsLightOn);
        kb.leftArrowKey.Press();
        Host.Step(60);
        kb.leftArrowKey.Release();
        Assert.InRange(x - X(sakurai), 1.95f, 2.01f);
        Host.Step(120);

        // The menu button stops the character and asks the game for the menu at its menu point; closing it gives control back.
        SearchBuilder.Search.Tap(kb.tabKey);
        Assert.NotNull(s.MenuClosed);
        Assert.False(sakurai.CheckOperatable());
        Assert.True(Vector2.Distance(s.Camera.WorldToScreenPoint(sakurai.transform.Find("Menu").position), s.MenuPosition) < 0.01f);
        s.MenuClosed();
        Assert.True(sakurai.CheckOperatable());
        Assert.True(sakurai.IsLightOn);

        // The return-to-title button asks for the dialog; cancelling it gives control back.
        SearchBuilder.Search.Tap(kb.backspaceKey);
        Assert.NotNull(s.TitleCanceled);
        Assert.False(sakurai.CheckOperatable());
        s.TitleCanceled();
        Assert.True(sakurai.CheckOperatable());

        // The next change goes round to IKOMA again.
        SearchBuilder.Search.Tap(kb.cKey);
        Assert.True(s.Manager.IsCurrentOperatingChara(ACTOR.IKOMA));
        Assert.True(ikoma.gameObject.activeSelf);
        Assert.False(sakurai.gameObject.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    static SearchPointController.CompareData Is(string value, int v)
    {
        return new SearchPointController.CompareData { valueName = value, operation = SearchPointController.CompareData.OPERATION.EQUAL, value = v };
    }

    [Fact]
    public void InspectingAPointWithSubmitRunsWhatItHolds()
    {
        var s = SearchBuilder.Start(map =>
        {
            // A shelf: the first look plays its scenario and gives ITEM_001; once the player has it, another label plays.
            SearchBuilder.Point(map, "Shelf", 1f,
                SearchBuilder.State("Shelf_First", conditions: new[] { Is("ITEM_001", 0) },
                    operations: new[] { new SearchPointController.OperateVariable { valueName = "ITEM_001", value = 1 } }),
                SearchBuilder.State("Shelf_Empty", conditions: new[] { Is("ITEM_001", 1) }));
            // A door to the back: no scenario, then the map change to MAP_002's entrance.
            SearchBuilder.Point(map, "Door", -2f, SearchBuilder.State(null, ACTIVATE_TYPE.INTO_BACK, new SearchPointController.DestinationAreaData
            {
                destinationMapName = "MAP_002", destinationSearchPointName = "Entrance", appearanceDirection = SEARCH_CHARA_DIRECTION.LEFT, offsetX = 0.5f,
            }));
        }, map => SearchBuilder.Point(map, "Entrance", 3f, SearchBuilder.State("Entrance")));
        var kb = Keyboard.current;
        var ikoma = s.Chara(ACTOR.IKOMA);
        var model = GameRun.App.gameDataModel;

        // The light off, the search collider ignores the shelf: submit does nothing.
        s.LightTouches(ACTOR.IKOMA, "Shelf");
        SearchBuilder.Search.Tap(kb.enterKey);
        Assert.Empty(s.Scenarios);

        // Light on, the shelf in the light: submit applies the point's variables and plays its scenario, the player held meanwhile.
        SearchBuilder.Search.Tap(kb.fKey);
        s.LightTouches(ACTOR.IKOMA, "Shelf");
        SearchBuilder.Search.Tap(kb.enterKey);
        Assert.Equal(new[] { "Shelf_First" }, s.Scenarios);
        Assert.Equal(1, model.GetScriptValue("ITEM_001"));
        Assert.False(ikoma.CheckOperatable());
        // The scenario updates the point, as its command does, and ends: control comes back.
        s.Manager.UpdateSearchPoint("Shelf");
        s.ScenarioFinished();
        Assert.True(ikoma.CheckOperatable());

        // Done: the next look plays the other label and gives nothing more.
        s.LightTouches(ACTOR.IKOMA, "Shelf");
        SearchBuilder.Search.Tap(kb.enterKey);
        Assert.Equal(new[] { "Shelf_First", "Shelf_Empty" }, s.Scenarios);
        Assert.Equal(1, model.GetScriptValue("ITEM_001"));
        s.ScenarioFinished();

        // The door: the character walks out, the map changes behind the transition and it comes in at the entrance, facing left.
        s.LightTouches(ACTOR.IKOMA, "Door");
        SearchBuilder.Search.Tap(kb.enterKey);
        Assert.False(ikoma.CheckOperatable());
        Assert.True(Host.StepUntil(() => ikoma.CheckOperatable(), 300));
        Assert.False(s.Map("MAP_001").gameObject.activeSelf);
        Assert.True(s.Map("MAP_002").gameObject.activeSelf);
        Assert.Equal(new Vector2(3.5f, 0f), (Vector2)ikoma.transform.position);
        Assert.Equal(SEARCH_CHARA_DIRECTION.LEFT, ikoma.Direction);
        Assert.Equal("奥の部屋", s.Manager.GetComponentInChildren<SuperTextMesh>()._text);
        Assert.Equal(2, s.Scenarios.Count);
        Assert.Empty(Host.Exceptions);
    }

    static SearchPointController.OperateVariable Set(string value, int v)
    {
        return new SearchPointController.OperateVariable { valueName = value, operation = SearchPointController.OperateVariable.OPERATION.ASSIGN, value = v };
    }

    [Fact]
    public void APointsConditionsAreReadLeftToRightAndStopAtTheFirstDecidingOne()
    {
        GameRun.Boot();
        SearchPointController.CompareData C(int chapter, SearchPointController.CompareData.LOGICAL op)
        {
            var c = Is("チャプター", chapter);
            c.logicalOperation = op;
            return c;
        }
        bool Holds(params SearchPointController.CompareData[] list) { return SearchBuilder.State(null, conditions: list).ProcCompare(); }
        var AND = SearchPointController.CompareData.LOGICAL.AND;
        var OR = SearchPointController.CompareData.LOGICAL.OR;

        Assert.True(Holds());
        Assert.False(Holds(C(2, AND), C(1, AND)));
        Assert.True(Holds(C(1, OR), C(2, AND)));
        // No grouping: the last entry read decides, so true AND, false OR, true gives true.
        Assert.True(Holds(C(1, AND), C(2, OR), C(1, AND)));
        Assert.False(Holds(C(1, AND), C(2, OR)));
    }

    [Fact]
    public void WhileRunningAwayThePlayerRunsAndOnlyForcedPointsPlay()
    {
        var s = SearchBuilder.Start(map =>
        {
            var chapter2 = new[] { Is("チャプター", 2) };
            SearchBuilder.Point(map, "Voice", 2f, SearchBuilder.State("Voice", ACTIVATE_TYPE.AUTO, conditions: chapter2, operations: new[] { Set("ITEM_001", 1) }));
            var scream = SearchBuilder.State("Scream", ACTIVATE_TYPE.AUTO, conditions: chapter2, operations: new[] { Set("ITEM_002", 1) });
            scream.isForcePlay = true;
            SearchBuilder.Point(map, "Scream", 3f, scream);
            SearchBuilder.Point(map, "Shelf", 1f, SearchBuilder.State("Shelf"));
        });
        var ikoma = s.Chara(ACTOR.IKOMA);
        var model = GameRun.App.gameDataModel;
        s.Manager.SetCharaRunAwayMode(true);

        // Running away, even a half tilt runs at the run-away speed, 6 a second.
        Gamepad.Connect();
        Gamepad.current.leftStick.Set(new Vector2(0.35f, 0f));
        Host.Step(60);
        Assert.InRange(X(ikoma), 5.86f, 6.01f);
        Gamepad.current.leftStick.Set(Vector2.zero);
        Host.Step();

        // The light finds nothing to inspect and submit does nothing.
        SearchBuilder.Search.Tap(Keyboard.current.fKey);
        s.LightTouches(ACTOR.IKOMA, "Shelf");
        SearchBuilder.Search.Tap(Keyboard.current.enterKey);
        Assert.Empty(s.Scenarios);

        // Automatic points: the forced one plays with its variables; the other is skipped, variables too.
        model.AssignValue("チャプター", 2);
        s.Manager.UpdateAllSearchPoint();
        Assert.Equal(new[] { "Scream" }, s.Scenarios);
        Assert.Equal(1, model.GetScriptValue("ITEM_002"));
        Assert.Equal(0, model.GetScriptValue("ITEM_001"));
        Assert.Empty(Host.Exceptions);
    }
}
