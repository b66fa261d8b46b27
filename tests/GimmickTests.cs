/*
 * Drives the gimmick puzzles end to end through GimmickRig: each test boots a rig, fills the blank
 * gimmick prefab with a root controller and parts whose private fields are set through Host.Set,
 * then opens it through GimmickManager. After Open, a test works only on the live clones that Live
 * finds by name, and drives them with Activate, keys, manager notifications or a hand-set clock
 * while stepping frames. Results come from the scenario labels and cursor state the rig records,
 * from positions and animator states of the clones, and from Host.Exceptions, which most tests
 * expect to stay empty. A scenario the gimmick sends stays open until FinishScenario closes it,
 * oldest first.
 */
using Alriria;
using Cymemex.Framework;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using G004 = Alriria.Gimmick004;
using G005 = Alriria.Gimmick005;
using G010 = Alriria.Gimmick010;
using G011 = Alriria.Gimmick011;
using G013 = Alriria.Gimmick013;

/// <summary>The gimmick puzzles, opened through GimmickManager and played with their own inputs.</summary>
public class GimmickTests
{
    /// <summary>
    /// Scenario label set as each controller's clearScenario; a test counts as solved when
    /// rig.Events holds exactly this one label.
    /// </summary>
    const string Clear = "clear";

    /// <summary>
    /// Holds the key for two frames before the release, one frame longer than GameRun.Tap, then
    /// steps one more frame.
    /// </summary>
    static void Tap(ButtonControl key)
    {
        key.Press(); Host.Step(2); key.Release(); Host.Step();
    }

