/*
 * Loads the game's master data and asset bundles into in-memory tables, serves lookups from them,
 * and holds the script-variable state that save slots read and write. LoadGameMasterData must run
 * first: it fills the script-variable table and keeps some sheets in the tmp_ fields. LoadGameData
 * then uses those fields to load prefabs, textures and scenarios, resolves thumbnails by label,
 * resets values through the slot overload with -1, and drops most tmp_ fields. Variable getters,
 * comparisons and assignments search the categories in dictionary order and stop at the first
 * matching label. Save and load move values between that table and GameSaveData through
 * Core.I.App.gameData.
 */
using AssetBundles.Manager;
using Data;
using Cymemex.AssetBundle;
using Cymemex.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Alriria.GameData;
using static Alriria.SearchPointController;

namespace Alriria
{
    /// <summary>
    /// ゲームデータモデル
    /// </summary>
    public class GameDataModel
    {
        /// <summary>
        /// Set only by ApplyPlayingScenario, and reset to -1 when a slot load finds no save.
        /// SaveGameData writes both into the save record. A successful slot load leaves them
        /// unchanged.
        /// </summary>
        public int PlayingScenarioId { get; private set; }
        public int ScenarioIdx       { get; private set; }
        /// <summary>
        /// Both are filled at the end of LoadGameMasterData from the NEWGAME_PARAM asset.
        /// LoadGameData(int) uses them to seed the search map when a slot is empty, so they hold
        /// default values until master data has loaded.
        /// </summary>
        public GameDefine.ACTOR NewGameFirstPlayableActor { get; private set; }
        public DestinationAreaData NewGameFirstIntoMapData { get; private set; }

        /// <summary>
        /// Batch size for scenario loading. For example, with 25 counted rows the loader is flushed
        /// at the 10th, the 20th and the 25th row, because the 25th is the last non-adult row.
        /// </summary>
        private const int SCENARIO_DATA_LOAD_GROUP_NUM = 10;

        /// <summary>
        /// Indices into the int[4] stored for each script variable. LoadGameMasterData builds each
        /// array as {DEFAULT, MAX, MIN, DEFAULT}, so the current value starts at the default and
        /// slot 3 keeps the default for later resets.
        /// </summary>
        private const int SCRIPT_VALUE_VAL = 0;
        private const int SCRIPT_VALUE_MAX = 1;
        private const int SCRIPT_VALUE_MIN = 2;
        private const int SCRIPT_VALUE_DEF = 3;

        // マスターデータのファイル名
        private readonly Dictionary<MASTER_DATA_TYPE, string> MASTER_DATA_NAME_LIST = new Dictionary<MASTER_DATA_TYPE, string>()
        {
            { MASTER_DATA_TYPE.GAME_DATA,                     "GameData" },               // ゲームデータ
            { MASTER_DATA_TYPE.ITEM_DATA,                     "ItemData" },               // アイテムデータ
            { MASTER_DATA_TYPE.SCRIPT_VALUES,                 "ScriptValues" },           // スクリプト変数データ
            { MASTER_DATA_TYPE.ADV_CHARA_DATA,                "AdvCharaData" },           // ADVキャラ演出用データ
            { MASTER_DATA_TYPE.SEARCH_CHARA_DATA,             "SearchCharaData" },        // 調査パートキャラ演出用データ
            { MASTER_DATA_TYPE.ENDING_DATA,                   "EndingData" },             // エンディングパラメータ
            { MASTER_DATA_TYPE.EVENTSTILL_DATA,               "EventStillData" },         // EVENT静止パラメータ
            { MASTER_DATA_TYPE.MUSIC_DATA,                    "MusicData" },              // 楽曲パラメータ
            { MASTER_DATA_TYPE.ENEMY_AMBUSH_DATA,             "EnemyAmbushData" },        // 敵出現パラメータ
            { MASTER_DATA_TYPE.NEWGAME_PARAM,                 "NewGameParameter" },       // 新規パラメータ
        };

        /// <summary>
        /// Sheet names inside the GameData asset, matched exactly through List.Find. If no sheet
        /// has the name, Find yields null and reading .list throws NullReferenceException.
        /// </summary>
        public static readonly Dictionary<GAME_DATA_TYPE, string> GAME_DATA_KEY = new Dictionary<GAME_DATA_TYPE, string>()
        {
            { GAME_DATA_TYPE.CHARA,                       "Chara" },              // エンティティ：キャラクター
            { GAME_DATA_TYPE.SEARCH_CHARA,                "SearchChara" },        // エンティティ：調査パートキャラクター
            { GAME_DATA_TYPE.BG,                          "Bg" },                 // エンティティ：背景
            { GAME_DATA_TYPE.THUMBNAIL,                   "Thumbnail" },          // エンティティ：サムネイル
            { GAME_DATA_TYPE.SCENARIO,                    "Scenario" },           // エンティティ：シナリオ
            { GAME_DATA_TYPE.TRANSITION,                  "RuleImg" },            // エンティティ：場転演出選択肢
            { GAME_DATA_TYPE.GIMMICK,                     "Gimmick" },            // エンティティ：ギミック
            { GAME_DATA_TYPE.MAP,                         "Map" },                // エンティティ：マップ
        };

        /// <summary>
        /// Sheet names inside the ScriptValues asset. Each sheet feeds exactly one SCRPIT_VARIABLE
        /// category in LoadGameMasterData. "Map" also appears in GAME_DATA_KEY, but it is looked up
        /// in a different asset.
        /// </summary>
        public static readonly Dictionary<SCRIPT_VALUE_TYPE, string> SCRIPT_VALUE_KEY = new Dictionary<SCRIPT_VALUE_TYPE, string>()
        {
            { SCRIPT_VALUE_TYPE.GLOBAL,    "Global" },         // スクリプト変数：グローバル
            { SCRIPT_VALUE_TYPE.ITEM,      "Item" },           // スクリプト変数：アイテム
            { SCRIPT_VALUE_TYPE.MEMO,      "Memo" },           // スクリプト変数：メモ
            { SCRIPT_VALUE_TYPE.MAP,       "Map" },            // スクリプト変数：エリア
        };

        /// <summary>
        /// Sheet names inside the AdvCharaData asset. Their rows are kept as raw Param lists.
        /// </summary>
        public static readonly Dictionary<ADV_CHARA_DATA_TYPE, string> ADV_CHARA_DATA_KEY = new Dictionary<ADV_CHARA_DATA_TYPE, string>()
        {
            { ADV_CHARA_DATA_TYPE.POSE,                    "Pose" },          // ADVキャラ演出用データ：キャラポーズ
            { ADV_CHARA_DATA_TYPE.FACIAL,                  "Facial" },        // ADVキャラ演出用データ：キャラ表情
        };

        /// <summary>
        /// Sheet names inside the SearchCharaData asset. Each sheet is converted with its own fixed
        /// layer number.
        /// </summary>
        public static readonly Dictionary<SEARCH_CHARA_DATA_TYPE, string> SEARCH_CHARA_DATA_KEY = new Dictionary<SEARCH_CHARA_DATA_TYPE, string>()
        {
            { SEARCH_CHARA_DATA_TYPE.POSE,                    "Pose" },        // 調査パートキャラ演出用データ：キャラポーズ
            { SEARCH_CHARA_DATA_TYPE.EYE,                     "Eye" },         // 調査パートキャラ演出用データ：キャラ目ポーズ
            { SEARCH_CHARA_DATA_TYPE.LIP,                     "Lip" },         // 調査パートキャラ演出用データ：キャラ口ポーズ
        };

        /// <summary>
        /// The label is both the key under which an asset is queued in AssetBundleLoader and the
        /// key for the name-based getters and thumbnail matching, so labels must be unique within a
        /// sheet.
        /// </summary>
        public abstract class BaseGameData
        {
            public string label;
            protected BaseGameData() { }
        }

        public class ObjectData : BaseGameData
        {
            public GameObject prefab;
        }

