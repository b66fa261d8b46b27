/*
 * Holds the shared vocabulary of the script system: the COMMAND enum naming every instruction,
 * scale constants that turn whole numbers written in scripts into floats, sentinel ids, and
 * dictionaries that turn Japanese script words into enum values or flags. COMMAND_TO_ENUM resolves
 * an "@" keyword to a COMMAND, while the other dictionaries resolve argument words. Command
 * classes read their own value slots and use these members, as SetWait and SetWindow multiply by
 * TIME_BASE and SetName and SetText look speakers up in STR_TO_ACTORID. Every field is static or
 * const, so no instance is needed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alriria
{
    public class ScriptDefine 
    {
        /// <summary>
        /// Commands are numbered in blocks whose first member sets a round value (sound 0, system
        /// 100, items 200, stills 300, backgrounds 400, characters 500, text 600 and so on); each
        /// later member is the previous value plus one, so STOP_BGM is 1 and FACIAL_CHARA is 502.
        /// Inserting a member mid-block renumbers the rest of that block, and because C# accepts
        /// duplicate enum values silently, a block grown past the next round start would share
        /// numbers with it.
        /// </summary>
        public enum COMMAND
        {
            /// <summary>
            /// Below every real command; no COMMAND_TO_ENUM key maps to it.
            /// </summary>
            NONE = -1,
            // アート系
            PLAY_BGM = 0,
            STOP_BGM,
            PLAY_SE,
            STOP_SE,
            PLAY_JINGLE,
            PLAY_VOICE,
            PLAY_ENVIRONMENT_SOUND,
            STOP_ENVIRONMENT_SOUND,
            // ゲームシステム系
            CHANGE_MODE = 100,  /* モード変更 */
            ENABLE_CHATBOX,     /* チャットボックス */
            // アイテム系
            SHOW_ITEM = 200,     /* アイテム表示 */
            HIDE_ITEM,           /* アイテム非表示 */
            // NVL系
            SHOW_EVENT_STILL = 300, /* スチル表示 */
            HIDE_EVENT_STILL,       /* スチル非表示 */
            /// <summary>
            /// Backgrounds restart at 400 rather than following the stills, so HIDE_BG is 401 and
            /// SHAKE_BG is 402.
            /// </summary>
            SHOW_BG = 400,      /* 背景表示 */
            HIDE_BG,            /* 背景非表示 */
            SHAKE_BG,           /* 背景揺らし */
            SHOW_CHARA = 500,      /* キャラ表示 */
            HIDE_CHARA,            /* キャラ非表示 */
            FACIAL_CHARA,          /* キャラ表情変更 */
            MOVE_CHARA,            /* キャラ位置移動 */
            SCALE_CHARA,           /* キャラ拡縮 */
            ACTION_CHARA,          /* キャラ動作 */
            COLOR_CHARA,           /* キャラカラー */
            /// <summary>
            /// Text commands: SET_NAME 600, SET_TEXT 601, SET_CHAT 602.
            /// </summary>
            SET_NAME = 600,        /* 名前 */
            SET_TEXT,              /* テキスト */
            SET_CHAT,              /* チャット描画 */
            SET_WAIT = 700,        /* 待機 */
            PLAY_SHAKE = 800,     /* 振動 */
            STOP_SHAKE,           /* 振動停止 */
            PLAY_SCREEN_EFF = 900, /* 画面効果 */
            TELEVISION_EFF,       /* テレビ効果 */
            CHROMATIC_EFF,        /* 色収差効果 */
            SATURATION_EFF,       /* 彩度効果 */
            CAMERA_SHAKE_EFF,     /* 手ブレ効果 */
            STOP_SCREEN_EFF,      /* スクリーンエフェクト解除 */
            TRANSITION_IN = 1000, /* 画面遷移・イン */
            TRANSITION_OUT,        /* 画面遷移・アウト */
            // 探索系
            JUMP = 1100,               /* ジャンプ */
            LESS_THAN,              /* 以下の時 */
            GREATER_THAN,           /* 以上の時 */
            EQUAL_TO,               /* 同一の時 */
            OPERATION_CHARA,
            /// <summary>
            /// Arithmetic on variables occupies 1200 to 1202.
            /// </summary>
            ASSIGN_VALUE = 1200,    /* 代入 */
            ADD_VALUE,              /* 加算 */
            SUB_VALUE,              /* 減算 */
            /// <summary>
            /// This block runs from 1300 to ZOOM_CAMERA at 1306, which must stay below the explicit
            /// 1350 start.
            /// </summary>
            UPDATE_SEARCH_POINT = 1300,      /* 探索ポイント更新 */
            MOVE_PLACE,                 /* 場所移動 */
            SET_BLUR,                   /* ブラー設定 */
            SET_CAMERA_MOVE_LIMIT,      /* カメラ移動可否 */
            MOVE_CAMERA,                /* カメラ移動 */
            FOCUS_CAMERA,               /* カメラフォーカス */
            ZOOM_CAMERA,                /* カメラ拡縮 */
            /// <summary>
            /// Search-character commands run from 1350 to ACTION_ENEMY_CHARA at 1358.
            /// </summary>
            APPEAR_SEARCH_CHARA = 1350,      /* 探索キャラ：出現 */
            DELETE_SEARCH_CHARA,        /* 探索キャラ：消去 */
            MOVE_SEARCH_CHARA,          /* 探索キャラ：移動 */
            ACTION_SEARCH_CHARA,        /* 探索キャラ：動作 */
            FACIAL_SEARCH_CHARA,       /* 探索キャラ：表情 */
            LIGHT_SEARCH_CHARA,         /* 探索キャラ：ライト */
            CHANGE_RUNAWAY_CHARA,       /* 探索キャラ：逃走可否 */
            JOIN_SEARCH_CHARA,          /* 探索キャラ：加入 */
            ACTION_ENEMY_CHARA,          /* 敵：動作 */
            OPEN_STILL = 1400,            /* スチル開放 */
            OPEN_ENDING,            /* エンディング開放 */
            /// <summary>
            /// Gimmick commands take 1600 to 1605; nothing is numbered in the 1500s.
            /// </summary>
            OPEN_GIMMICK = 1600,              /* ギミック：呼出 */
            START_GIMMICK,          /* ギミック：開始 */
            CLOSE_GIMMICK,          /* ギミック：終了 */
            STILL_ACTION,           /* ギミック：スチル動作 */
            STILL_CHANGE,           /* ギミック：スチル切替 */
            CHANGE_TIMELIMIT_STATE, /* 制限時間 */
            CHANGE_SCENARIO = 1700,     /* シナリオ変更 */
            SET_WINDOW = 1800,     /* ウィンドウ設定 */
            /// <summary>
            /// Runs to ALLOW_SKIP at 2006; IS_ADULT_MODE is set far apart at 10000.
            /// </summary>
            OPEN_ACHIVEMENT = 2000,    /* 実績開放 */
            SET_CINEMATIC_MODE,   /* シネマモード */
            GAMEOVER,             /* ゲームオーバー */
            OPEN_SAVEMODE,        /* セーブモード */
            GOTO_STAFFROLL,       /* スタッフロール */
            GENERATE_RANDOM,       /* 乱数取得 */
            ALLOW_SKIP,            /* スキップ可否 */
            // システム系
            IS_ADULT_MODE = 10000      /* 成人向け（システム内部) */
        }

        /// <summary>
        /// Kinds of variable store, valued 0 to 3 in declaration order. InspectorName only changes
        /// the label Unity shows for each member in Inspector dropdowns; code and serialized values
        /// still use the enum names and numbers.
        /// </summary>
        public enum SCRPIT_VARIABLE : int
        {
            [InspectorName("グローバル")]
            GLOBAL,
            [InspectorName("所持アイテム")]
            ITEM,
            [InspectorName("所持メモ")]
            MEMO,
            [InspectorName("所持マップ")]
            MAP,
        }

        
        // それぞれのコマンドの数値・文字は1000分の1で扱いされる。i.e.) 0.002 + 0.020 = 0.022s
        public const float TIME_BASE = 0.001f;
        /// <summary>
        /// Same thousandth scale as TIME_BASE, for scale factors and other fixed-point numbers: a
        /// written 1500 becomes 1.5f, the same as dividing by INT_TO_FLOAT.
        /// </summary>
        public const float SCALE_BASE = 0.001f;
        public const float FIXED_VALUE_BASE = 0.001f;
        // 記述上の整数から小数に変換するための定数
        public const int INT_TO_FLOAT = 1000;

        /// <summary>
        /// SetText keeps a voice only when its id is greater than this, so -1 or any lower value
        /// means no voice.
        /// </summary>
        public const int NO_VOICE = -1;
        /// <summary>
        /// Marks the absence of a scenario, using the same -1 convention.
        /// </summary>
        public const int NO_SCENARIO = -1;

        // CSVのラベル用
        public const string COMMAND_LABEL = "@ラベル";

        /// <summary>
        /// Fixed variable names as strings; C# string equality is ordinal, so comparisons need the
        /// exact characters.
        /// </summary>
        public const string VALUE_LABEL_CHAPTER = "チャプター";
        public const string VALUE_LABEL_USE_ITEM = "使用アイテム";
        public const string VALUE_LABEL_SUBSTITUTE_DOLL = "身代わり人形";
        public const string VALUE_LABEL_TIMELIMIT = "ワールド制限時間";
        public const string VALUE_LABEL_RANDOM = "乱数値";
        public const string VALUE_LABEL_ENEMY_CAN_POP = "敵出現可否";

        /// <summary>
        /// Mode word to NOVEL_MODE. Like every dictionary here it uses the default string comparer,
        /// which is ordinal: keys match only with identical characters, case and width, and no
        /// extra spaces. The indexer throws KeyNotFoundException on a miss, while TryGetValue
        /// reports false instead.
        /// </summary>
        public static readonly Dictionary<string, GameDefine.NOVEL_MODE> STR_TO_NOVEL_MODE = new Dictionary<string, GameDefine.NOVEL_MODE>(){
            //モード
			{ "シンプル"    , GameDefine.NOVEL_MODE.SIMPLE },
			{ "会話"        , GameDefine.NOVEL_MODE.TALK },
            { "ギミック"    , GameDefine.NOVEL_MODE.GIMMICK },
            { "通話"        , GameDefine.NOVEL_MODE.TELEPHONE},
        };

        /// <summary>
        /// Speaker name to actor. Several spellings share one actor, and minor or unnamed speakers
        /// map to NONE. SetName looks the raw name up with TryGetValue, while SetText indexes
        /// directly, so a mouth-target name missing here throws. Keys must be unique: a duplicate
        /// in this or any other initializer makes the static initializer throw, and every later use
        /// of ScriptDefine then fails with TypeInitializationException.
        /// </summary>
        public static readonly Dictionary<string, GameDefine.ACTOR> STR_TO_ACTORID = new Dictionary<string, GameDefine.ACTOR>() {
            { "無し"                          , GameDefine.ACTOR.NONE },
            { "奈々の友だち"                  , GameDefine.ACTOR.NONE },
            { "オーナー"                      , GameDefine.ACTOR.NONE },
            { "スタッフ"                      , GameDefine.ACTOR.NONE },
            { "少女A"                         , GameDefine.ACTOR.NONE },
            { "少女B"                         , GameDefine.ACTOR.NONE },
            { "アナウンサー"                  , GameDefine.ACTOR.NONE },
            { "生駒"                          , GameDefine.ACTOR.IKOMA },
            { "生駒美桜"                      , GameDefine.ACTOR.IKOMA },
            { "ななチャンネル（生駒）"        , GameDefine.ACTOR.IKOMA },
            { "桜井"                          , GameDefine.ACTOR.SAKURAI },
            { "桜井奈々"                      , GameDefine.ACTOR.SAKURAI },
            { "白石"                          , GameDefine.ACTOR.SHIRAISHI },
            { "白石梓"                        , GameDefine.ACTOR.SHIRAISHI }, 
            { "ななチャンネル（白石）"        , GameDefine.ACTOR.SHIRAISHI },
            { "敵キャラ"                      , GameDefine.ACTOR.ENEMY },
            { "白石姉"                        , GameDefine.ACTOR.SHIRAISHI_SISTER },
            { "幽霊"                          , GameDefine.ACTOR.GHOST },
            { "子どもの霊"                    , GameDefine.ACTOR.GHOST },
            { "全て"                          , GameDefine.ACTOR.ALL },
            { "プレイヤー"                    , GameDefine.ACTOR.PLAYER },
        };

        /// <summary>
        /// Three strength words, none, weak and strong, to SHOE_TYPE.
        /// </summary>
        public static readonly Dictionary<string, GameDefine.SHOE_TYPE> STR_TO_SHOETYPE = new Dictionary<string, GameDefine.SHOE_TYPE>(){
            { "無" , GameDefine.SHOE_TYPE.NONE },
            { "弱" , GameDefine.SHOE_TYPE.LITE },
            { "強" , GameDefine.SHOE_TYPE.STRONG }
        };

		/// <summary>
		/// Direction words for left, right, front and back to search-character facings.
		/// </summary>
		public static readonly Dictionary< string, GameDefine.SEARCH_CHARA_DIRECTION > STR_TO_CHARA_DIR = new Dictionary<string, GameDefine.SEARCH_CHARA_DIRECTION>() {
            { "左" , GameDefine.SEARCH_CHARA_DIRECTION.LEFT },
            { "右" , GameDefine.SEARCH_CHARA_DIRECTION.RIGHT },
            { "正面" , GameDefine.SEARCH_CHARA_DIRECTION.FRONT },
            { "背面" , GameDefine.SEARCH_CHARA_DIRECTION.BACK },
        };

        /// <summary>
        /// Absent maps to false and present to true; other words are not keys.
        /// </summary>
        public static readonly Dictionary<string, bool> STR_TO_BOOL = new Dictionary<string, bool>(){
            { "無" , false },
            { "有" , true },
        };

        /// <summary>
        /// Enlarge maps to true and shrink to false, so true means zoom in.
        /// </summary>
        public static readonly Dictionary<string, bool> STR_TO_CAMERA_ZOOM = new Dictionary<string, bool>(){
            { "拡大", true },
            { "縮小", false },
        };

    /// <summary>
    /// Chooses the main image or the call partner's image.
    /// </summary>
    public static readonly Dictionary<string, GameDefine.IMAGE_TARGET> STR_TO_IMG_TARGET = new Dictionary<string, GameDefine.IMAGE_TARGET>(){
            { "メイン", GameDefine.IMAGE_TARGET.MAIN },
            { "通話先", GameDefine.IMAGE_TARGET.TELEPHONE },
        };

        /// <summary>
        /// Shake targets; one key selects ALL rather than listing each target.
        /// </summary>
        public static readonly Dictionary<string, GameDefine.SHAKE_TARGET> STR_TO_SHAKE = new Dictionary<string, GameDefine.SHAKE_TARGET>(){
            { "キャラ"      , GameDefine.SHAKE_TARGET.CHARA },
	        { "ウィンドウ"  , GameDefine.SHAKE_TARGET.WINDOW },
	        { "背景"        , GameDefine.SHAKE_TARGET.BG },
	        { "ギミック"    , GameDefine.SHAKE_TARGET.GIMMICK },
	        { "マップ"      , GameDefine.SHAKE_TARGET.MAP},
	        { "全て"        , GameDefine.SHAKE_TARGET.ALL},
        };

        /// <summary>
        /// Four named screen effects; the other effects have their own COMMAND values instead.
        /// </summary>
        public static readonly Dictionary<string, GameDefine.SCREEN_EFF> STR_TO_SCREEN_EFF = new Dictionary<string, GameDefine.SCREEN_EFF>() {
            {"セピア"     , GameDefine.SCREEN_EFF.SEPIA},
            {"ヴィネット" , GameDefine.SCREEN_EFF.VIGNETTE},
            {"集中線"     , GameDefine.SCREEN_EFF.CENTRAL_LINE},
            {"録画"       , GameDefine.SCREEN_EFF.RECORDING}
        };

        /// <summary>
        /// Whether a camera focus aims at a search point or a character.
        /// </summary>
        public static readonly Dictionary<string, GameDefine.FOCUS_TARGET_TYPE> STR_TO_FOCUS_TARGET_TYPE = new Dictionary<string, GameDefine.FOCUS_TARGET_TYPE>() {
            { "探索ポイント", GameDefine.FOCUS_TARGET_TYPE.SEARCH_POINT },
	        { "キャラクター", GameDefine.FOCUS_TARGET_TYPE.CHARACTER}
        };

		/// <summary>
		/// Main, enemy and other, where other becomes NPC.
		/// </summary>
		public static readonly Dictionary<string, GameDefine.APPEAR_CHARA_TYPE> STR_TO_APPEAR_CHARA_TYPE = new Dictionary<string, GameDefine.APPEAR_CHARA_TYPE>() {
            { "メイン", GameDefine.APPEAR_CHARA_TYPE.MAIN },
	        { "敵", GameDefine.APPEAR_CHARA_TYPE.ENEMY},
			{ "その他", GameDefine.APPEAR_CHARA_TYPE.NPC}
        };

        /// <summary>
        /// Four enemy behaviour modes keyed by their Japanese mode names.
        /// </summary>
        public static readonly Dictionary<string, GameDefine.ENEMY_ACTION_MODE> STR_TO_ENEMY_ACTION_MODE = new Dictionary<string, GameDefine.ENEMY_ACTION_MODE>() {
            { "待ち伏せモード", GameDefine.ENEMY_ACTION_MODE.AMBUSH },
	        { "覗き込みモード", GameDefine.ENEMY_ACTION_MODE.LOOKINTO},
			{ "追跡モード",     GameDefine.ENEMY_ACTION_MODE.CHASE},
            { "頭取れるモード", GameDefine.ENEMY_ACTION_MODE.DROPHEAD}
        };

        /// <summary>
        /// Black or red game-over effect.
        /// </summary>
        public static readonly Dictionary<string, GameDefine.GAMEOVER_EFFECT> STR_TO_GAMEOVER_EFF = new Dictionary<string, GameDefine.GAMEOVER_EFFECT>() {
            { "黒" , GameDefine.GAMEOVER_EFFECT.BLACK },
	        { "赤" , GameDefine.GAMEOVER_EFFECT.RED}
        };

        /// <summary>
        /// Good or bad ending type; StaffRoll reads its ending as a raw integer, not through this
        /// table.
        /// </summary>
        public static readonly Dictionary<string, GameDefine.END_TYPE> STR_TO_END_TYPE = new Dictionary<string, GameDefine.END_TYPE>() {
            { "グッド" , GameDefine.END_TYPE.GOOD },
	        { "バッド" , GameDefine.END_TYPE.BAD}
        };

        /// <summary>
        /// Start, change time and stop states for the time limit.
        /// </summary>
        public static readonly Dictionary<string, GameDefine.TIMELIMIT_STATE> STR_TO_TIMELIMIT_STATE = new Dictionary<string, GameDefine.TIMELIMIT_STATE>() {
            { "開始" , GameDefine.TIMELIMIT_STATE.START },
            { "時間変更" , GameDefine.TIMELIMIT_STATE.CHANGE_TIME},
	        { "停止" , GameDefine.TIMELIMIT_STATE.STOP}
        };

        public static readonly Dictionary<string, COMMAND> COMMAND_TO_ENUM = new Dictionary<string, COMMAND>() {
            // アート系
            { "@BGM再生"        		, COMMAND.PLAY_BGM },
            { "@BGM停止"        		, COMMAND.STOP_BGM },
            { "@SE再生"         		, COMMAND.PLAY_SE },
            { "@SE停止"         		, COMMAND.STOP_SE },
            { "@JINGLE再生"     		, COMMAND.PLAY_JINGLE },
            { "@VOICE再生"     			, COMMAND.PLAY_VOICE },
            { "@環境音再生"     		, COMMAND.PLAY_ENVIRONMENT_SOUND },
            { "@環境音停止"     		, COMMAND.STOP_ENVIRONMENT_SOUND },
            // ゲームシステム系
            { "@モード変更"        	    , COMMAND.CHANGE_MODE },
            { "@チャットボックス"      	, COMMAND.ENABLE_CHATBOX },
            // アイテム系
            { "@アイテム表示"           , COMMAND.SHOW_ITEM },
            { "@アイテム非表示"         , COMMAND.HIDE_ITEM },
            // NVL系
            { "@スチル表示"           , COMMAND.SHOW_EVENT_STILL },
            { "@スチル非表示"         , COMMAND.HIDE_EVENT_STILL },
            { "@背景表示"           , COMMAND.SHOW_BG },
            { "@背景非表示"         , COMMAND.HIDE_BG },
            { "@背景揺らし"         , COMMAND.SHAKE_BG },
            { "@キャラ表示"           , COMMAND.SHOW_CHARA },
            { "@キャラ非表示"         , COMMAND.HIDE_CHARA },
            { "@キャラ表情変更"       , COMMAND.FACIAL_CHARA },
            { "@キャラ位置変更"           , COMMAND.MOVE_CHARA },
            { "@キャラ拡縮"         , COMMAND.SCALE_CHARA },
            { "@キャラ動作"       , COMMAND.ACTION_CHARA },
            { "@キャラカラー"       , COMMAND.COLOR_CHARA },
            { "@名前"           , COMMAND.SET_NAME },
            { "@テキスト"        , COMMAND.SET_TEXT },
            { "@チャット"        , COMMAND.SET_CHAT },
            { "@待機"        , COMMAND.SET_WAIT },
            { "@振動"      , COMMAND.PLAY_SHAKE },
            { "@振動停止"   , COMMAND.STOP_SHAKE},
            { "@画面効果"      , COMMAND.PLAY_SCREEN_EFF },
            { "@テレビ効果"   , COMMAND.TELEVISION_EFF},
            { "@色収差効果" , COMMAND.CHROMATIC_EFF},
            { "@彩度効果" , COMMAND.SATURATION_EFF},
            { "@手ブレ効果" , COMMAND.CAMERA_SHAKE_EFF},
            { "@画面効果解除" , COMMAND.STOP_SCREEN_EFF},
            { "@トランジションイン"     , COMMAND.TRANSITION_IN},
            { "@トランジションアウト"     , COMMAND.TRANSITION_OUT},
            // 探索系
            { "@ジャンプ"      		    , COMMAND.JUMP},
            { "@以下の時"               , COMMAND.LESS_THAN},
            { "@以上の時"               , COMMAND.GREATER_THAN},
            { "@同一の時"               , COMMAND.EQUAL_TO},
            { "@操作キャラ"            , COMMAND.OPERATION_CHARA},
            { "@代入"      	   	 	    , COMMAND.ASSIGN_VALUE},
            { "@加算"      	   	 	    , COMMAND.ADD_VALUE},
            { "@減算"      	   	 	    , COMMAND.SUB_VALUE},
            { "@探索更新"           ,COMMAND.UPDATE_SEARCH_POINT },
            { "@場所移動"           ,COMMAND.MOVE_PLACE },
            { "@ブラー設定"         ,COMMAND.SET_BLUR },
            { "@カメラ移動制限"       ,COMMAND.SET_CAMERA_MOVE_LIMIT },
            { "@カメラ移動"        ,COMMAND.MOVE_CAMERA },
            { "@カメラ拡縮"        ,COMMAND.ZOOM_CAMERA },
            { "@カメラフォーカス"    ,COMMAND.FOCUS_CAMERA },
            { "@キャラ出現"   ,COMMAND.APPEAR_SEARCH_CHARA },
            { "@キャラ削除"     ,COMMAND.DELETE_SEARCH_CHARA },
            { "@キャラ移動"     ,COMMAND.MOVE_SEARCH_CHARA },
            { "@キャラアクション"   ,COMMAND.ACTION_SEARCH_CHARA },
            { "@キャラフェイス"  ,COMMAND.FACIAL_SEARCH_CHARA },
            { "@キャラライト"  ,COMMAND.LIGHT_SEARCH_CHARA },
            { "@キャラ逃走"        ,COMMAND.CHANGE_RUNAWAY_CHARA },
            { "@キャラ加入"    ,COMMAND.JOIN_SEARCH_CHARA },
            { "@敵アクション"  , COMMAND.ACTION_ENEMY_CHARA },
            { "@スチル開放"          , COMMAND.OPEN_STILL },
            { "@エンディング開放"     , COMMAND.OPEN_ENDING },
            { "@ギミック呼出"       ,COMMAND.OPEN_GIMMICK },
            {"@ギミック開始"        ,COMMAND.START_GIMMICK  },
            {"@ギミック終了"        ,COMMAND.CLOSE_GIMMICK  },
            {"@スチル動作"          ,COMMAND.STILL_ACTION   },
            {"@スチル切替"          ,COMMAND.STILL_CHANGE   },
			{"@制限時間"            ,COMMAND.CHANGE_TIMELIMIT_STATE},
            { "@シナリオ変更",COMMAND.CHANGE_SCENARIO },
            { "@ウィンドウ設定" ,COMMAND.SET_WINDOW  },
            { "@実績解除"        ,COMMAND.OPEN_ACHIVEMENT },
            { "@シネマモード"    ,COMMAND.SET_CINEMATIC_MODE},
            { "@ゲームオーバー"   ,COMMAND.GAMEOVER},
            { "@セーブモード"    ,COMMAND.OPEN_SAVEMODE },
            { "@スタッフロール"  ,COMMAND.GOTO_STAFFROLL },
            { "@乱数"      	   	 	    , COMMAND.GENERATE_RANDOM},
            { "@スキップ可否"       ,COMMAND.ALLOW_SKIP },
            //システム内部
			{ "@成人向け", COMMAND.IS_ADULT_MODE },
        };

	}

}