    [Fact]
    public void DialOpensOnlyAtTheAnswer()
    {
        var rig = GimmickRig.Boot();
        // Parts must be added and wired before Open, since Open works on a clone of the prefab and
        // later changes to the prefab do not reach it.
        var tv = rig.Root<TvRackGimmickController>();
        Host.Set(tv, "clearScenario", Clear);
        var dials = rig.Part<G004.DialGimmickController>("Dials");
        // Two dials, one digit each: the first must read 1 and the second 2.
        Host.Set(dials, "answer", "12");
        Host.Set(tv, "dialController", dials);
        for (int i = 0; i < 2; i++)
        {
            // Dials stand 2 units apart in x; each needs a sprite child and a selected marker
            // child.
            var dial = GimmickRig.Part<G004.DialController>("Dial" + i, dials.transform, i * 2f);
            Host.Set(dial, "spriteTransform", GimmickRig.Part<SpriteRenderer>("Sprite", dial.transform).transform);
            Host.Set(dial, "selectedObj", GimmickRig.Part<Transform>("Selected", dial.transform).gameObject);
        }

        rig.Open<TvRackGimmickController>();
        // The dial built above belongs to the prefab, so the live clone is looked up by name after
        // Open.
        var first = rig.Live<G004.DialController>("Dial0");
        // Activating a dial hands it the input: the cursor is switched off and moved onto the
        // dial's position.
        first.Activate(false);
        Assert.False(rig.CursorEnabled);
        Assert.Equal((Vector2)first.transform.position, rig.CursorTarget);

        // Traced by the asserts: A takes the first dial from its start to 1, E moves to the second
        // dial, and D takes that one to 9, so D steps down and wraps below 0.
        Tap(Keyboard.current.aKey); Host.Step(20);
        Assert.Equal(1, first.SettingNo);
        Tap(Keyboard.current.eKey);
        var second = rig.Live<G004.DialController>("Dial1");
        Tap(Keyboard.current.dKey); Host.Step(20);
        Assert.Equal(9, second.SettingNo);
        Assert.Empty(rig.Events);

        // Three A presses step 9 to 0, 1, 2, wrapping past 9; only now do both dials read the
        // answer 12 and the clear label is sent.
        for (int i = 0; i < 3; i++) { Tap(Keyboard.current.aKey); Host.Step(20); }
        Assert.Equal(2, second.SettingNo);
        Assert.Equal(new[] { Clear }, rig.Events);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ButtonsOpenOnlyForTheAnsweredOrder()
    {
        var rig = GimmickRig.Boot();
        var room = rig.Root<LinenRoomGimmickController>();
        Host.Set(room, "clearScenario", Clear);
        var panel = rig.Part<G005.ButtonGimmickController>("Panel");
        // Answer order is button 2 then button 0; each press lights the next of the two lamps.
        Host.Set(panel, "answer", "20");
        Host.Set(room, "buttonController", panel);
        for (int i = 0; i < 3; i++)
        {
            var button = GimmickRig.Part<SpriteRenderer>("Button" + i, panel.transform, i);
            button.gameObject.AddComponent<GimmickOnOffSpriteChangeController>();
            button.gameObject.AddComponent<G005.ButtonController>();
        }
        for (int i = 0; i < 2; i++) GimmickRig.Part<G005.LampController>("Lamp" + i, panel.transform, i, 2f);

        rig.Open<LinenRoomGimmickController>();
        void Press(int no) { rig.Live<G005.ButtonController>("Button" + no).Activate(false); Host.Step(30); }
        float Lamp(int no) { return rig.Live<G005.LampController>("Lamp" + no).transform.localPosition.y; }

        // Wrong order 2, 1: both lamps have moved (to -0.72 and 0.72 in y) and the cursor stays
        // off while the result shows.
        Press(2); Press(1);
        Assert.Equal(-0.72f, Lamp(0), 3);
        Assert.Equal(0.72f, Lamp(1), 3);
        Assert.False(rig.CursorEnabled);
        // After 70 frames the wrong attempt is undone: the cursor is back on, lamp 0 returns to 0
        // and no scenario was sent.
        Host.Step(70);
        Assert.True(rig.CursorEnabled);
        Assert.Equal(0f, Lamp(0), 3);
        Assert.Empty(rig.Events);

        // Right order 2, 0 sends the clear label and leaves the cursor off.
        Press(2); Press(0);
        Host.Step(70);
        Assert.Equal(new[] { Clear }, rig.Events);
        Assert.False(rig.CursorEnabled);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>Sliding pieces on the 7x7 board: the key piece (row 3, columns 0-1) must reach cell 26.</summary>
    [Fact]
    public void SlidingKumikiOpensWhenTheKeyPieceReachesTheGoal()
    {
        var rig = GimmickRig.Boot();
        var box = rig.Root<DollBoxGimmickController>();
        Host.Set(box, "clearScenario", Clear);
        var board = rig.Part<G010.KumikiPieceController>("Board");
        Host.Set(box, "pieceController", board);
        // Cells are numbered row times 7 plus column, so goal 26 is row 3, column 5; a length-2
        // horizontal key there covers 26 and 27, the right edge.
        Host.Set(board, "goalIdx", 26);
        Host.Set(board, "resetButton", rig.Part<GimmickUIButtonController>("Reset"));
        var lid = rig.Part<Transform>("Lid");
        Host.Set(board, "lid", lid);
        void Piece(string name, G010.PieceController.PieceData.DIRECTION direction, int first, bool key)
        {
            var piece = GimmickRig.Part<G010.PieceController>(name, board.transform);
            Host.Set(piece, "direction", direction);
            Host.Set(piece, "firstIdx", first);
            Host.Set(piece, "length", 2);
            Host.Set(piece, "isKey", key);
            var ghost = GimmickRig.Part<G010.PieceGhostController>("Ghost", piece.transform);
            var move = GimmickRig.Part<SpriteRenderer>("Move", ghost.transform);
            Host.Set(ghost, "moveGhost", move.transform);
            Host.Set(ghost, "moveGhostSprite", move);
            Host.Set(ghost, "notMoveGhostSprite", GimmickRig.Part<SpriteRenderer>("Stop", ghost.transform));
        }
        // Key covers 21 and 22; Block, vertical from 18, covers 18 and 25 (row 2 and 3, column 4),
        // lying across the key's row.
        Piece("Key", G010.PieceController.PieceData.DIRECTION.HORIZONTAL, 21, true);
        Piece("Block", G010.PieceController.PieceData.DIRECTION.VERTICAL, 18, false);

        rig.Open<DollBoxGimmickController>();
        void Slide(string name)
        {
            var piece = rig.Live<G010.PieceController>(name);
            piece.Focus(true);
            piece.Activate(false);
            Assert.False(rig.CursorEnabled);
            Host.Step(30);
            piece.Focus(false);
        }

        // The key slides right until it meets Block at cell 25, so it stops at 23 and 24.
        Slide("Key");
        Assert.Equal(23, rig.Live<G010.PieceController>("Key").GetPieceData().firstIdx);
        Assert.True(rig.CursorEnabled);
        // Block slides down to the bottom rows: 39 and 46 are column 4 of rows 5 and 6, which
        // clears the key's row.
        Slide("Block");
        Assert.Equal(new[] { 39, 46 }, rig.Live<G010.PieceController>("Block").GetPieceData().idxs);
        Assert.Empty(rig.Events);

        // Now the key slides to the goal at 26; the reset button hides at once, and 130 frames
        // later the lid has moved to x 15 and the clear label has been sent.
        Slide("Key");
        Assert.Equal(26, rig.Live<G010.PieceController>("Key").GetPieceData().firstIdx);
        Assert.False(rig.Live<GimmickUIButtonController>("Reset").gameObject.activeSelf);
        Host.Step(130);
        Assert.Equal(15f, rig.Live<Transform>("Lid").localPosition.x, 3);
        Assert.Equal(new[] { Clear }, rig.Events);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>Drag pieces: a held piece follows the cursor's collider and is dropped on the nearest slot.</summary>
    [Fact]
    public void DragKumikiOpensWhenEveryPieceLiesUprightInItsSlot()
    {
        var rig = GimmickRig.Boot();
        var stairs = rig.Root<EmergencyStairsGimmickController>();
        Host.Set(stairs, "clearScenario", Clear);
        var board = rig.Part<G011.KumikiPieceController>("Board");
        Host.Set(stairs, "pieceController", board);
        Host.Set(board, "leftDoorAnim", rig.Part<Animator>("LeftDoor"));
        Host.Set(board, "rightDoorAnim", rig.Part<Animator>("RightDoor"));
        Host.Set(board, "eventObjectList", new[] { rig.Part<Transform>("Hint").gameObject });
        var piece = GimmickRig.Part<BoxCollider2D>("Piece", board.transform);
        piece.gameObject.AddComponent<G011.PieceController>();
        // Judge id 2 matches the Slot id set below; the judge collider sits on the piece.
        Host.Set(GimmickRig.Part<BoxCollider2D>("Judge", piece.transform).gameObject.AddComponent<G011.AdsorptionJudgmentController>(), "id", 2);
        GimmickRig.Part<UnityEngine.Experimental.Rendering.Universal.Light2D>("Glow", piece.transform).gameObject.AddComponent<GimmickLightFlickeringController>();
        // Slot stands at x -3 on the board root.
        Host.Set(rig.Part<BoxCollider2D>("Slot", -3f).gameObject.AddComponent<G011.AdsorptionTargetController>(), "id", 2);
        // This free-standing collider plays the cursor; moving it moves whatever piece is held.
        var cursor = new GameObject("Cursor").AddComponent<CircleCollider2D>();

        rig.Open<EmergencyStairsGimmickController>();
        var live = rig.Live<G011.PieceController>("Piece");
        var judge = rig.Live<BoxCollider2D>("Judge");
        // Trigger contacts are sent by hand: the cursor touches the piece, and the piece's judge
        // touches the slot.
        Physics2D.SendTriggerEnter(rig.Live<BoxCollider2D>("Piece"), cursor);
        Physics2D.SendTriggerEnter(judge, rig.Live<BoxCollider2D>("Slot"));
        void Grab()
        {
            // Activating the piece picks it up; after 25 frames the cursor is on again for
            // dragging.
            live.Activate(false);
            Host.Step(25);
            Assert.True(rig.CursorEnabled);
        }
        void Drop()
        {
            live.Activate(false);
            Host.Step(40);
        }

        Grab();
        // Picking up a piece hides the hint object.
        Assert.False(rig.Live<Transform>("Hint").gameObject.activeSelf);
        cursor.transform.position = new Vector3(-2.5f, 0.5f, 0f);
        Host.Step();
        // One frame after the cursor moves, the held piece stands at the cursor's x of -2.5.
        Assert.Equal(-2.5f, live.transform.position.x, 3);
        // Turns the held piece once to the right, which leaves it out of upright.
        rig.Manager.NotifyPushR();
        Host.Step(40);
        Drop();
        // Dropped at -2.5, the piece snaps to the slot's x of -3, but turned it does not solve the
        // board.
        Assert.Equal(-3f, live.transform.position.x, 3);
        Assert.True(rig.CursorEnabled);
        Assert.Empty(rig.Events);

        // Back upright by way of a full turn: 360 degrees counts as upright.
        Grab();
        // Five turns left after the one right leave a net four turns to the left before the drop.
        for (int i = 0; i < 5; i++) { rig.Manager.NotifyPushL(); Host.Step(40); }
        Drop();
        // Upright in its slot: the left door's Open flag is set and the clear label follows within
        // 120 frames.
        Assert.True(rig.Live<Animator>("LeftDoor").GetBool("Open"));
        Assert.True(Host.StepUntil(() => rig.Events.Count > 0, 120));
        Assert.Equal(new[] { Clear }, rig.Events);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>Keys A and C each flip B too; the gate opens once all three are on.</summary>
    [Fact]
    public void TogglesOpenTheGateWhenEveryKeyIsOn()
    {
        var rig = GimmickRig.Boot();
        var gate = rig.Root<MizukodoGimmickController>();
        Host.Set(gate, "clearScenario", Clear);
        var keys = rig.Part<G013.ToggleGimmickController>("Keys");
        Host.Set(gate, "toggleController", keys);
        Host.Set(keys, "leftDoorAnim", rig.Part<Animator>("LeftDoor"));
        Host.Set(keys, "rightDoorAnim", rig.Part<Animator>("RightDoor"));
        // Each key gets an animator, collider, light and flicker controller; isOn sets its start
        // state.
        G013.KeyToggleController Key(string name, bool on)
        {
            var key = GimmickRig.Part<G013.KeyToggleController>(name, keys.transform);
            foreach (var t in new[] { typeof(Animator), typeof(BoxCollider2D), typeof(UnityEngine.Experimental.Rendering.Universal.Light2D), typeof(GimmickLightFlickeringController) })
                key.gameObject.AddComponent(t);
            Host.Set(key, "isOn", on);
            return key;
        }
        // B starts on and is linked from both A and C, so each of their turns flips B as well.
        var b = Key("B", true);
        Host.Set(Key("A", false), "linkList", new[] { b });
        Host.Set(Key("C", false), "linkList", new[] { b });

        rig.Open<MizukodoGimmickController>();
        bool On(string name) { return rig.Live<G013.KeyToggleController>(name).IsOn; }
        void Turn(string name)
        {
            rig.Live<G013.KeyToggleController>(name).Activate(false);
            Assert.False(rig.CursorEnabled);
            // Waits until the cursor comes back or a scenario is sent, up to 300 frames; the
            // return value is not checked.
            Host.StepUntil(() => rig.CursorEnabled || rig.Events.Count > 0, 300);
        }

        // A turns on and flips B off, so not all keys are on and nothing is sent.
        Turn("A");
        Assert.True(On("A"));
        Assert.False(On("B"));
        Assert.True(rig.CursorEnabled);
        Assert.Empty(rig.Events);

        // C turns on and flips B back on; with all three on, the right door opens, C's collider is
        // disabled and the clear label is sent.
        Turn("C");
        Assert.True(On("A") && On("B") && On("C"));
        Assert.True(rig.Live<Animator>("RightDoor").GetBool("Open"));
        Assert.False(rig.Live<BoxCollider2D>("C").enabled);
        Assert.Equal(new[] { Clear }, rig.Events);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>
    /// A search point as the prefab authors it: "Look" while ITEM_001 is not held, "Done" once it is. Which item
    /// solves the gimmick is the scenario's to judge (its EQUAL_TO on 使用アイテム); with the right one it
    /// sends the gimmick the commands below, with a wrong one it changes nothing.
    /// </summary>
    static SearchPointController AuthorPoint(GimmickRig rig)
    {
        var point = rig.Part<SearchPointController>("Point");
        // Each entry below compares ITEM_001 with one count: Done for 1, Look for 0; Done is
        // listed first.
        Host.Set(point, "searchPointName", "Point");
        SearchPointController.SearchPointContainer Entry(string name, params SearchPointController.CompareData[] compare)
        {
            var entry = new SearchPointController.SearchPointContainer
            {
                target = GimmickRig.Part<Transform>(name, point.transform).gameObject,
                scenarioLabel = "point_" + name,
                procTrigger = GameDefine.ACTIVATE_TYPE.SEARCH,
                compareList = new SearchPointController.CompareDataList(),
                beginOperateVariableList = new SearchPointController.OperateVariableList(),
            };
            entry.compareList.AddRange(compare);
            return entry;
        }
        var list = new SearchPointController.SearchPointContainerList();
        SearchPointController.CompareData Held(int count) { return new SearchPointController.CompareData { valueName = "ITEM_001", value = count }; }
        list.Add(Entry("Done", Held(1)));
        list.Add(Entry("Look", Held(0)));
        Host.Set(point, "searchPointContainerList", list);
        return point;
    }

    /// <summary>Inspects the point with a wrong item, then with the right one, answering as the scenario does.</summary>
    static void SolveAtThePoint(GimmickRig rig, System.Action right_answer_commands)
    {
        var model = Core.I.App.gameDataModel;
        var point = rig.Live<SearchPointController>("Point");
        // Item 2 is the wrong one: the scenario still plays point_Look, and closing it changes
        // nothing.
        model.AssignValue("使用アイテム", 2);
        point.Activate(false);
        rig.FinishScenario();
        Assert.Equal(new[] { "point_Look" }, rig.Events);

        model.AssignValue("使用アイテム", 1);
        // With item 1 the same point_Look scenario plays; the right-answer commands run while it
        // is open, then ITEM_001 is set and the points refreshed before it closes.
        point.Activate(false);
        right_answer_commands?.Invoke();
        model.AssignValue("ITEM_001", 1);
        rig.Manager.UpdateAllSearchPoint();
        rig.FinishScenario();
        // After the refresh, Done is shown and Look hidden, so the next inspection sends
        // point_Done.
        Assert.True(rig.Live<Transform>("Done").gameObject.activeSelf);
        Assert.False(rig.Live<Transform>("Look").gameObject.activeSelf);
        point.Activate(false);
        Assert.Equal(new[] { "point_Look", "point_Look", "point_Done" }, rig.Events);
    }

    /// <summary>The search-point gimmicks add nothing to BaseGimmickController; the closet stands for them.</summary>
    [Fact]
    public void SearchPointGimmickIsSolvedOnlyByTheRightItem()
    {
        var rig = GimmickRig.Boot();
        // The closet is the root controller; it is opened as BaseGimmickController.
        rig.Prefab.AddComponent<Alriria.Gimmick001.ClosetController>();
        AuthorPoint(rig);
        rig.Open<BaseGimmickController>();
        SolveAtThePoint(rig, null);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>Still scenes: the scenario's STILL_ACTION plays the state the gimmick's animation data names.</summary>
    [Theory]
    [InlineData(typeof(CutRopeGimmickController))]
    [InlineData(typeof(GetCapGimmickController))]
    [InlineData(typeof(AnimationOnlyGimmickController))]
    [InlineData(typeof(RescueGimmickController))]
    public void StillGimmicksPlayTheirSolvedStillForTheRightItem(System.Type gimmick)
    {
        var rig = GimmickRig.Boot();
        var data = ScriptableObject.CreateInstance<GimmickAnimationData>();
        // One row: actor IKOMA with label solve plays state Solved on animator layer 1 with no
        // crossfade.
        data.animationDataList = new System.Collections.Generic.List<AnimationData>
        {
            new AnimationData { actor = GameDefine.ACTOR.IKOMA, label = "solve", layerIdx = 1, stateName = "Solved", crossFadeTime = 0f },
        };
        Host.Set(rig.Prefab.AddComponent(gimmick), "animationData", data);
        AuthorStill(rig);
        AuthorPoint(rig);
        rig.Open<BaseGimmickController>();

        // PlayStillAction is the right-answer command here; two frames later layer 1 of the Still
        // animator is in Solved.
        SolveAtThePoint(rig, () => rig.Manager.PlayStillAction(GameDefine.ACTOR.IKOMA, "solve"));
        Host.Step(2);
        Assert.True(rig.Live<Animator>("Still").GetCurrentAnimatorStateInfo(1).IsName("Solved"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void VendingMachinePlaysItsMusicWhileOpen()
    {
        var rig = GimmickRig.Boot();
        rig.Root<VendingMachineGimmickController>();
        rig.Open<VendingMachineGimmickController>();
        Host.Step(5);
        // The first AudioSource under the sound manager's BGM child; it plays BGM_014 while the
        // machine is open and stops after CloseGimmick.
        var bgm = Core.I.GetComponentInChildren<SoundManager>().transform.Find("BGM").GetComponentsInChildren<AudioSource>()[0];
        Assert.True(bgm.isPlaying);
        Assert.Equal("BGM_014", bgm.clip.name);
        rig.Manager.CloseGimmick(null);
        Host.Step(5);
        Assert.False(bgm.isPlaying);
    }

    static void AuthorStill(GimmickRig rig) { rig.Part<Animator>("Still").gameObject.AddComponent<StillAnimatorController>(); }

    /// <summary>BaseGimmickController.TimeLimitEvent, a serialized row the editor fills in.</summary>
    static object TimeEvent(float start, string label, int damage = 0)
    {
        // TimeLimitEvent is a non-public nested type, so the row is built and filled through
        // reflection.
        var row = System.Activator.CreateInstance(typeof(BaseGimmickController).GetNestedType("TimeLimitEvent", System.Reflection.BindingFlags.NonPublic));
        Host.Set(row, "startTime", start);
        Host.Set(row, "scenarioLabel", label);
        Host.Set(row, "damageRate", damage);
        return row;
    }

    /// <summary>The world clock that InGameManager keeps, set by hand.</summary>
    sealed class WorldClock : IWorldTimeLimit
    {
        /// <summary>
        /// Seconds is set by the test; StartWorldTimeLimitCount marks the start and resets it to 0,
        /// and the other members do nothing.
        /// </summary>
        public bool Started;
        public float Seconds;
        public void StartWorldTimeLimitCount() { Started = true; Seconds = 0f; }
        public float GetWorldTimeLimit() { return Seconds; }
        public void UpdateWorldTimeLimit() { }
        public void PauseWorldTimeLimit(bool is_on) { }
    }

    [Fact]
    public void RescueLeftUnsolvedRunsOutOfTime()
    {
        var rig = GimmickRig.Boot();
        Host.Set(rig.Root<RescueGimmickController>(), "timeLimitEvent", TimeEvent(60f, "rescue_timeout"));
        AuthorStill(rig);
        AuthorPoint(rig);
        var clock = new WorldClock();
        // Opens with parameter 1 and this clock; StartGimmick starting the clock shows up as
        // Started.
        rig.Open<RescueGimmickController>(1, clock);
        Assert.True(clock.Started);

        Core.I.App.gameDataModel.AssignValue("使用アイテム", 2);
        rig.Live<SearchPointController>("Point").Activate(false);
        rig.FinishScenario();
        // At 59 seconds only the wrong item's point_Look has been sent.
        clock.Seconds = 59f;
        Host.Step(3);
        Assert.Equal(new[] { "point_Look" }, rig.Events);
        // Reaching the event's start of 60 seconds sends rescue_timeout within three frames.
        clock.Seconds = 60f;
        Host.Step(3);
        Assert.Equal(new[] { "point_Look", "rescue_timeout" }, rig.Events);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>Events fire in order as time passes; the clock holds while one plays; a jump skips the ones passed.</summary>
    [Fact]
    public void TimeLimitRaisesItsEventsAsTimePasses()
    {
        var rig = GimmickRig.Boot();
        // The list's element type is the hidden row type; TimeEvent(0, "") is built only to get
        // that type.
        var events = (System.Collections.IList)System.Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(TimeEvent(0, "").GetType()));
        // Events at 1, 2 and 4 seconds; only the first has a damage rate, 3000.
        events.Add(TimeEvent(1f, "time_1", 3000));
        events.Add(TimeEvent(2f, "time_2"));
        events.Add(TimeEvent(4f, "time_3"));
        Host.Set(rig.Root<TimeLimitGimmickController>(), "timeLimitEventList", events);
        AuthorStill(rig);
        rig.Part<ParticleSystem>("Damage").gameObject.AddComponent<DamageEffectController>();
        rig.Open<TimeLimitGimmickController>();

        // 61 frames pass the 1-second mark: time_1 is sent and the damage particles emit at rate
        // 3000.
        Host.Step(61);
        Assert.Equal(new[] { "time_1" }, rig.Events);
        Assert.Equal(3000f, rig.Live<ParticleSystem>("Damage").emission.rateOverTime.constant);
        // While time_1's scenario stays open the clock holds, so two more seconds of frames send
        // nothing.
        Host.Step(120);
        Assert.Single(rig.Events);
        rig.FinishScenario();
        // Once time_1 is finished, another 61 frames reach 2 seconds and time_2 is sent.
        Host.Step(61);
        Assert.Equal(new[] { "time_1", "time_2" }, rig.Events);
        rig.FinishScenario();

        // Jumps the clock to 4 seconds, time_3's start; 180 frames later the count is still two,
        // so time_3 is not sent.
        rig.Manager.ChangeTimeLimitState(GameDefine.TIMELIMIT_STATE.CHANGE_TIME, 4f);
        Host.Step(180);
        Assert.Equal(2, rig.Events.Count);
        Assert.Empty(Host.Exceptions);
    }
}