        public class ImageData : BaseGameData
        {
            public Sprite sprite;
        }

        /// <summary>
        /// The sprite inherited from ImageData is set only after the item's texture has loaded.
        /// GetItemDataList filters on itemType.
        /// </summary>
        public class ItemData : ImageData
        {
            public int itemId;
            public string nameLocalizeLabel;            // アイテム名（ローカライズラベル）
            public string descLocalizeLabel;            // アイテム説明文（ローカライズラベル）
            public int itemType;
        }

        /// <summary>
        /// The scenario field stays null until the row's batch is flushed in LoadGameData. It also
        /// stays null if the row produced no load operation.
        /// </summary>
        public class ScenarioData : BaseGameData
        {
            public int scenarioId;
            public Alriria.ScenarioData scenario;
        }

        public class TransitionData : BaseGameData
        {
            public Texture2D ruleImg;
        }

        public class GimmickData : BaseGameData
        {
            public int id;
            public GameObject prefab;
        }

        /// <summary>
        /// The thumbnail is the loaded thumbnail whose label equals the map's label, or null when
        /// no thumbnail matches.
        /// </summary>
        public class MapData : BaseGameData
        {
            public int id;
            public GameObject prefab;
            public Sprite thumbnail;
        }

        /// <summary>
        /// The thumbnail is matched by label from the thumbnail sheet.
        /// GetStillGimmickIdFromGalleryId turns stillGimmickLabel into a gimmick id.
        /// </summary>
        public class EventStillData : BaseGameData
        {
            public int id;                              // ID
            public Sprite thumbnail;                    // サムネイル
            public GameDefine.EXTRA_STILL_TYPE type;    // 種類
            public int switchNumMax;                    // 最大変化数
            public string stillGimmickLabel;            // 対応ギミックのラベル
        }

        /// <summary>
        /// The thumbnail and the snapshot both come from the thumbnail sheet, matched by
        /// THUMBNAIL_LABEL and SNAPSHOT_LABEL.
        /// </summary>
        public class EndingData : BaseGameData
        {
            public int id;                              // ID
            public Sprite thumbnail;                    // サムネイル
            public Sprite snapshot;                     // スナップショット
            public string scenarioLabel;                // 調査完了時のシナリオラベル
        }

        /// <summary>
        /// Built by the convert lambda in LoadGameMasterData. The layer is 0 for pose rows, 2 for
        /// eye rows and 3 for lip rows. State is parsed from the MOTION text.
        /// </summary>
        public class SearchCharaMotionData
        {
            public string name;                                     // 名称
            public GameDefine.SEARCH_CHARA_MOTION_STATE state;      // 動作状態
            public int layer;                                       // レイヤー
            public string animationName;                            // アニメーション名
            public float blendTime;                                 // ブレンド時間
            public float offsetY;                                   // オフセットY
            public bool isFlipX;                                    // FlipX
            public bool isBgObj;                                    // isBgObj
        }

        /// <summary>
        /// 敵出現データ
        /// </summary>
        private class EnemyAmbushData
        {
            /// <summary>
            /// The map label matched by GetEnemyAmbushPointIdx and IsChasableMap.
            /// </summary>
            public string mapName;                      // マップ名
            /// <summary>
            /// Always five entries, CHAPTER_1 through CHAPTER_5, so index = chapter − 1. A value
            /// above 0 makes the map a candidate in GetNextAmbushPointIdx for that chapter.
            /// </summary>
            public List<int> ambushTimeList;            // 出現時間リスト
        }

        /// <summary>
        /// マスターデータ種別
        /// </summary>
        enum MASTER_DATA_TYPE
        {
            /// <summary>
            /// Enumerating MASTER_DATA_NAME_LIST's keys in LoadGameMasterData queues one load per
            /// entry here.
            /// </summary>
            GAME_DATA,                      // ゲームデータ
            ITEM_DATA,                      // アイテムデータ
            SCRIPT_VALUES,                  // スクリプト変数データ
            ADV_CHARA_DATA,                 // ADVキャラ演出用データ
            SEARCH_CHARA_DATA,              // 調査パートキャラ演出用データ
            ENDING_DATA,                    // エンディングパラメータ
            EVENTSTILL_DATA,                // EVENT静止パラメータ
            MUSIC_DATA,                     // 楽曲パラメータ
            ENEMY_AMBUSH_DATA,              // 敵出現パラメータ
            NEWGAME_PARAM,                  // 新規パラメータ
        }

        /// <summary>
        /// ゲームデータエンティティの種別
        /// </summary>
        public enum GAME_DATA_TYPE
        {
            CHARA,
            SEARCH_CHARA,
            BG,
            THUMBNAIL,
            SCENARIO,
            TRANSITION,
            GIMMICK,
            MAP,
        }

        /// <summary>
        /// スクリプト変数エンティティの種別
        /// </summary>
        public enum SCRIPT_VALUE_TYPE
        {
            GLOBAL,
            ITEM,
            MEMO,
            MAP,
        }

        /// <summary>
        /// ADV演出用キャラクターエンティティの種別
        /// </summary>
        public enum ADV_CHARA_DATA_TYPE
        {
            POSE,
            FACIAL,
        }

        /// <summary>
        /// 調査パートキャラクターエンティティの種別
        /// </summary>
        public enum SEARCH_CHARA_DATA_TYPE
        {
            POSE,
            EYE,
            LIP,
        }

        /// <summary>
        /// Holds the result of the last gameData.Load or gameData.Save. It is null after loading an
        /// empty slot.
        /// </summary>
        private GameSaveData currentSaveData;
        /// <summary>
        /// Created once in the constructor and never reassigned. Loads and ApplySearchMapInfo go
        /// through its Apply or SetFirstData, so GetCurrentSearchMapInfo always returns this same
        /// object.
        /// </summary>
        private SearchMapInfo currentSearchMapInfo;
        /// <summary>
        /// Keyed by the sheet's ID column. GetSearchCharaPrefab indexes it with
        /// (int)GameDefine.ACTOR, so the IDs must match actor values.
        /// </summary>
        private Dictionary<int, ObjectData> searchCharaObjList;             // 調査パートキャラ                   
        private Dictionary<int, ObjectData> advCharaObjList;                // ADVキャラ
        private Dictionary<int, ImageData> bgList;                          // 背景
        private List<ItemData> itemList;                                    // アイテム
        private List<EnemyAmbushData> enemyAmbushDataList;                  // 敵出現データリスト
        private List<Entity_AdvChara.Param> advCharaFaceDataList;           // ADVキャラ表情演出データ
        private List<Entity_AdvChara.Param> advCharaPoseDataList;           // ADVキャラポーズ演出データ
        private Dictionary<SEARCH_CHARA_DATA_TYPE, List<SearchCharaMotionData>> searchCharaDataList;       // 調査パートキャラ演出用データ
        private List<Entity_MusicData.Param> musicDataList;                 // 楽曲データリスト
        private List<EventStillData> eventStillDataList;                    // EVENT絵リスト
        private List<EndingData> endingDataList;                            // エンディングリスト
        private Dictionary<int, TransitionData> transitionList;             // 場転演出選択肢
        /// <summary>
        /// Category → label → int[4] laid out as in the SCRIPT_VALUE_ indices. When a label exists
        /// in two categories, every lookup method uses the first category in enumeration order.
        /// </summary>
        private Dictionary<ScriptDefine.SCRPIT_VARIABLE, Dictionary<string, int[]>> scriptValueList;   // 変数値リスト
        private List<ScenarioData> scenarioList;                            // シナリオスクリプト
        private List<MapData> mapList;                                      // マップ
        private List<GimmickData> gimmickList;                              // ギミック
        /// <summary>
        /// Written by SetPlayingBgmId. Nothing shown here reads it.
        /// </summary>
        private int playingBgmId;                                           // 再生中のBGMID

