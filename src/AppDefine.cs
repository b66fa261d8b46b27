/*
 * Gathers project-wide constants and enums in one place: volume, text speed, autoplay and window
 * transparency ranges, an output rate, the save slot count and screen sizes. It also holds enums
 * for screen mode, skip type, footer type, pointer ID and sound folder. Every member is const,
 * static readonly or an enum, so the class holds no state.
 */
using UnityEngine;

/// <summary>
/// アプリケーション定義
/// プロジェクト内で使用される数値全般を記載する
/// </summary>
public class AppDefine
{
    // アセットバンドル暗号化パスワード
    public const string AB_AES_PASSWORD = "YOUR_ASSETBUNDLE_AES_PASSWORD";

    // 音量関連
    public const float MUTE_VOLUME = -80f;
    /// <summary>
    /// Volume levels run from 0 to 100 on one scale. MIN_VOLUME_VALUE and MUTE_VOLUME are on
    /// another scale, where the mute value lies below the minimum.
    /// </summary>
    public const float MIN_VOLUME_VALUE = -40f;
    public const float MIN_VOLUME_LEVEL = 0f;
    public const float MAX_VOLUME_LEVEL = 100f;

    // テキスト速度: レート定数
    public const float MIN_TEXT_SPEED = 1f;
    public const float MAX_TEXT_SPEED = 19f;

    // 自動再生スキップ: レート設定
    public const float MIN_AUTOPLAY_STEP = 3f;
    /// <summary>
    /// MIN_AUTOPLAY_STEP is numerically greater than MAX_AUTOPLAY_STEP, so code that interpolates
    /// between them must not assume that min is the smaller value.
    /// </summary>
    public const float MAX_AUTOPLAY_STEP = 0.5f;

    // ウィンドウ透明度関連
    public const float MAX_WINDOW_TRANSPARENT = 1000f;

    // 素材出力レート
    public const float OPTION_RATE = 100f;

    // スロット数
    public const int SAVE_SLOT_MAX = 10;

    public static readonly Vector2Int SCREEN_SIZE_HD1080 = new Vector2Int(1920, 1080);
    public static readonly Vector2Int SCREEN_SIZE_HD720 = new Vector2Int(1280, 720);

    // ウィンドウモード
    public enum ScreenMode
    {
        Windowed_HD720,
        Windowed_HD1080,
        FullScreen,
    }

    public enum SkipType
    {
        ALL,
        ONLY_ALREADY
    }

    /// <summary>
    /// Members take implicit values from 0 in declaration order, so inserting one mid-list
    /// renumbers every member after it.
    /// </summary>
    public enum FOOTER_TYPE
    {
        NONE,
        TITLE_MENU_SELECT,
        SEARCH_MODE,
        INVENTORY_ITEM,
        INVENTORY_MEMO,
        USE_ITEM,
        GAMEOVER,
        GIMMICK,
        GIMMICK_NOT_CANCELABLE,
        SAVE,
        LOAD,
        DELETE,
        EXTRA_MENU_SELECT,
        STILL_VIEW,
        ENDING_VIEW,
        CONFIG_MENU_SELECT,
        YES_NO_DIALOG,
        SELECT_PLACE,
        CONFIG_CONTENT_SELECT,
        CONFIG_GUIDE_SELECT,
        SAVEDATA_MENU_SELECT,
        SAVESLOT_SELECT,
        STILL_GIMMICK_VIEW,
        STILL_VIEW_BACK_ONLY,
        SEARCH_MENU_SELECTION,
        SEARCH_MAIN_SINGLE,
        SEARCH_STILL_CANCELABLE,
        SEARCH_STILL_CANNOT_CANCEL,
        SEARCH_HIDING,
        SEARCH_MAIN_MULTI,
        SEARCH_MAIN_RUNAWAY,
        SEARCH_STILL_CANNOT_ITEM_AND_CANCEL,
    }

    // 入力関連
    public const float INPUT_INTERVAL = 0.2f;          // 入力移動間隔
    public enum POINTER_ID
    {
        LEFT_CLICK = -1, // キーボードの時ClickCount=-1 がセットされる
        RIGHT_CLICK = -2,// キーボードの時ClickCount=-1 がセットされる
        CENTER_CLICK = -3,// キーボードの時ClickCount=-1 がセットされる
        SINGLE_TAP = 0,  // タッチの時ClickCount=0~ がセットされる
        DOUBLE_TAP = 1,
        TRIPLE_TAP = 2,
    }

    // 音素材フォルダ番号
    public enum SoundType
    {
        Bgm = 0,
        Se = 1,
        Environment = 2,
        Voice = 3,
    }

    public const int MAX_TIME_HOUR = 999;
}
