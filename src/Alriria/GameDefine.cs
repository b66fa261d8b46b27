/*
 * Gathers game-wide settings into one sealed class of constants and nested enums, which other code
 * reads directly. It holds a rate denominator, animation key prefixes, Unity collision tag and
 * layer names, a -1 sentinel and two text colours. The enums cover activation types, actors, enemy
 * behaviour, novel and message box modes, screen effects, shake targets and similar choices.
 * Members tagged with InspectorName show those labels in the Unity Inspector, while the stored
 * value is still the member's number.
 */
using UnityEngine;

namespace Alriria
{
    public sealed class GameDefine
    {
        /// <summary>割合の分母</summary>
        public const int RATE_DENOMINATOR = 10000;
        /// <summary>ループモーションの再生キー前方一致</summary>
        public const string LOOP_ANIME_PREFIX = "normal_";
        /// <summary>接触モーションの再生キー前方一致</summary>
        public const string TOUCH_ANIME_PREFIX = "touch_";
        // 接触シナリオの呼出し制限回数
        public const int CALL_SCENARIO_LIMIT_BY_TOUCH_COUNT = 2;
        // 敵キャラ狂化開始の章番号
        public const int ENEMY_BECOME_CRAZY_CHAPTER_NO = 3;
        // 接触判定を受け付けるタグ
        public const string ACCEPT_COLLISION_TAG_ZOOMOBJ = "ZoomedObject";
        public const string ACCEPT_COLLISION_TAG_GIMMICK = "Gimmick";
        public const string ACCEPT_COLLISION_TAG_LIGHT = "Light";
        public const string ACCEPT_COLLISION_TAG_LIGHT_SEARCH_LIGHT = "SearchLight";   // Lightタグを付与しない、SearchのみのLight
        public const string ACCEPT_COLLISION_TAG_REACT_LIGHT = "ReactLight";    // 弱々しい光
        public const string ACCEPT_COLLISION_TAG_REACT_BODY = "ReactBody";  // 生駒の反射体
        // ゲーム内で使用するレイヤ名
        public const string LAYER_FOR_CHARACTER = "MainGame - Character";
        public const string LAYER_FOR_BG_CHARACTER = "MainGame - BgCharacter";
        // 無効値
        public const int INVALID_VALUE = -1;
        // テキスト色
        public static readonly Color NEW_TEXT_COLOR = Color.white;
        /// <summary>
        /// Read text is drawn in opaque 80% grey, slightly dimmer than the white used for new text.
        /// </summary>
        public static readonly Color READ_TEXT_COLOR = new Color(0.8f, 0.8f, 0.8f, 1f);

        // 演出の再生タイプ定義
        public enum ACTIVATE_TYPE
        {
            /// <summary>
            /// Members without explicit values are numbered in declaration order from AUTO = 0 to
            /// HIDE_FRONT = 8. Inserting or reordering members shifts the numbers that Unity has
            /// already serialized.
            /// </summary>
            [InspectorName("自動")] AUTO,
            [InspectorName("キャラと接触")] TOUCH,
            [InspectorName("調査")] SEARCH,
            [InspectorName("ギミック：カーソル")] GIMMICK,
            [InspectorName("ギミック：ライト")] LIGHT_REACTION,
            [InspectorName("奥面へ入る")] INTO_BACK,
            [InspectorName("前面へ入る")] INTO_FRONT,
            [InspectorName("奥面へ隠れる")] HIDE_BACK,
            [InspectorName("前面へ隠れる")] HIDE_FRONT,
            /// <summary>
            /// INVALID is set to -9999 so it stays clear of the 0 to 8 range.
            /// default(ACTIVATE_TYPE) is still AUTO, not INVALID.
            /// </summary>
            INVALID = -9999,
        }

        /// <summary>使用キャラクター</summary>
        public enum ACTOR
        {
            /// <summary>
            /// NONE is 0, so an unset ACTOR field defaults to NONE.
            /// </summary>
            [InspectorName("なし")] NONE,
            [InspectorName("生駒")] IKOMA,
            [InspectorName("桜井")] SAKURAI,
            [InspectorName("白石")] SHIRAISHI,
            [InspectorName("敵キャラ")] ENEMY,
            [InspectorName("白石姉")] SHIRAISHI_SISTER,
            [InspectorName("幽霊")] GHOST,
            [InspectorName("全員")] ALL,
            [InspectorName("プレイヤー")] PLAYER,
        }

        /// <summary>追跡型に出現させるキャラタイプ</summary>
        public enum APPEAR_CHARA_TYPE
        {
            MAIN,   // 主人公のいずれか
            ENEMY,  // 敵キャラ
            NPC,    // 白石姉
        }

        public enum END_TYPE
        {
            GOOD,
            BAD,
        }

        // 敵キャラクターの行動パターン
        public enum ENEMY_ACTION_MODE
        {
            AMBUSH,     // 待ち伏せ
            LOOKINTO,   // 覗き込み
            CHASE,      // 追跡
            DROPHEAD,   // 意気消沈（見失った際）
            PARTROL,    // パトロール
        }

        // エクストラの表示モード定義
        public enum EXTRA_MODE
        {
            /// <summary>
            /// The explicit values pin each mode to a fixed integer, so reordering the members does
            /// not change what those integers mean.
            /// </summary>
            NONE = 0,
            STILL_VIEW = 1,
            ENDING_VIEW = 2,
        }