        // 一時的にデータを保持しているクラス
        private Entity_GameData tmp_gameMasterData;
        /// <summary>
        /// Set by LoadGameMasterData and read by the item stage of LoadGameData, then nulled at the
        /// end of LoadGameData.
        /// </summary>
        private Entity_Item tmp_ItemMasterData;
        /// <summary>
        /// Read by the event-still stage of LoadGameData. Unlike the other tmp_ fields, it is not
        /// nulled afterwards.
        /// </summary>
        private List<Entity_EventStillData.Param> tmp_EventStillMasterDataList;
        private List<Entity_EndingData.Param> tmp_EndingMasterDataList;
        /// <summary>
        /// Keyed by ID but searched by label. It exists only between the thumbnail stage and the
        /// end of LoadGameData, where it is set to null.
        /// </summary>
        private Dictionary<int, ImageData> tmp_ThumbnailList;

        /// <summary>
        /// Every collection starts empty. The ADV lists and musicDataList stay null until
        /// LoadGameMasterData assigns them, so their getters need master data loaded first.
        /// </summary>
        public GameDataModel()
        {
            currentSearchMapInfo = new SearchMapInfo();
            searchCharaObjList = new Dictionary<int, ObjectData>();
            advCharaObjList = new Dictionary<int, ObjectData>();
            bgList = new Dictionary<int, ImageData>();
            tmp_ThumbnailList = new Dictionary<int, ImageData>();
            itemList = new List<ItemData>();
            transitionList = new Dictionary<int, TransitionData>();
            searchCharaDataList = new Dictionary<SEARCH_CHARA_DATA_TYPE, List<SearchCharaMotionData>>();
            eventStillDataList = new List<EventStillData>();
            endingDataList = new List<EndingData>();
            scenarioList = new List<ScenarioData>();
            mapList = new List<MapData>();
            gimmickList = new List<GimmickData>();
            enemyAmbushDataList = new List<EnemyAmbushData>();
            // One empty label dictionary is made per SCRPIT_VARIABLE value, so later code can
            // index any category without a key check.
            var scriptType = Enum.GetValues(typeof(ScriptDefine.SCRPIT_VARIABLE));
            scriptValueList = new Dictionary<ScriptDefine.SCRPIT_VARIABLE, Dictionary<string, int[]>>();
            foreach (ScriptDefine.SCRPIT_VARIABLE type in scriptType)
            {
                scriptValueList.Add(type, new Dictionary<string, int[]>());
            }
        }

        /// <summary>
        /// Queues every master data file on one loader and yields once, then reads each asset by
        /// its file name. It must run once per instance before LoadGameData: a second call would
        /// hit Dictionary.Add with existing keys and throw.
        /// </summary>
        public IEnumerator LoadGameMasterData()
        {
            // マスターデータをロード
            var loader = new AssetBundleLoader();
            // The file name is also used as the loader key, which is why each GetAsset below
            // passes the same string from MASTER_DATA_NAME_LIST.
            foreach (MASTER_DATA_TYPE id in MASTER_DATA_NAME_LIST.Keys)
            {
                var file_name = MASTER_DATA_NAME_LIST[id];
                loader.AddOperation(file_name, LoadAssetBundle.LoadMasterDataOperation(file_name));
            }
            // All ten files are queued before this single yield, and every GetAsset call comes
            // after it.
            yield return loader;
            // ゲームデータ
            tmp_gameMasterData = loader.GetAsset<ScriptableObject>(MASTER_DATA_NAME_LIST[MASTER_DATA_TYPE.GAME_DATA]) as Entity_GameData;
            // スクリプト変数
            var scr_val_sheets = (loader.GetAsset<ScriptableObject>(MASTER_DATA_NAME_LIST[MASTER_DATA_TYPE.SCRIPT_VALUES]) as Entity_ScriptValues).sheets;
            // A missing sheet makes Find return null and the .list access throw, so all four
            // category sheets must exist in the asset.
            var scr_val_global_list = scr_val_sheets.Find(x => x.name.Equals(SCRIPT_VALUE_KEY[SCRIPT_VALUE_TYPE.GLOBAL])).list;
            var scr_val_item_list = scr_val_sheets.Find(x => x.name.Equals(SCRIPT_VALUE_KEY[SCRIPT_VALUE_TYPE.ITEM])).list;
            var scr_val_memo_list = scr_val_sheets.Find(x => x.name.Equals(SCRIPT_VALUE_KEY[SCRIPT_VALUE_TYPE.MEMO])).list;
            var scr_val_map_list = scr_val_sheets.Find(x => x.name.Equals(SCRIPT_VALUE_KEY[SCRIPT_VALUE_TYPE.MAP])).list;
            foreach (var param in scr_val_global_list)
            {
                // Dictionary.Add throws ArgumentException for a label repeated within one
                // category. Global values are added without a log line, unlike the other three
                // categories.
                scriptValueList[ScriptDefine.SCRPIT_VARIABLE.GLOBAL].Add(param.LABEL, new int[] { param.DEFAULT_VAL, param.MAX_VAL, param.MIN_VAL, param.DEFAULT_VAL });
            }
            foreach (var param in scr_val_item_list)
            {
                scriptValueList[ScriptDefine.SCRPIT_VARIABLE.ITEM].Add(param.LABEL, new int[] { param.DEFAULT_VAL, param.MAX_VAL, param.MIN_VAL, param.DEFAULT_VAL });
                Debug.Log($"スクリプト変数({ScriptDefine.SCRPIT_VARIABLE.ITEM})：{param.LABEL} [{param.DEFAULT_VAL}, {param.MAX_VAL}, {param.MIN_VAL}]");
            }
            foreach (var param in scr_val_memo_list)
            {
                scriptValueList[ScriptDefine.SCRPIT_VARIABLE.MEMO].Add(param.LABEL, new int[] { param.DEFAULT_VAL, param.MAX_VAL, param.MIN_VAL, param.DEFAULT_VAL });
                Debug.Log($"スクリプト変数({ScriptDefine.SCRPIT_VARIABLE.MEMO})：{param.LABEL} [{param.DEFAULT_VAL}, {param.MAX_VAL}, {param.MIN_VAL}]");
            }
            foreach (var param in scr_val_map_list)
            {
                scriptValueList[ScriptDefine.SCRPIT_VARIABLE.MAP].Add(param.LABEL, new int[] { param.DEFAULT_VAL, param.MAX_VAL, param.MIN_VAL, param.DEFAULT_VAL });
                Debug.Log($"スクリプト変数({ScriptDefine.SCRPIT_VARIABLE.MAP})：{param.LABEL} [{param.DEFAULT_VAL}, {param.MAX_VAL}, {param.MIN_VAL}]");
            }
            // アイテムデータ
            tmp_ItemMasterData = loader.GetAsset<ScriptableObject>(MASTER_DATA_NAME_LIST[MASTER_DATA_TYPE.ITEM_DATA]) as Entity_Item;
            // ADVキャラ演出用データ
            var adv_chara_data_sheets = (loader.GetAsset<ScriptableObject>(MASTER_DATA_NAME_LIST[MASTER_DATA_TYPE.ADV_CHARA_DATA]) as Entity_AdvChara).sheets;
            // Kept as raw Param rows. GetPoseAnimationLabel searches the pose list by NAME.
            advCharaPoseDataList  = adv_chara_data_sheets.Find(x => x.name.Equals(ADV_CHARA_DATA_KEY[ADV_CHARA_DATA_TYPE.POSE])).list;
            advCharaFaceDataList  = adv_chara_data_sheets.Find(x => x.name.Equals(ADV_CHARA_DATA_KEY[ADV_CHARA_DATA_TYPE.FACIAL])).list;
            // 調査パートキャラ演出用データ
            var search_chara_data_sheets = (loader.GetAsset<ScriptableObject>(MASTER_DATA_NAME_LIST[MASTER_DATA_TYPE.SEARCH_CHARA_DATA]) as Entity_SearchChara).sheets;
            var search_chara_pose_data = search_chara_data_sheets.Find(x => x.name.Equals(SEARCH_CHARA_DATA_KEY[SEARCH_CHARA_DATA_TYPE.POSE])).list;
            var search_chara_eye_data = search_chara_data_sheets.Find(x => x.name.Equals(SEARCH_CHARA_DATA_KEY[SEARCH_CHARA_DATA_TYPE.EYE])).list;
            var search_chara_lip_data = search_chara_data_sheets.Find(x => x.name.Equals(SEARCH_CHARA_DATA_KEY[SEARCH_CHARA_DATA_TYPE.LIP])).list;
            // Maps each SEARCH_CHARA_MOTION_STATE member name to its value. The lookup in convert
            // is case-sensitive and throws KeyNotFoundException if a row's MOTION text is not an
            // exact member name.
            var str_to_motion_state = new Dictionary<string, GameDefine.SEARCH_CHARA_MOTION_STATE>();
            foreach(GameDefine.SEARCH_CHARA_MOTION_STATE state in Enum.GetValues(typeof(GameDefine.SEARCH_CHARA_MOTION_STATE)))
            {
                str_to_motion_state.Add(state.ToString(), state);
            }
            // Turns one sheet into SearchCharaMotionData, tagging every row with the given layer.
            // Rows keep their sheet order, which the Find-based getters rely on when names repeat.
            Func<List<Entity_SearchChara.Param>, int, List<SearchCharaMotionData>> convert = (data_list, layer_id) =>
            {
                var convert_list = new List<SearchCharaMotionData>();
                // The cast to Chara_Search_01_01Define.LAYER only affects how the layer appears in
                // the log message.
                Debug.Log($"ポーズコンバート: {(Chara_Search_01_01Define.LAYER)layer_id} => {data_list.Count}");
                foreach (var _data in data_list)
                {
                    convert_list.Add(new SearchCharaMotionData()
                    {
                        name = _data.NAME,
                        animationName = _data.ANIMATION_LABEL,
                        layer = layer_id,
                        state = str_to_motion_state[_data.MOTION],
                        blendTime = _data.BLEND_TIME,
                        offsetY = _data.OFFSET_Y,
                        isFlipX = _data.FLIP_X,
                        isBgObj = _data.IS_BG_OBJ,
                    });
                }
                return convert_list;
            };
            // Pose, eye and lip get layers 0, 2 and 3. Each Add needs its key absent from
            // searchCharaDataList.
            searchCharaDataList.Add(SEARCH_CHARA_DATA_TYPE.POSE, convert(search_chara_pose_data, 0));
            searchCharaDataList.Add(SEARCH_CHARA_DATA_TYPE.EYE,  convert(search_chara_eye_data,  2));
            searchCharaDataList.Add(SEARCH_CHARA_DATA_TYPE.LIP,  convert(search_chara_lip_data,  3));
            // EVENTSTILLデータ
            tmp_EventStillMasterDataList = (loader.GetAsset<ScriptableObject>(MASTER_DATA_NAME_LIST[MASTER_DATA_TYPE.EVENTSTILL_DATA]) as Entity_EventStillData).sheets.First().list;
            // エンディングデータ
            tmp_EndingMasterDataList = (loader.GetAsset<ScriptableObject>(MASTER_DATA_NAME_LIST[MASTER_DATA_TYPE.ENDING_DATA]) as Entity_EndingData).sheets.First().list;
            // 楽曲データ
            musicDataList = (loader.GetAsset<ScriptableObject>(MASTER_DATA_NAME_LIST[MASTER_DATA_TYPE.MUSIC_DATA]) as Entity_MusicData).sheets.First().list;  // 先頭のシートを使用
            // 敵出現データ
            foreach (var ambush_data_param in (loader.GetAsset<ScriptableObject>(MASTER_DATA_NAME_LIST[MASTER_DATA_TYPE.ENEMY_AMBUSH_DATA]) as Entity_Ambush).sheets.First().list)
            {
                // One entry per row, in sheet order. That order defines the indices used by
                // GetEnemyAmbushPointIdx, GetEnemyAmbushingMapName and GetNextAmbushPointIdx.
                enemyAmbushDataList.Add(new EnemyAmbushData()
                {
                    mapName = ambush_data_param.MAP_NAME,
                    ambushTimeList = new List<int>()
                    {
                        ambush_data_param.CHAPTER_1,
                        ambush_data_param.CHAPTER_2,
                        ambush_data_param.CHAPTER_3,
                        ambush_data_param.CHAPTER_4,
                        ambush_data_param.CHAPTER_5,
                    },
                });
            }
            // 新規ゲーム用パラメータ
            var new_game_param = loader.GetAsset<ScriptableObject>(MASTER_DATA_NAME_LIST[MASTER_DATA_TYPE.NEWGAME_PARAM]) as NewGameParameter;
            // The asset's field is spelled fistIntoMapData and is read as it stands.
            NewGameFirstPlayableActor = new_game_param.firstPlayableActor;
            NewGameFirstIntoMapData = new_game_param.fistIntoMapData;
        }

