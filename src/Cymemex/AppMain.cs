/*
 * Holds the game-wide state of a session: loaded game and settings data, localization, mode flags,
 * loading progress and play time. InitializeGameData is the startup coroutine. It applies saved
 * settings to sound and screen, loads asset bundles, localization, master and game data and all
 * sound effects, and advances LoadingRate along the way. The sound helpers load clips from asset
 * bundles into the shared audio clip cache. The remaining methods turn stored settings and script
 * variables into values other code uses, such as text speed, read state and formatted play time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cymemex.Framework;
using Cymemex.AssetBundle;
using AssetBundles.Manager;
using Cymemex.Framework.Localize;
using UnityEngine.InputSystem;
using Alriria;


namespace Cymemex {
  /// <summary>
  /// ゲーム共通データ
  /// </summary>
  public class AppMain : MonoBehaviour {
    const float SECOND_LOAD_VOICE_PLAY_WAIT_TIME = 25f;           // 2回目のボイス読込後の再生待ち時間
    const string LOADING_BGM_NAME = "BGM_020";                  // ローディングBGM

    public bool isInit { get; private set; }                  // ゲームデータの読み込み完了フラグ
    public bool isInitializeProc { get; private set; }        // ゲームデータの初期化を実行したかどうか

    public LocalizeModel localizeModel = new LocalizeModel(); // ローカライズデータ
    public static LocalizeModel.Language currentLanguage { get; set; }  // エディター再生時に使用する言語（インスペクター編集専用）
    /// <summary>
    /// Stays BAD until other code sets a different ending.
    /// </summary>
    public GameDefine.END_TYPE gameEndType { get; set; } = GameDefine.END_TYPE.BAD; // ゲームのエンディング種別
    /// <summary>
    /// Grows by each frame's delta time in Update, and is set directly through ResetPlayTime.
    /// </summary>
    public float PlayTime { get; private set; }               // ゲームプレイ時間

    public GameData gameData;                                // ゲームデータ
    public GameSetting gameSetting;                          // オプションで設定したデータ
    public GameDataModel gameDataModel = new GameDataModel();// ゲーム処理で使用する便利機能

    public bool IsDataLoad { get; private set; }              // 最後にセーブしたデータを反映するフラグ
    public bool IsAdultMode { get; private set; }             // アダルトモードフラグ
    public bool IsAutoPlayMode { get; set; }                  // 自動送りモードフラグ
    public bool IsSkipMode { get; set; }                      // スキップ実行フラグ
    public float LoadingRate { get; private set; }            // ローディング状態（%）
    public bool IsMoveToTitle { get; private set; }           // タイトルに遷移中フラグ
    /// <summary>
    /// アイテムを利用しているかどうか
    /// </summary>
    public bool IsUseItem {
      get {
        // The script variable holds -1 when no item is in use; ResetUseItem writes that value
        // back.
        return gameDataModel.GetScriptValue("使用アイテム") != -1;
      }
    }

    /// <summary>
    /// 更新メソッド
    /// </summary>
    void Update() {
      // プレイ時間の管理
      PlayTime += Time.deltaTime;
    }

    /// <summary>
    /// シーン遷移前しか使えないメソッド
    /// </summary>
    /// <param name="sceneName">シーン名</param>
    public virtual void OnBeforeSceneEnd(string sceneName) {
    }

    /// <summary>
    /// シーン開始前に使えるメソッド
    /// </summary>
    /// <param name="sceneName">シーン名</param>
    public virtual IEnumerator OnPreSceneStart(string sceneName) {
      // Scene start is held back while a voice line is still playing.
      yield return new WaitWhile(() => SingletonMonoBehaviour<Core>.I.Sound.IsPlayingVoice());
    }

    /// <summary>
    /// シーン開始後に使えるメソッド
    /// </summary>
    /// <param name="sceneName">シーン名</param>
    public virtual IEnumerator OnSceneStart(string sceneName) {
      yield break;
    }

    /// <summary>
    /// ゲームデータ初期化
    /// </summary>
    public IEnumerator InitializeGameData() {
      // Both flags are checked, so a second call made during loading or after completion returns
      // at once. isInitializeProc is cleared again only at the very end.
      if (isInit || isInitializeProc) {
        yield break;
      }
      isInitializeProc = true;

      LoadingRate = 0;
      SingletonMonoBehaviour<Core>.I.LoadData();

      // サウンド
      var sound = SingletonMonoBehaviour<Core>.I.Sound;
      // Settings store volumes as 0 to 100 and the sound system takes 0 to 1, e.g. 80 becomes 0.8.
      sound.MasterVolumeByLinear = gameSetting.MasterVolume / 100f;
      sound.EnvironmentVolumeByLinear = gameSetting.EnvironmentVolume / 100f;
      sound.BgmVolumeByLinear = gameSetting.BgmVolume / 100f;
      // The holder keeps its own copy of the BGM level just set.
      sound.BgmVolumeHolder = sound.BgmVolumeByLinear;
      sound.SeVolumeByLinear = gameSetting.SeVolume / 100f;
      sound.VoiceVolumeByLinear = gameSetting.MasterVoiceVolume / 100f;

      LoadingRate += 10;

      // 解像度の設定
      switch (gameSetting.ScreenMode) {
        case AppDefine.ScreenMode.Windowed_HD720:
          Screen.SetResolution(AppDefine.SCREEN_SIZE_HD720.x, AppDefine.SCREEN_SIZE_HD720.y, false);
          Screen.fullScreen = false;
          break;
        case AppDefine.ScreenMode.Windowed_HD1080:
          Screen.SetResolution(AppDefine.SCREEN_SIZE_HD1080.x, AppDefine.SCREEN_SIZE_HD1080.y, false);
          Screen.fullScreen = false;
          break;
        // Any screen mode other than the two windowed ones runs full screen at the 1080 size.
        default:
          Screen.SetResolution(AppDefine.SCREEN_SIZE_HD1080.x, AppDefine.SCREEN_SIZE_HD1080.y, true);
          Screen.fullScreen = true;
          break;
      }
      Debug.Log($"AppMain:: fullScreen: {Screen.fullScreen}");

      // The asset bundle manager has to be ready before any bundle below is loaded.
      yield return AssetBundleManager.Initialize();

      LoadingRate += 10;
      yield return LoadAssetBundle.PreLoadAssetBundle();

      // ローディングBGM
      yield return LoadBgm(null, LOADING_BGM_NAME);
      SingletonMonoBehaviour<Core>.I.Sound.PlayBgm(LOADING_BGM_NAME);

      LoadingRate += 10;

      {
        // ローカライズデータ読込
        var localize_data_loader = new AssetBundleLoader();
        localize_data_loader.AddOperation("LocalizeData", LoadAssetBundle.LoadMasterDataOperation("LocalizeData"));
        localize_data_loader.AddOperation("LocalizeSettings", LoadAssetBundle.LoadMasterDataOperation("LocalizeSettings"));
        yield return localize_data_loader;

        LoadingRate += 10;

        // Both assets are read back by key after the loader finishes, then cast to their concrete
        // types to build the localization model.
        var localize_data = localize_data_loader.GetAsset<ScriptableObject>("LocalizeData") as Entity_LocalizeData;
        var localize_settings = localize_data_loader.GetAsset<ScriptableObject>("LocalizeSettings") as LocalizeSettings;
        localizeModel = new LocalizeModel(localize_data, localize_settings);
      }

      // ゲームマスターデータの読み込み
      yield return gameDataModel.LoadGameMasterData();

      LoadingRate += 10;

      // ゲームデータ読込
      yield return gameDataModel.LoadGameData();

      LoadingRate += 30;

      // SE読込
      yield return LoadSound(AppDefine.SoundType.Se, true, Define.Sound.SE_LIST);
      
      LoadingRate += 10;

      // 一旦強制100%を表示し見た目を調整
      LoadingRate = 100;
      yield return null;

      isInit = true;
      isInitializeProc = false;
      // The loading BGM fades out over 0.3 seconds once everything is loaded.
      SingletonMonoBehaviour<Core>.I.Sound.StopBgm(0.3f);
    }

    /// <summary>
    /// アダルトモードに変更
    /// </summary>
    public void SetAdultMode() {
      IsAdultMode = true;
    }

    #region サウンド

    /// <summary>
    /// サウンド読込：アセットバンドル
    /// </summary>
    /// <param name="type">サウンドの種類</param>
    /// <param name="is_initial_load">ゲーム起動時の一括読込かどうか</param>
    /// <param name="names">起動時は「SE_001」名前指定、voiceの場合は「セリフID」数値指定とする</param>
    IEnumerator LoadSound(AppDefine.SoundType type, bool is_initial_load, params string[] names) {
      IEnumerable<string> no_cache_names;
      // The startup load takes every name as given. Later loads drop nulls and names already in
      // the cache, and return with nothing to do when all are cached.
      if (is_initial_load) {
        // 全て読み込み
        no_cache_names = names;
      } else {
        // キャッシュに無いもののみ読み込み
        no_cache_names = names.Where(x => x != null && !SingletonMonoBehaviour<Core>.I.AudioClipCacher.IsCacheAudioClip(x));
        if (!no_cache_names.Any()) {
          yield break;
        }
      }

      var loader = new AssetBundleLoader();
      // One operation per name is queued, yielding a frame after each; environment sounds use the
      // BGM operation.
      switch (type) {
        case AppDefine.SoundType.Bgm:
          foreach (var name in no_cache_names) {
            loader.AddOperation(name, LoadAssetBundle.LoadBgmOperation(name));
            yield return null;
          }

          break;
        case AppDefine.SoundType.Se:
          foreach (var name in no_cache_names) {
            loader.AddOperation(name, LoadAssetBundle.LoadSeOperation(name));
            yield return null;
          }

          break;
        case AppDefine.SoundType.Environment:
          foreach (var name in no_cache_names) {
            loader.AddOperation(name, LoadAssetBundle.LoadBgmOperation(name));
            yield return null;
          }
          
          break;
        case AppDefine.SoundType.Voice:
          foreach (var name in no_cache_names) {
            loader.AddOperation(name, LoadAssetBundle.LoadVoiceOperation(name));
            yield return null;
          }

          break;
      }

      // Waits for all queued operations, then stores each loaded clip in the cache under its name,
      // one per frame.
      yield return loader;

      foreach (var name in no_cache_names) {
        SingletonMonoBehaviour<Core>.I.AudioClipCacher.AddAudioClipCache(name, loader.GetAsset<AudioClip>(name));
        yield return null;
      }
    }

    /// <summary>
    /// BGMを読み込み
    /// </summary>
    /// <param name="names">ファイル名</param>
    public IEnumerator LoadBgm(System.Action complete_callback, params string[] names) {
      yield return LoadSound(AppDefine.SoundType.Bgm, false, names);
      
      complete_callback?.Invoke();
    }

    /// <summary>
    /// 環境音を読み込み
    /// </summary>
    /// <param name="names">ファイル名</param>
    public IEnumerator LoadEnvironment(System.Action complete_callback, params string[] names) {
      yield return LoadSound(AppDefine.SoundType.Environment, false, names);
      
      complete_callback?.Invoke();
    }

    /// <summary>
    /// Voiceを読み込み
    /// </summary>
    /// <param name="names">ファイル名</param>
    public IEnumerator LoadVoice(System.Action complete_callback, params string[] names) {
      yield return LoadSound(AppDefine.SoundType.Voice, false, names);

      complete_callback?.Invoke();
    }

    /// <summary>
    /// ボイスを再生
    /// </summary>
    /// <param name="voice_id">セリフID</param>
    /// <returns>Sound機能：再生したSourceのトラック番号</returns>
    public int PlayVoice(int voice_id, GameDefine.ACTOR voice_actor, System.Action<int> complete_callback) {
      // The numeric voice ID, as text, is the clip name.
      var voice_id_str = $"{voice_id}";

      // Actors not listed keep 100. The value is then capped at the master voice volume and set as
      // linear volume before playback, e.g. actor 80 with master 60 gives 60, so 0.6.
      int actor_volume = 100;
      switch (voice_actor) {
        case GameDefine.ACTOR.IKOMA:
          actor_volume = gameSetting.IkomaVoiceVolume;
          break;
        case GameDefine.ACTOR.SAKURAI:
          actor_volume = gameSetting.SakuraiVoiceVolume;
          break;
        case GameDefine.ACTOR.SHIRAISHI:
          actor_volume = gameSetting.ShiraishiVoiceVolume;
          break;
      }
      if (gameSetting.MasterVoiceVolume < actor_volume) {
        actor_volume = gameSetting.MasterVoiceVolume;
      }
      SingletonMonoBehaviour<Core>.I.Sound.VoiceVolumeByLinear = actor_volume * 0.01f;

      return SingletonMonoBehaviour<Core>.I.Sound.PlayVoice(voice_id_str, false, 0, (track) => {
        // The callback receives the voice ID, not the track number the sound system passes.
        complete_callback?.Invoke(voice_id);
      });
    }

    /// <summary>
    /// ボイスを停止
    /// </summary>
    /// <param name="track_idx">トラック番号</param>
    /// <param name="fade_time">フェード時間</param>
    public void StopVoice(int track_idx, float fade_time = 0.0f) {
      SingletonMonoBehaviour<Core>.I.Sound.StopVoice(track_idx, fade_time);
    }

    #endregion

    /// <summary>
    /// プレイ時間計測開始
    /// </summary>
    /// <param name="initial_playtime">計測開始時間</param>
    public void ResetPlayTime(float initial_playtime = 0) {
      PlayTime = initial_playtime;
    }
    /// <summary>
    /// 最後にロードしたデータを指定する
    /// </summary>
    /// <param name="slot_idx">スロット番号</param>
    public void SetLastLoadedSaveDataSlotIdx(int slot_idx) {
      gameDataModel.SetLastLoadedSaveDataSlotIdx(slot_idx);
    }

    /// <summary>
    /// ゲームデータのロード
    /// </summary>
    public void LoadGameData(int slot_idx) {
      // IsDataLoad records the result of the load so that the data can be applied;
      // SetCompleteLoadDataApply clears it once that is done.
      IsDataLoad = gameDataModel.LoadGameData(slot_idx);
    }

    /// <summary>
    /// 最後にロードしたゲームデータをロード
    /// </summary>
    public void LoadLastSavedGameData() {
      IsDataLoad = gameDataModel.LoadLastSavedData();
    }

    /// <summary>
    /// ゲームデータの読み込み完了通知
    /// </summary>
    public void SetCompleteLoadDataApply() {
      IsDataLoad = false;
    }

    /// <summary>
    /// タイトルへ移動
    /// </summary>
    public void SetMoveToTitleFlag() {
      IsMoveToTitle = true;
    }

    /// <summary>
    /// 使用アイテムリセット
    /// 主にアイテム選択をミスった時に利用される。
    /// </summary>
    public void ResetUseItem() {
      gameDataModel.AssignValue("使用アイテム", -1);
    }
    
    /// <summary>
    /// チャプターシーンを越えていたら
    /// </summary>
    public bool IsBeyondChapter() {
      // True once the 「チャプター」 variable is above 3.
      return gameDataModel.IsGreaterThan("チャプター", 3);
    }

    /// <summary>
    /// 敵が出現するかどうか
    /// </summary>
    public bool CanEnemyPop() {
      return gameDataModel.IsEqualTo("敵出現可否", 1);
    }

    /// <summary>
    /// ウィンドウ背景の透過度取得
    /// </summary>
    /// <param name="transparency">透過度（負の値は設定値を使用）</param>
    public float GetWindowTransparency(float transparency = -1) {
      // 透過度は基本的に0~100で設定可能
      return (transparency >= 0 ? transparency : gameSetting.WindowTransparency) / 100;
    }

    /// <summary>
    /// テキスト速度取得
    /// </summary>
    /// <param name="speed">速度（負の値は設定値を使用）</param>
    public float GetTextSpeed(float speed = -1) {
      // Maps a 0 to 100 setting onto a factor from 1 to 20, e.g. 50 gives 1 + 9.5 = 10.5. A passed
      // speed of 0 or more overrides the setting.
      float input_speed = speed >= 0 ? speed : gameSetting.TextSpeed;
      return 1 + input_speed * 19f / 100;
    }

    /// <summary>
    /// オートテキストの待ち時間取得
    /// </summary>
    public float GetAutoTapTime(float time = -1) {
      // Maps 0 to 100 onto a wait from 3 down to 0.5, e.g. 40 gives 3 - 1 = 2. A passed time of 0
      // or more overrides the setting.
      var input_time = time >= 0 ? time : gameSetting.AutoPlayTextSpeed;
      var speed = 2.5f;
      return 3f - (speed * input_time) / 100;
    }

    /// <summary>
    /// テキスト既読判別
    /// </summary>
    /// <param name="scenario_id">シナリオ管理ID AppDefine.SCENARIO_XXXXX_IDを指定</param>
    /// <param name="text_data_idx">テキストデータ配列の添字</param>
    public bool IsRead(int scenario_id, int text_data_idx, bool is_extra_mode) {
      // エクストラモード中は常に未読扱い
      if (is_extra_mode) {
        return false;
      }

      // A line is marked read the first time it is checked, even when the colour setting is off.
      // Its earlier read state is returned only when that setting is on, so the first view always
      // reports unread.
      var is_read = gameData.IsRead(scenario_id, text_data_idx);
      if (!is_read) {
        gameData.AddRead(scenario_id, text_data_idx);
      }
      if (!gameSetting.IsChangeAlreadyTextColor) {
        return false;
      }

      return is_read;
    }
    

    /// <summary>
    /// テキストをすべて真偽
    /// </summary>
    public bool IsAllTextSkip() {
      return gameSetting.SkipType == AppDefine.SkipType.ALL;
    }

    /// <summary>
    /// 経過時間取得（時:分まで取得）
    /// </summary>
    /// <returns>PlayTimeをHH:MM表記に変換した文字列</returns>
    public string GetElapsedPlayTime() {
      // Seconds are rounded up, then split into hours capped at 999 and leftover minutes, e.g.
      // 3725.2 gives 3726, so 1 hour and 2 minutes, shown as "001:02".
      int time = Mathf.CeilToInt(PlayTime);
      const int HOUR_BASIS = 60 * 60;
      int hour = Mathf.Clamp(time / HOUR_BASIS, 0, 999);
      int minute = (time % HOUR_BASIS) / 60;
      return $"{hour:D3}:{minute:D2}";
    }

    /// <summary>
    /// ゲーム画面にフォーカスされたかどうかを判定
    /// ゲーム画面外でゲームパッドを操作した場合に再接続の処理を行う
    /// </summary>
    /// <param name="focus">フォーカス</param>
    void OnApplicationFocus(bool focus) {
      // Nothing happens in either branch when no gamepad is current.
      if (focus) {
        if (Gamepad.current != null) {
          InputSystem.EnableDevice(Gamepad.current);
        }
      }
      else if (!focus) {
        if (Gamepad.current != null) {
          InputSystem.DisableDevice(Gamepad.current);
        }
      }
    }

  }
}