        /// <summary>静止イラストの種別定義</summary>
        public enum EXTRA_STILL_TYPE
        {
            NORMAL,     // 通常
            GIMMICK,    // ギミック内のみ
            ALBUM,      // 静止画切り替え
        }

        // カメラがフォーカスする対象の種別定義
        public enum FOCUS_TARGET_TYPE
        {
            SEARCH_POINT,   // 調査ポイント
            CHARACTER,      // キャラ
        }

        /// <summary>ゲームオーバーエフェクトの種別</summary>
        public enum GAMEOVER_EFFECT
        {
            RED,
            BLACK,
        }

        /// <summary>イメージ演出の対象</summary>
        public enum IMAGE_TARGET
        {
            MAIN,       // メイン
            TELEPHONE,  // 電話
        }

        public enum INVENTORY_BOX_TYPE
        {
            ITEM,   // 持ち物
            MEMO,   // メモ
            MAP,    // マップ
        }

        /// <summary>メッセージボックスの種別定義</summary>
        public enum MESSAGE_BOX_TYPE
        {
            SIMPLE,     // シンプルタイプ
            TALK,       // トークタイプ
        }

        /// <summary>ノベル終了時の種別定義</summary>
        public enum NOVEL_FINISH_TYPE
        {
            NORMAL,     // 通常
            FOR_GIMMICK,    // ギミックから呼ばれた場合
        }

        /// <summary>ノベルの表示モード定義</summary>
        public enum NOVEL_MODE
        {
            SIMPLE,     // シンプル
            TALK,       // トーク
            GIMMICK,    // ギミックシナリオ（シンプル相当）
            TELEPHONE,  // 電話
        }
        /// <summary>画面演出の種別</summary>
        public enum SCREEN_EFF
        {
            SEPIA,
            VIGNETTE,
            CENTRAL_LINE,
            RECORDING,
        }

        /// <summary>調査演出のキャラクター発声タイプ定義</summary>
        public enum SEARCH_CHARA_ACTION_VOICE
        {
            [InspectorName("待機：思考中")] WAIT_THINKING,
            [InspectorName("待機：狼狽")] WAIT_UPSET,
            [InspectorName("待機：ため息")] WAIT_SIGH,
            [InspectorName("切替：積極的")] CHANGE_POSITIVE,
            [InspectorName("切替：消極的")] CHANGE_NEGATIVE,
            [InspectorName("息遣い：通常")] BREATH_NORMAL,
            [InspectorName("息遣い：歩き")] BREATH_WALK,
            [InspectorName("息遣い：走り")] BREATH_RUN,
            [InspectorName("息遣い：隠れ中")] BREATH_HIDING,
            [InspectorName("息遣い：息切れ")] BREATH_LESSNESS,
            [InspectorName("断末魔")] DESPERATE,
            [InspectorName("交互に喋る：1")] TAKE_TURNS_1,
            [InspectorName("交互に喋る：2")] TAKE_TURNS_2,
        }

        /// <summary>調査演出のキャラクター演出方向定義</summary>
        public enum SEARCH_CHARA_DIRECTION
        {
            [InspectorName("左向き")] LEFT,
            [InspectorName("右向き")] RIGHT,
            [InspectorName("正面向き")] FRONT,
            [InspectorName("後ろ向き")] BACK,
        }

        /// <summary>キャラのモーション向きステート定義</summary>
        public enum SEARCH_CHARA_MOTION_STATE
        {
            SIDE,
            FRONT,
            FRONT_SIT,
            BACK,
            WAIT,
            UNIQUE,
            /// <summary>
            /// As with ACTIVATE_TYPE, this -9999 sentinel sits outside the 0 to 5 range of the
            /// other members. default(SEARCH_CHARA_MOTION_STATE) is SIDE.
            /// </summary>
            NONE = -9999,
        }

        /// <summary>振動対象の種別定義</summary>
        public enum SHAKE_TARGET
        {
            /// <summary>
            /// Each target owns one bit, so targets combine with | and are tested with &amp;. For
            /// example, CHARA | BG = 1 + 4 = 5, and (5 &amp; WINDOW) is 0.
            /// </summary>
            CHARA = 1 << 0,
            WINDOW = 1 << 1,
            BG = 1 << 2,
            GIMMICK = 1 << 3,
            MAP = 1 << 4,
            /// <summary>
            /// ALL sets every bit: 1 + 2 + 4 + 8 + 16 = 31. The enum carries no [Flags] attribute,
            /// so ToString on a combination such as 5 prints the number rather than member names.
            /// </summary>
            ALL = CHARA | WINDOW | BG | GIMMICK | MAP,
        }

        /// <summary>照れイベント時の状態種別定義</summary>
        public enum SHOE_TYPE
        {
            [InspectorName("無し")] NONE,
            [InspectorName("弱めの照れ")] LITE,
            [InspectorName("強めの照れ")] STRONG,
        }

        /// <summary>制限時間ステートの種別定義</summary>
        public enum TIMELIMIT_STATE
        {
            START,      // 開始
            CHANGE_TIME,    // 制限時間の変更
            STOP,       // 停止
        }
    }
}