        /// <summary>
        /// Needs LoadGameMasterData to have finished, because every stage reads the tmp_ fields.
        /// Most stages make a fresh loader, queue one operation per row, yield once and then assign
        /// assets by label. Items, gimmicks and maps instead yield once per row, and scenarios load
        /// in batches. Event stills, endings and map thumbnails are resolved from the thumbnail
        /// stage, so that stage must come before them.
        /// </summary>
        public IEnumerator LoadGameData()
        {
            // A pivot of (0.5, 0.5) centers every background, thumbnail and item sprite made
            // below.
            var sprite_pivot = Vector2.one * 0.5f;

            // 調査パートキャラ取得
            var result = tmp_gameMasterData.sheets.Find(x => x.name.Equals(GAME_DATA_KEY[GAME_DATA_TYPE.SEARCH_CHARA])).list;
            var loader = new AssetBundleLoader();
            foreach (var param in result)
            {
                AssetBundleLoadOperation operation = null;
                operation = LoadAssetBundle.LoadOperation<GameObject>(param.BUNDLE_NAME, param.FILE_NAME);
                // The entry is added even when no operation was returned, so every row's ID is
                // present. A repeated ID makes Add throw.
                searchCharaObjList.Add(param.ID, new ObjectData() { label = param.LABEL });
                if (operation != null)
                {
                    loader.AddOperation(param.LABEL, operation);
                }
            }
            yield return loader;
            // Walks every entry, including rows that queued no operation. Their prefab comes from
            // whatever GetAsset returns for an unqueued label.
            foreach (var data in searchCharaObjList.Values)
            {
                data.prefab = loader.GetAsset<GameObject>(data.label);
            }

            // ADVキャラ取得
            var result1 = tmp_gameMasterData.sheets.Find(x => x.name.Equals(GAME_DATA_KEY[GAME_DATA_TYPE.CHARA])).list;
            // Each stage replaces the loader, so an asset is read from the loader whose operations
            // contained it.
            loader = new AssetBundleLoader();
            foreach (var param in result1)
            {
                AssetBundleLoadOperation operation = null;
                operation = LoadAssetBundle.LoadOperation<GameObject>(param.BUNDLE_NAME, param.FILE_NAME);
                advCharaObjList.Add(param.ID, new ObjectData() { label = param.LABEL });
                if (operation != null)
                {
                    loader.AddOperation(param.LABEL, operation);
                }
            }
            yield return loader;
            foreach (var data in advCharaObjList.Values)
            {
                data.prefab = loader.GetAsset<GameObject>(data.label);
            }

            // シナリオデータ取得（10件ずつロード）
            loader = new AssetBundleLoader();
            var scenario_sheet = tmp_gameMasterData.sheets.Find(x => x.name.Equals(GAME_DATA_KEY[GAME_DATA_TYPE.SCENARIO])).list;
            int data_count = 0;
            var loaded_list = new List<int>();
            for (int i = 0, i_max = scenario_sheet.Count; i < i_max; i++)
            {
                var param = scenario_sheet[i];
                // Adult rows are skipped entirely. They never enter scenarioList and do not
                // advance data_count, so GetScenarioData returns null for them.
                if(!param.IS_ADULT)
                {
                    data_count++;
                    AssetBundleLoadOperation operation = null;
                    operation = LoadAssetBundle.LoadOperation<Alriria.ScenarioData>(param.BUNDLE_NAME, param.FILE_NAME);
                    // The entry is added before loading, and its scenario is filled in only when
                    // the batch flushes.
                    scenarioList.Add(new ScenarioData() { scenarioId = param.ID, label = param.LABEL });
                    if (operation != null)
                    {
                        loader.AddOperation(param.LABEL, operation);
                        // Only IDs that queued an operation are recorded, so rows with no
                        // operation keep a null scenario.
                        loaded_list.Add(param.ID);
                    }
                    // The batch is flushed every SCENARIO_DATA_LOAD_GROUP_NUM counted rows or on
                    // the sheet's last row that is not adult; only the counter of non-adult rows
                    // advances, so skipped rows do not shift the grouping.
                    if(data_count % SCENARIO_DATA_LOAD_GROUP_NUM == 0 || scenario_sheet.FindIndex(i + 1, x => !x.IS_ADULT) < 0)
                    {
                        // Worked example: 13 rows with an adult row at index 5. data_count reaches
                        // 10 at index 10 and flushes. At index 12 FindIndex(13, …) returns −1, so
                        // the last two rows flush together.
                        yield return loader;
                        foreach(var id in loaded_list)
                        {
                            // Find returns the first entry with this ID, so a repeated scenario ID
                            // fills only the earlier entry.
                            var data = scenarioList.Find(x => x.scenarioId == id);
                            data.scenario = loader.GetAsset<Alriria.ScenarioData>(data.label);
                        }
                        // The loader is disposed after each flush, and the same instance then
                        // takes the next batch's operations.
                        loader.Dispose();
                        loaded_list.Clear();
                    }
                }
            }

            // 背景取得
            loader = new AssetBundleLoader();
            var b_result = tmp_gameMasterData.sheets.Find(x => x.name.Equals(GAME_DATA_KEY[GAME_DATA_TYPE.BG])).list;
            foreach (var param in b_result)
            {
                AssetBundleLoadOperation operation = null;
                operation = LoadAssetBundle.LoadOperation<Texture2D>(param.BUNDLE_NAME, param.FILE_NAME);
                // As with characters, every row gets an entry keyed by ID, and a repeated ID
                // throws.
                bgList.Add(param.ID, new ImageData() { label = param.LABEL});
                if (operation != null)
                {
                    loader.AddOperation(param.LABEL, operation);
                }
            }
            yield return loader;
            foreach (var data in bgList.Values)
            {
                var tex2d = loader.GetAsset<Texture2D>(data.label);
                // The sprite covers the whole texture. A null texture here would throw on .width.
                data.sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), sprite_pivot);
            }

