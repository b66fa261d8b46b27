using System.Collections.Generic;
using System.Linq;
using Alriria;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Rendering;

/// <summary>
/// The InGame scene (InGameScene) with the stalking enemy: the enemy prefab Chara_Search_04 (actor
/// ENEMY) as the editor would have set it up, the map MAP_001 laid out for a chase (the player's
/// initial point at x 0, the enemy's point at x 12, a locker to hide in beside the player), and the player
/// prefab's body as the enemy's triggers see it (tagged "Player", with its rigid body). Contacts
/// stands in for the physics step that raises trigger messages between colliders as they meet.
/// </summary>
public static class EnemyScene
{
    public const float EnemyX = 12f, LockerX = 0.3f;
    public static readonly Contacts Physics = new Contacts();

    /// <summary>Starts a new game in InGame (on this map), allows the enemy and lets it appear and patrol, as the scenario's commands do.</summary>
    public static EnemyCharaController StartPatrol()
    {
        InGameScene.Register();
        Host.RegisterResource("Map_001", Map());
        Host.RegisterResource("Chara_Search_04", Enemy());
        var player = (GameObject)Resources.Load("Chara_Search_01");
        player.tag = "Player";
        if (player.GetComponent<Rigidbody2D>() == null) player.AddComponent<Rigidbody2D>();
        if (player.GetComponent<CircleCollider2D>() == null) player.AddComponent<CircleCollider2D>();
        GameRun.Boot();
        InGameScene.Enter();
        Physics.Clear();

        Cymemex.Framework.Core.I.App.gameDataModel.AssignValue("敵出現可否", 1);
        var search = InGameScene.Search;
        search.AppearChara(GameDefine.ACTOR.ENEMY, "EnemyPoint", null, false, 0f, GameDefine.APPEAR_CHARA_TYPE.ENEMY, GameDefine.SEARCH_CHARA_DIRECTION.LEFT, null);
        search.ActionEnemyChara(GameDefine.ENEMY_ACTION_MODE.PARTROL);
        search.AllowEnemyProccess();
        var enemy = Object.FindObjectOfType<EnemyCharaController>();
        var body = Player.GetComponent<CircleCollider2D>();
        foreach (var sender in enemy.GetComponentsInChildren<HitCheckSender>()) Physics.Watch(sender.GetComponent<Collider2D>(), body);
        Physics.Watch(Player.GetComponentsInChildren<BoxCollider2D>().First(c => c.name == "BodyCollider"), Locker);
        return enemy;
    }

    public static SearchCharaController Player => Object.FindObjectOfType<SearchCharaController>();
    public static Collider2D Locker => Object.FindObjectsOfType<BoxCollider2D>().First(c => c.name == "LockerBody");
    public static T Part<T>(Component enemy, string name) where T : Component { return enemy.GetComponentsInChildren<T>(true).First(c => c.name == name); }

    /// <summary>Steps frames, running the contact pass after each.</summary>
    public static void Step(int frames) { for (int i = 0; i < frames; i++) { Host.Step(); Physics.Update(); } }
    public static bool StepUntil(System.Func<bool> condition, int max_frames = 1200)
    {
        for (int i = 0; i < max_frames && !condition(); i++) Step(1);
        return condition();
    }

    /// <summary>
    /// Trigger messages between watched pairs: enter when they come to overlap (or overlap on the first
    /// step), stay while they do, exit when they part, for enabled colliders. A collider switched on
    /// where it already overlaps gets no enter (the game checks that case itself).
    /// </summary>
    public sealed class Contacts
    {
        readonly List<(Collider2D a, Collider2D b)> pairs = new List<(Collider2D, Collider2D)>();
        readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        public void Clear() { pairs.Clear(); touching.Clear(); }
        public void Watch(Collider2D a, Collider2D b) { pairs.Add((a, b)); }
        public void Update()
        {
            foreach (var p in pairs.ToList())
            {
                bool live = p.a != null && p.b != null && p.a.isActiveAndEnabled && p.b.isActiveAndEnabled;
                bool now = p.a != null && p.b != null && Overlap(p.a, p.b), was = touching.Contains(p);
                if (now) touching.Add(p); else touching.Remove(p);
                if (!live) continue;
                if (now && !was) Physics2D.SendTriggerEnter(p.a, p.b);
                else if (now) Physics2D.SendTriggerStay(p.a, p.b);
                else if (was) Physics2D.SendTriggerExit(p.a, p.b);
            }
        }
        /// <summary>Whether the shapes overlap, whether or not the colliders are switched on.</summary>
        static bool Overlap(Collider2D a, Collider2D b)
        {
            bool ea = a.enabled, eb = b.enabled;
            a.enabled = b.enabled = true;
            var found = new Collider2D[16];
            int n = a.OverlapCollider(new ContactFilter2D { useTriggers = true }, found);
            a.enabled = ea; b.enabled = eb;
            return found.Take(n).Contains(b);
        }
    }

    // ---- prefabs ----

    static GameObject Node(Transform parent, string name, float x = 0f) { var go = InGameScene.Node(parent, name); go.transform.localPosition = new Vector3(x, 0f, 0f); return go; }