            // サムネイル全取得
            loader = new AssetBundleLoader();
            var thumbnail_result = tmp_gameMasterData.sheets.Find(x => x.name.Equals(GAME_DATA_KEY[GAME_DATA_TYPE.THUMBNAIL])).list;
            foreach (var param in thumbnail_result)
            {
                AssetBundleLoadOperation operation = null;
                operation = LoadAssetBundle.LoadOperation<Texture2D>(param.BUNDLE_NAME, param.FILE_NAME);
                // Stored by ID but later matched by label for event stills, endings and maps.
                tmp_ThumbnailList.Add(param.ID, new ImageData() { label = param.LABEL });
                if (operation != null)
                {
                    loader.AddOperation(param.LABEL, operation);
                }
            }
            yield return loader;
            foreach (var data in tmp_ThumbnailList.Values)
            {
                var tex2d = loader.GetAsset<Texture2D>(data.label);
                data.sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), sprite_pivot);
            }

            // 場転演出取得
            loader = new AssetBundleLoader();
            var tr_result = tmp_gameMasterData.sheets.Find(x => x.name.Equals(GAME_DATA_KEY[GAME_DATA_TYPE.TRANSITION])).list;
            foreach (var param in tr_result)
            {
                AssetBundleLoadAssetOperation operation = null;
                operation = LoadAssetBundle.LoadOperation<Texture2D>(param.BUNDLE_NAME, param.FILE_NAME);
                transitionList.Add(param.ID, new TransitionData() { label = param.LABEL });
                if (operation != null)
                {
                    loader.AddOperation(param.LABEL, operation);
                }
            }
            yield return loader;
            foreach (var data in transitionList.Values)
            {
                // Transition rule images are kept as Texture2D rather than being wrapped in a
                // sprite.
                data.ruleImg = loader.GetAsset<Texture2D>(data.label);
            }

            // アイテム取得
            loader = new AssetBundleLoader();
            // Items come from the first sheet of the item asset. A row whose operation is null is
            // left out of itemList entirely, unlike the background and thumbnail rows.
            var item_result = tmp_ItemMasterData.sheets.First().list;
            foreach (var param in item_result)
            {
                AssetBundleLoadOperation operation = null;
                operation = LoadAssetBundle.LoadOperation<Texture2D>(param.BUNDLE_NAME, param.FILE_NAME);
                if (operation != null)
                {
                    var data = new ItemData()
                    {
                        itemId = param.ID,
                        label = param.LABEL,
                        nameLocalizeLabel = param.LOCALIZE_LABEL,
                        descLocalizeLabel = param.LOCALIZE_DESC,
                        itemType = param.TYPE,
                    };
                    itemList.Add(data);
                    loader.AddOperation(param.LABEL, operation);
                    // Each item yields on its own, so N items mean N waits rather than one batch.
                    yield return loader;
                    var tex2d = loader.GetAsset<Texture2D>(data.label);
                    // The item just added is the last element, because only this loop appends to
                    // itemList.
                    itemList[itemList.Count - 1].sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), sprite_pivot);
                    // The loader is disposed after every item and the same instance is reused for
                    // the next.
                    loader.Dispose();
                }
            }

            // EVENTSTILL絵
            foreach (Entity_EventStillData.Param data in tmp_EventStillMasterDataList)
            {
                // Built without any asset loading, purely from the master rows and the thumbnails
                // loaded above.
                var data_param = new EventStillData()
                {
                    id = data.ID,
                    label = data.LABEL,
                    stillGimmickLabel = data.GIMMICK_LABEL,
                    type = (GameDefine.EXTRA_STILL_TYPE)data.TYPE,
                    switchNumMax = data.SWITCH_MAX,
                };
                // FirstOrDefault on the dictionary yields a default pair whose Value is null when
                // no label matches, so the .sprite access throws for an unmatched THUMBNAIL_LABEL.
                var find_thumbnail = tmp_ThumbnailList.FirstOrDefault(x => x.Value.label.Equals(data.THUMBNAIL_LABEL));
                data_param.thumbnail = find_thumbnail.Value.sprite;
                eventStillDataList.Add(data_param);
            }

            // エンディング
            foreach (Entity_EndingData.Param data in tmp_EndingMasterDataList)
            {
                // Built the same way as event stills, with both sprites taken from the thumbnail
                // list by label.
                var data_param = new EndingData()
                {
                    id = data.ID,
                    label = data.LABEL,
                    scenarioLabel = data.SCENARIO_LABEL,
                };
                var find_thumbnail = tmp_ThumbnailList.FirstOrDefault(x => x.Value.label.Equals(data.THUMBNAIL_LABEL));
                data_param.thumbnail = find_thumbnail.Value.sprite;
                // Snapshots live in the same thumbnail sheet and are found by SNAPSHOT_LABEL. Like
                // the thumbnail lookup, this throws if no label matches.
                var find_snapshot = tmp_ThumbnailList.FirstOrDefault(x => x.Value.label.Equals(data.SNAPSHOT_LABEL));
                data_param.snapshot = find_snapshot.Value.sprite;
                endingDataList.Add(data_param);
            }

            // ギミック
            loader = new AssetBundleLoader();
            // Same per-row pattern as items: rows without an operation are skipped, and each row
            // yields and disposes the loader on its own.
            var gimmick_sheet = tmp_gameMasterData.sheets.Find(x => x.name.Equals(GAME_DATA_KEY[GAME_DATA_TYPE.GIMMICK])).list;
            foreach (var param in gimmick_sheet)
            {
                AssetBundleLoadOperation operation = null;
                operation = LoadAssetBundle.LoadOperation<GameObject>(param.BUNDLE_NAME, param.FILE_NAME);
                if (operation != null)
                {
                    var g_data = new GimmickData()
                    {
                        id = param.ID,
                        label = param.LABEL,
                    };
                    gimmickList.Add(g_data);
                    loader.AddOperation(param.LABEL, operation);
                    yield return loader;
                    // The prefab is read back by the row's LABEL, the same key used in
                    // AddOperation.
                    gimmickList[gimmickList.Count - 1].prefab = loader.GetAsset<GameObject>(param.LABEL);
                    loader.Dispose();
                }
            }

            // マップ
            loader = new AssetBundleLoader();
            // Same per-row pattern as gimmicks, plus a thumbnail matched on the map's own label.
            var map_sheet = tmp_gameMasterData.sheets.Find(x => x.name.Equals(GAME_DATA_KEY[GAME_DATA_TYPE.MAP])).list;
            foreach (var param in map_sheet)
            {
                AssetBundleLoadOperation operation = null;
                operation = LoadAssetBundle.LoadOperation<GameObject>(param.BUNDLE_NAME, param.FILE_NAME);
                if (operation != null)
                {
                    var m_data = new MapData()
                    {
                        id = param.ID,
                        label = param.LABEL,
                    };
                    mapList.Add(m_data);
                    loader.AddOperation(param.LABEL, operation);
                    yield return loader;
                    mapList[mapList.Count - 1].prefab = loader.GetAsset<GameObject>(param.LABEL);
                    loader.Dispose();
                    // Unlike the event-still and ending lookups, the ?. gives a null thumbnail
                    // instead of throwing when no thumbnail label equals the map label.
                    var find_thumbnail = tmp_ThumbnailList.FirstOrDefault(x => x.Value.label.Equals(param.LABEL));
                    mapList[mapList.Count - 1].thumbnail = find_thumbnail.Value?.sprite;
                }
            }

            // 読み込み終わったのでマスターデータを削除
            LoadGameData(-1);
            // After this, LoadGameData cannot be rerun on this instance, because its first stage
            // dereferences tmp_gameMasterData.
            tmp_gameMasterData = null;
            tmp_ItemMasterData = null;
            tmp_EndingMasterDataList = null;
            tmp_ThumbnailList = null;

            // Ends the coroutine explicitly after the cleanup above.
            yield break;
        }

        /// <summary>
        /// Returns null for unknown IDs, including adult rows that were never added.
        /// </summary>
        public ScenarioData GetScenarioData(int scenario_id)
        {
            return scenarioList.FirstOrDefault(x => x.scenarioId == scenario_id);
        }

        /// <summary>
        /// Matches the sheet LABEL exactly. Returns null when no entry matches.
        /// </summary>
        public ScenarioData GetScenarioData(string scenario_name)
        {
            return scenarioList.FirstOrDefault(x => x.label.Equals(scenario_name));
        }

        /// <summary>
        /// The ContainsKey guard returns null for actors missing from the sheet instead of
        /// throwing.
        /// </summary>
        public GameObject GetSearchCharaPrefab(GameDefine.ACTOR actor)
        {
            if (searchCharaObjList.ContainsKey((int)actor))
            {
                return searchCharaObjList[(int)actor].prefab;
            }
            return null;
        }

        /// <summary>
        /// Same guarded lookup as the search-part character, over the ADV character table.
        /// </summary>
        public GameObject GetAdvCharaPrefab(GameDefine.ACTOR actor)
        {
            if (advCharaObjList.ContainsKey((int)actor))
            {
                return advCharaObjList[(int)actor].prefab;
            }
            return null;
        }

        /// <summary>
        /// FirstOrDefault yields null for an unknown label, and the .prefab access then throws.
        /// GetMapThumbnail uses ?. for the same case.
        /// </summary>
        public GameObject GetMapPrefab(string map_name)
        {
            return mapList.FirstOrDefault(x => x.label.Equals(map_name)).prefab;
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for an unknown ID. IsExistsTransitionRuleImg can
        /// check first.
        /// </summary>
        public Texture2D GetTransitionRuleImg(int transition_id)
        {
            return transitionList[transition_id].ruleImg;
        }

        /// <summary>
        /// Throws KeyNotFoundException when bg_id was not in the background sheet.
        /// </summary>
        public Sprite GetBgImage(int bg_id)
        {
            return bgList[bg_id].sprite;
        }

        /// <summary>
        /// Builds a new list on each call, in sheet order, holding only items of the given type.
        /// </summary>
        public List<ItemData> GetItemDataList(int item_type)
        {
            return itemList.Where(x => x.itemType == item_type).ToList();
        }

        public ItemData GetItemData(int item_id)
        {
            return itemList.Find(x => x.itemId == item_id);
        }

        /// <summary>
        /// Goes through GetItemData, so an unknown ID gives null and the .sprite access throws.
        /// </summary>
        public Sprite GetItemImage(int item_id)
        {
            return GetItemData(item_id).sprite;
        }

        public Sprite GetItemImage(string item_label)
        {
            // Matches the item LABEL exactly. Throws if no item has it.
            return itemList.Find(x => x.label.Equals(item_label)).sprite;
        }

        public List<Entity_MusicData.Param> GetMusicDataList()
        {
            // Returns the stored list itself, so changes made by callers are seen by
            // GetLocalizedMusicLabel.
            return musicDataList;
        }

        public string GetLocalizedMusicLabel(int id)
        {
            // Throws when no row has the ID, because Find returns null.
            return musicDataList.Find(x => x.ID == id).LOCALIZE_LABEL;
        }

        public string GetPoseAnimationLabel(string pose_name)
        {
            // Searches the ADV pose sheet by NAME and returns the first match's ANIMATION_LABEL.
            // Throws when no row matches.
            return advCharaPoseDataList.Find(x => x.NAME.Equals(pose_name)).ANIMATION_LABEL;
        }

        public SearchCharaMotionData GetSearchCharaPoseData(string pose_name)
        {
            // Returns the first pose row with the name, or null when none matches.
            return searchCharaDataList[SEARCH_CHARA_DATA_TYPE.POSE].Find(x => x.name.Equals(pose_name));
        }

        public SearchCharaMotionData GetSearchCharaEyePoseData(string pose_name)
        {
            // Returns the first eye row with the name, or null when none matches.
            return searchCharaDataList[SEARCH_CHARA_DATA_TYPE.EYE].Find(x => x.name.Equals(pose_name));
        }

        public SearchCharaMotionData GetSearchCharaLipPoseData(string pose_name)
        {
            // Returns the first lip row with the name, or null when none matches.
            return searchCharaDataList[SEARCH_CHARA_DATA_TYPE.LIP].Find(x => x.name.Equals(pose_name));
        }

        public GameObject GetGimmick(int gimmick_id)
        {
            // Throws when no gimmick has the ID.
            return gimmickList.Find(x => x.id == gimmick_id).prefab;
        }

        public int GetStillGimmickIdFromGalleryId(int gallery_id)
        {
            // Two steps: gallery ID → the still's gimmick label → the gimmick ID with that label.
            // Either lookup throws on a missing entry.
            var gimmick_label = eventStillDataList.Find(x => x.id == gallery_id).stillGimmickLabel;
            return gimmickList.Find(x => x.label.Equals(gimmick_label)).id;
        }

        public GameDefine.EXTRA_STILL_TYPE GetStillTypeFromGalleryId(int gallery_id)
        {
            // Throws when no event still has the gallery ID.
            return eventStillDataList.Find(x => x.id == gallery_id).type;
        }

        public int GetStillSwitchNumMaxFromGalleryId(int gallery_id)
        {
            // Throws when no event still has the gallery ID.
            return eventStillDataList.Find(x => x.id == gallery_id).switchNumMax;
        }

        public string GetEndingScenarioLabelFromGalleryId(int gallery_id)
        {
            // Uses the ending list, so gallery_id here is an ending ID.
            return endingDataList.Find(x => x.id == gallery_id).scenarioLabel;
        }

        public Sprite GetGalleryThumbnail(int gallery_id)
        {
            // Returns the thumbnail resolved in LoadGameData. Throws for an unknown ID.
            return eventStillDataList.Find(x => x.id == gallery_id).thumbnail;
        }

        public Sprite GetEndingThumbnail(int ending_id)
        {
            // Throws for an unknown ending ID.
            return endingDataList.Find(x => x.id == ending_id).thumbnail;
        }

        public Sprite GetEndingSnapShot(int ending_id)
        {
            // Throws for an unknown ending ID.
            return endingDataList.Find(x => x.id == ending_id).snapshot;
        }

        public Sprite GetMapThumbnail(string map_name)
        {
            // ?. turns an unknown map label into null rather than an exception.
            return mapList.Find(x => x.label.Equals(map_name))?.thumbnail;
        }

        public List<int> GetGalerryIdList()
        {
            // IDs come in sheet order, and the list is a new one on each call.
            return eventStillDataList.Select(x => x.id).ToList();
        }

        public List<int> GetEndingIdList()
        {
            // IDs come in sheet order, and the list is a new one on each call.
            return endingDataList.Select(x => x.id).ToList();
        }

        public bool IsExistsTransitionRuleImg(int transition_id)
        {
            // A linear scan over the pairs that gives the same answer as ContainsKey.
            return transitionList.Any(pair => pair.Key == transition_id);
        }

        public int GetEnemyAmbushPointIdx(string map_name)
        {
            // Returns −1 when the map has no ambush row. Otherwise returns the index used by the
            // methods below.
            return enemyAmbushDataList.FindIndex(x => x.mapName.Equals(map_name));
        }

        public bool IsChasableMap(string map_name)
        {
            // True when the map has any ambush row, whatever its chapter times.
            return enemyAmbushDataList.Any(x => x.mapName.Equals(map_name));
        }

        public string GetEnemyAmbushingMapName(int data_idx)
        {
            // data_idx must be a valid index. −1 from GetEnemyAmbushPointIdx throws
            // ArgumentOutOfRangeException.
            return enemyAmbushDataList[data_idx].mapName;
        }

        public float GetEnemyAmbushingTime(int data_idx)
        {
            // Reads the script value labelled チャプター. Chapter 3 gives index 2, the CHAPTER_3
            // column. A chapter outside 1–5, or −1 for a missing label, indexes out of range and
            // throws.
            var chapter_num = GetScriptValue("チャプター");
            var chapter_idx = chapter_num - 1;
            var time = enemyAmbushDataList[data_idx].ambushTimeList[chapter_idx];
            return time;
        }

        /// <summary>
        /// Walks forward cyclically from current_idx + 1 and stops at the first map with a positive
        /// time for the current chapter. For example, with times [0, 5, 0, 0] and current 3: index
        /// 0 fails, index 1 passes, so 1 is returned.
        /// </summary>
        public int GetNextAmbushPointIdx(int current_idx)
        {
            // チャプター1=0,チャプター2=1,......,チャプター5=4
            var chapter_num = GetScriptValue("チャプター");
            var chapter_idx = chapter_num - 1;
            var max_idx = enemyAmbushDataList.Count;
            var result_idx = current_idx;
            // If no entry is positive, all 1000 steps run and the result is (current + 1000) %
            // count. With 4 entries and current 3, that is 3, the start.
            for(int i = 0; i < 1000; i++)
            {
                result_idx = (result_idx + 1) % max_idx;
                if (enemyAmbushDataList[result_idx].ambushTimeList[chapter_idx] > 0)
                {
                    break;
                }
            }
            return result_idx;
        }

        public void SetPlayingBgmId(int bgm_id)
        {
            playingBgmId = bgm_id;
        }

        public void SetLastLoadedSaveDataSlotIdx(int slot_idx)
        {
            // Only forwards the index to the application's game data.
            Core.I.App.gameData.SetLastLoadedSlotIdx(slot_idx);
        }

        public bool LoadLastSavedData()
        {
            var app = Core.I.App;
            // Loads whichever slot gameData records as last saved, and returns the same success
            // flag.
            return LoadGameData(app.gameData.LastSavedIdx);
        }

        // セーブデータ
        public bool LoadGameData(int slot_idx)
        {
            // Returns true when a save was found and applied. Returns false when the slot was
            // empty and new-game state was seeded.
            var app = Core.I.App;
            currentSaveData = app.gameData.Load(slot_idx);
            // Every value returns to its default first, so labels absent from the save end up at
            // their defaults, not at values left from an earlier session.
            foreach (ScriptDefine.SCRPIT_VARIABLE type in scriptValueList.Keys)
            {
                foreach (var key in scriptValueList[type].Keys)
                {
                    scriptValueList[type][key][SCRIPT_VALUE_VAL] = scriptValueList[type][key][SCRIPT_VALUE_DEF];
                }
            }
            if (currentSaveData != null)
            {
                Debug.Log($"{slot_idx} 番のセーブデータをロードしました.");
                app.ResetPlayTime(currentSaveData.PlayTime);
                foreach (var data in currentSaveData.GlobalDataList)
                {
                    // Saved keys that no longer exist in master data are ignored. Loaded values
                    // are stored without min/max clamping.
                    if(scriptValueList[ScriptDefine.SCRPIT_VARIABLE.GLOBAL].ContainsKey(data.key))
                    {
                        scriptValueList[ScriptDefine.SCRPIT_VARIABLE.GLOBAL][data.key][SCRIPT_VALUE_VAL] = data.value;
                    }
                }
                foreach (var data in currentSaveData.ItemDataList)
                {
                    if (scriptValueList[ScriptDefine.SCRPIT_VARIABLE.ITEM].ContainsKey(data.key))
                    {
                        scriptValueList[ScriptDefine.SCRPIT_VARIABLE.ITEM][data.key][SCRIPT_VALUE_VAL] = data.value;
                    }
                }
                foreach (var data in currentSaveData.MemoDataList)
                {
                    if (scriptValueList[ScriptDefine.SCRPIT_VARIABLE.MEMO].ContainsKey(data.key))
                    {
                        scriptValueList[ScriptDefine.SCRPIT_VARIABLE.MEMO][data.key][SCRIPT_VALUE_VAL] = data.value;
                    }
                }
                foreach (var data in currentSaveData.MapDataList)
                {
                    if (scriptValueList[ScriptDefine.SCRPIT_VARIABLE.MAP].ContainsKey(data.key))
                    {
                        scriptValueList[ScriptDefine.SCRPIT_VARIABLE.MAP][data.key][SCRIPT_VALUE_VAL] = data.value;
                    }
                }

                // セーブデータから検索マップ情報の復元
                currentSearchMapInfo.Apply(currentSaveData.SearchMapInfo);
                // PlayingScenarioId and ScenarioIdx are left unchanged on this path.
                return true;
            }
            //  セーブデータが無いときはNewGameと同じく最初から
            Debug.Log($"{slot_idx} 番目のセーブデータがありません. 初期値を使用します.");
            // Empty slot: scenario state becomes −1, the search map is seeded from the new-game
            // parameters, and play time returns to 0.
            PlayingScenarioId = -1;
            ScenarioIdx = -1;
            currentSearchMapInfo.SetFirstData(NewGameFirstIntoMapData, NewGameFirstPlayableActor);
            app.ResetPlayTime(0);
            return false;
        }

        public void SaveGameData(int slot_idx)
        {
            var app = Core.I.App;
            // Gathers the current play time, scenario position, script-variable table and search
            // map info into one record for gameData.Save.
            var now_data = new TemporaryGameSaveData()
            {
                slot_idx = slot_idx,
                play_time = app.PlayTime,
                scenario_id = PlayingScenarioId,
                scenario_idx = ScenarioIdx,
                script_values = scriptValueList,
                search_map_info = currentSearchMapInfo,
            };
            // The record returned by Save becomes currentSaveData.
            currentSaveData = app.gameData.Save(now_data, true);
            Core.I.SaveData(false);
        }

        public void ApplyPlayingScenario(int scenario_id, int scenario_idx)
        {
            // These values are only stored here. SaveGameData writes them out.
            PlayingScenarioId = scenario_id;
            ScenarioIdx = scenario_idx;
        }

        public void ApplySearchMapInfo(SearchMapInfo src_data)
        {
            // Goes through Apply, so the held instance stays the same object.
            currentSearchMapInfo.Apply(src_data);
        }

        public SearchMapInfo GetCurrentSearchMapInfo()
        {
            // Returns the held instance itself, so callers see later Apply calls.
            return currentSearchMapInfo;
        }

        /// <summary>
        /// The same default reset LoadGameData does, without touching the save data, scenario state
        /// or play time.
        /// </summary>
        public void InitializeScriptValues()
        {
            foreach (var type in scriptValueList.Keys)
            {
                foreach (var key in scriptValueList[type].Keys)
                {
                    scriptValueList[type][key][SCRIPT_VALUE_VAL] = scriptValueList[type][key][SCRIPT_VALUE_DEF];
                }
            }
        }

        /// <summary>
        /// Returns the current value from the first category that has the label, or −1 when none
        /// does. A stored −1 therefore looks the same as a missing label.
        /// </summary>
        public int GetScriptValue(string value_label)
        {
            int val = -1;
            foreach (var data in scriptValueList.Keys)
            {
                if(scriptValueList[data].ContainsKey(value_label))
                {
                    val = scriptValueList[data][value_label][SCRIPT_VALUE_VAL];
                    break;
                }
            }
            return val;
        }

        /// <summary>
        /// Returns false for a missing label, so IsNotEqual returns true for labels that do not
        /// exist.
        /// </summary>
        public bool IsEqualTo(string value_label, int judge_value)
        {
            int[] val = null;
            foreach (KeyValuePair<ScriptDefine.SCRPIT_VARIABLE, Dictionary<string, int[]>> type in scriptValueList)
            {
                if (type.Value.TryGetValue(value_label, out val))
                {
                    return val[SCRIPT_VALUE_VAL] == judge_value;
                }
            }
            return false;
        }

        public bool IsNotEqual(string value_label, int judge_value)
        {
            // Just the negation of IsEqualTo, including its missing-label case.
            return !IsEqualTo(value_label, judge_value);
        }

        /// <summary>
        /// Returns false for a missing label, so IsLessThan and IsGreaterEqThan are both false in
        /// that case.
        /// </summary>
        public bool IsLessThan(string value_label, int judge_value)
        {
            int[] val = null;
            foreach (KeyValuePair<ScriptDefine.SCRPIT_VARIABLE, Dictionary<string, int[]>> type in scriptValueList)
            {
                if (type.Value.TryGetValue(value_label, out val))
                {
                    return val[SCRIPT_VALUE_VAL] < judge_value;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns false when the label is in no category.
        /// </summary>
        public bool IsLessEqThan(string value_label, int judge_value)
        {
            int[] val = null;
            foreach (KeyValuePair<ScriptDefine.SCRPIT_VARIABLE, Dictionary<string, int[]>> type in scriptValueList)
            {
                if (type.Value.TryGetValue(value_label, out val))
                {
                    return val[SCRIPT_VALUE_VAL] <= judge_value;
                }
            }
            return false;
        }


        /// <summary>
        /// Returns false when the label is in no category.
        /// </summary>
        public bool IsGreaterThan(string value_label, int judge_value)
        {
            int[] val = null;
            foreach (KeyValuePair<ScriptDefine.SCRPIT_VARIABLE, Dictionary<string, int[]>> type in scriptValueList)
            {
                if (type.Value.TryGetValue(value_label, out val))
                {
                    return val[SCRIPT_VALUE_VAL] > judge_value;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns false when the label is in no category.
        /// </summary>
        public bool IsGreaterEqThan(string value_label, int judge_value)
        {
            int[] val = null;
            foreach (KeyValuePair<ScriptDefine.SCRPIT_VARIABLE, Dictionary<string, int[]>> type in scriptValueList)
            {
                if (type.Value.TryGetValue(value_label, out val))
                {
                    return val[SCRIPT_VALUE_VAL] >= judge_value;
                }
            }
            return false;
        }

        /// <summary>
        /// Clamps to [MIN, MAX], stores the result and returns it. With max 10 and min 0, assigning
        /// 15 stores and returns 10. Returns −1 when the label is in no category.
        /// </summary>
        public int AssignValue(string value_label, int value)
        {
            foreach (var type in scriptValueList.Keys)
            {
                if (scriptValueList[type].ContainsKey(value_label))
                {
                    int[] _ref_val = scriptValueList[type][value_label];
                    // Only the upper bound is checked when the value exceeds MAX, because the
                    // else-if skips the MIN test.
                    if (value > _ref_val[SCRIPT_VALUE_MAX])
                    {
                        value = _ref_val[SCRIPT_VALUE_MAX];
                    }
                    else if (value < _ref_val[SCRIPT_VALUE_MIN])
                    {
                        value = _ref_val[SCRIPT_VALUE_MIN];
                    }
                    scriptValueList[type][value_label][SCRIPT_VALUE_VAL] = value;
                    return value;
                }
            }
            return -1;
        }

        /// <summary>
        /// Adds to the current value, then clamps to [MIN, MAX]. With value 8, max 10 and an add of
        /// 5, the stored value becomes 10. Returns −1 when the label is missing.
        /// </summary>
        public int AddValue(string value_label, int value)
        {
            int execute_val;
            foreach (var type in scriptValueList.Keys)
            {
                if (scriptValueList[type].ContainsKey(value_label))
                {
                    int[] _ref_val = scriptValueList[type][value_label];
                    // The sum is computed in plain int arithmetic before clamping.
                    execute_val = _ref_val[SCRIPT_VALUE_VAL] + value;
                    if (execute_val > _ref_val[SCRIPT_VALUE_MAX])
                    {
                        execute_val = _ref_val[SCRIPT_VALUE_MAX];
                    }
                    else if (execute_val < _ref_val[SCRIPT_VALUE_MIN])
                    {
                        execute_val = _ref_val[SCRIPT_VALUE_MIN];
                    }
                    scriptValueList[type][value_label][SCRIPT_VALUE_VAL] = execute_val;
                    return value;
                }
            }
            return -1;
        }

        /// <summary>
        /// Subtracts from the current value, then clamps. With value 3, min 0 and a subtract of 5,
        /// the stored value becomes 0. A negative argument raises the value, still capped at MAX.
        /// </summary>
        public int SubValue(string value_label, int value)
        {
            int execute_val;
            foreach (var type in scriptValueList.Keys)
            {
                if (scriptValueList[type].ContainsKey(value_label))
                {
                    int[] _ref_val = scriptValueList[type][value_label];
                    execute_val = _ref_val[SCRIPT_VALUE_VAL] - value;
                    if (execute_val > _ref_val[SCRIPT_VALUE_MAX])
                    {
                        execute_val = _ref_val[SCRIPT_VALUE_MAX];
                    }
                    else if (execute_val < _ref_val[SCRIPT_VALUE_MIN])
                    {
                        execute_val = _ref_val[SCRIPT_VALUE_MIN];
                    }
                    scriptValueList[type][value_label][SCRIPT_VALUE_VAL] = execute_val;
                    return value;
                }
            }
            return -1;
        }
    }
}