    /// <summary>MAP_001 for the chase: initial point, the enemy's point with its pop point, and a locker (HIDE_BACK).</summary>
    static GameObject Map()
    {
        var map = Host.Prefab("Map_001");
        var initial = Node(map.transform, "InitialPoint");
        var enemy_point = Node(map.transform, "EnemyPoint", EnemyX).AddComponent<SearchPointController>();
        Host.Set(enemy_point, "searchPointName", "EnemyPoint");
        Host.Set(enemy_point, "searchPointContainerList", new SearchPointController.SearchPointContainerList());
        var locker = Node(map.transform, "Locker", LockerX);
        var body = Node(locker.transform, "LockerBody");
        body.tag = "ReactBody";
        body.AddComponent<BoxCollider2D>().isTrigger = true;
        var point = locker.AddComponent<SearchPointController>();
        Host.Set(point, "searchPointName", "Locker");
        var list = new SearchPointController.SearchPointContainerList();
        list.Add(new SearchPointController.SearchPointContainer
        {
            target = body, scenarioLabel = string.Empty, procTrigger = GameDefine.ACTIVATE_TYPE.HIDE_BACK,
            compareList = new SearchPointController.CompareDataList(), beginOperateVariableList = new SearchPointController.OperateVariableList(),
        });
        Host.Set(point, "searchPointContainerList", list);
        var ctrl = map.AddComponent<SearchMapController>();
        Host.Set(ctrl, "initialPoint", initial.transform);
        Host.Set(ctrl, "cameraMoveLimit", new SearchMapController.CameraMoveLimit { leftBottom = new Vector2(-20, -5), rightTop = new Vector2(20, 5) });
        Host.Set(ctrl, "enemyPopPointList", new List<Transform> { Node(map.transform, "PopPoint", EnemyX).transform });
        Host.Set(ctrl, "environmentSound", string.Empty);
        return map;
    }

    /// <summary>
    /// The enemy: rigs for the side and front motions (animator states with their lengths, the
    /// one-shot ones reporting their end), the light-up, its voice source, the four trigger boxes
    /// reaching ahead of it (appear, detect = STAY, attack begin, attack: its box off, as Initialize
    /// leaves it to the prefab), the head it drops and the push and block colliders.
    /// </summary>
    static GameObject Enemy()
    {
        var enemy = Host.Prefab("Chara_Search_04");
        enemy.AddComponent<SortingGroup>();
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<CircleCollider2D>();
        enemy.AddComponent<EnemyOperationController>();
        var motion = Node(enemy.transform, "Motion");
        foreach (var state in new[] { GameDefine.SEARCH_CHARA_MOTION_STATE.SIDE, GameDefine.SEARCH_CHARA_MOTION_STATE.FRONT })
        {
            var rig = Node(motion.transform, "Body_" + state);
            var animator = rig.AddComponent<Animator>();
            foreach (var (name, seconds) in new[] { ("SwingStop", 0.3f), ("AttackOnce", 1.5f), ("PullOut", 0.5f), ("LookAround", 1f) })
            {
                animator.SetStateLength(name, seconds);
                animator.AddStateBehaviour(name, ScriptableObject.CreateInstance<StateController>());
            }
            Node(rig.transform, "Sprite").AddComponent<SpriteRenderer>();
            Node(rig.transform, "bone_focus");
            Host.Set(rig.AddComponent<SearchCharaAnimatorController>(), "motion_state", state);
        }
        motion.AddComponent<EnemyCharaMotionController>();
        Node(enemy.transform, "LightUp").AddComponent<Light2D>();
        enemy.transform.Find("LightUp").gameObject.AddComponent<EnemyLightUpController>();
        Node(enemy.transform, "Voice").AddComponent<AudioSource>();
        HitCheckSender Trigger(string name, float reach, HitCheckSender.TYPE type = HitCheckSender.TYPE.TRIGGER)
        {
            var go = Node(enemy.transform, name);
            var box = go.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(reach, 2f);
            box.offset = new Vector2(reach / 2f, 0f);
            var sender = go.AddComponent<HitCheckSender>();
            Host.Set(sender, "checkTimingType", type);
            return sender;
        }
        var ctrl = enemy.AddComponent<EnemyCharaController>();
        Host.Set(ctrl, "actor", GameDefine.ACTOR.ENEMY);
        var param = new CharacterParameter();
        Host.Set(param, "walkSpeed", 3f);
        Host.Set(param, "runSpeed", 5f);
        Host.Set(ctrl, "charaParam", param);
        Host.Set(ctrl, "appearTriggerCtrl", Trigger("AppearTrigger", 1f));
        Host.Set(ctrl, "playerDetectorCtrl", Trigger("Detector", 5f, HitCheckSender.TYPE.STAY));
        Host.Set(ctrl, "attackBeginInteractionCtrl", Trigger("AttackBegin", 1f));
        var attack = Trigger("Attack", 2.5f);
        attack.GetComponent<BoxCollider2D>().enabled = false;
        Host.Set(ctrl, "attackInteractionCtrl", attack);
        Host.Set(ctrl, "dropHead", Node(enemy.transform, "Head"));
        Host.Set(ctrl, "playerPushCollider", Node(enemy.transform, "Push").AddComponent<BoxCollider2D>());
        Host.Set(ctrl, "playerBlockCollider", Node(enemy.transform, "Block").AddComponent<BoxCollider2D>());
        return enemy;
    }
}
