/*
 * Runs the exploration scene by coordinating a small queue of instantiated map prefabs, the search
 * camera controller, the map-name display and a SearchCharaManager. Most public methods pass calls
 * from game and scenario code straight to these parts. Map changes, hiding, enemy appearance,
 * detection and give-up run as coroutines built from phase calls on SearchCharaManager. After each
 * phase the coroutine waits on a local flag that the phase's callback changes, with screen
 * transitions placed between phases. Awake must run first, then Initialize, and currentActiveMap
 * is null until CreateFirstMap or a map change assigns it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Cymemex.Framework;
using Cymemex.Utils;
using UnityEngine;

namespace Alriria
{
  /// <summary>
  /// 探索.
  /// </summary>
  public class SearchManager : MonoBehaviour, IPosable, ISearchManager, ISearchCommunicator, ICancelable
  {
    /// <summary>敵出現時のカメラの移動時間</summary>
    private const float ENEMY_APPEAR_CAMERA_MOVE_DURATION = 0.5f;

    /// <summary>マッププレハブのプール数</summary>
    private const int MAP_PREFAB_POOL_NUM = 3;


    /// <summary>
    /// Set by Initialize and used for world-time updates at save, menus, cursor mode, the title
    /// dialog and game over.
    /// </summary>
    private IGameCommunicator gameCommunicator;
    /// <summary>
    /// Set by Initialize; its IsComplete result decides whether control is restored after a
    /// scenario and whether the closing steps of a map change run.
    /// </summary>
    private IAdvCommunicator advCommunicator;
    /// <summary>
    /// Cache of instantiated maps in creation order. Finding a map by name does not move it in the
    /// queue, so with a limit of 3, creating A, B, C and then D destroys A even if A was shown
    /// again in between.
    /// </summary>
    private Queue<SearchMapController> searchMapList;
    /// <summary>
    /// The map on screen now; methods that read it without a null check expect a map to have been
    /// created first.
    /// </summary>
    private SearchMapController currentActiveMap;
    private SearchCameraController searchCamCtrl;
    /// <summary>
    /// Taken from this object's children in Awake; it receives localized map names.
    /// </summary>
    private MapNameShowController mapNameShowCtrl;
    /// <summary>
    /// Created in Awake with this manager and its transform; it does the character-level work
    /// behind almost every public method.
    /// </summary>
    private SearchCharaManager searchCharaMngr;


    /// <summary>
    /// 探索キャラの隠れ状態か.
    /// </summary>
    public bool IsCharaHidingMode { get; private set; }


    /// <summary>
    /// Builds the collaborators that Initialize and the map methods depend on, so it must finish
    /// before either is used.
    /// </summary>
    private void Awake()
    {
      searchCharaMngr = new SearchCharaManager(this, transform);
      mapNameShowCtrl = GetComponentInChildren<MapNameShowController>();
      searchMapList = new Queue<SearchMapController>();
      // Camera.allCameras lists only enabled cameras, and First throws when none of them carries a
      // SearchCameraController.
      searchCamCtrl = Camera.allCameras.First(x => x.GetComponent<SearchCameraController>() != null).GetComponent<SearchCameraController>();
    }

    /// <summary>
    /// Stores the communicators, resets the camera and clears the hiding flag; later methods
    /// dereference the communicators without checks.
    /// </summary>
    public void Initialize(IGameCommunicator game_communicator, IAdvCommunicator adv_communicator)
    {
      Debug.Log("SearchManager::Initialize");

      gameCommunicator = game_communicator;
      advCommunicator = adv_communicator;
      searchCamCtrl.Initialize();
      IsCharaHidingMode = false;
    }

    /// <summary>
    /// Stops the environment sound at once and deactivates the three named actors, the enemy and
    /// any non-player characters. Every cached map is hidden but none is destroyed, and
    /// currentActiveMap keeps its reference.
    /// </summary>
    public void DeactiveAll()
    {
      Core.I.Sound.StopEnvironment(0f);

      searchCharaMngr.DeactivateCharacter(GameDefine.ACTOR.IKOMA, null);
      searchCharaMngr.DeactivateCharacter(GameDefine.ACTOR.SAKURAI, null);
      searchCharaMngr.DeactivateCharacter(GameDefine.ACTOR.SHIRAISHI, null);
      searchCharaMngr.DeactivateCharacter(GameDefine.ACTOR.ENEMY, null);
      searchCharaMngr.DeactivateNonPlayerCharacter();

      foreach (var map in searchMapList)
      {
        map.SetActive(false);
      }
    }

    /// <summary>
    /// Builds a SearchMapInfo from the current map's name and the character state, refreshes the
    /// world time limit, then hands the record to the game data model.
    /// </summary>
    public void CollectDataForSave()
    {
      var save_data = new SearchMapInfo();
      save_data.MapName = currentActiveMap.GetMapName();
      searchCharaMngr.CollectSearchCharaDataForSave(ref save_data);

      gameCommunicator.GetWorldTimeLimitInterface().UpdateWorldTimeLimit();

      Core.I.App.gameDataModel.ApplySearchMapInfo(save_data);
    }

    /// <summary>
    /// Fresh start: creates and shows the first map, then places the playable character at the
    /// point the map returns for a null name, shifted by offsetX. Finally it snaps the camera to
    /// that character.
    /// </summary>
    public void SetFirstMapAndCharacter(SearchPointController.DestinationAreaData first_map_data, GameDefine.ACTOR first_playable_chara)
    {
      CreateFirstMap(first_map_data.destinationMapName);

      var first_target_pos = currentActiveMap.GetSearchPointPosition(null, false);
      // Example: a point at x = 4 with offsetX = -1.5 puts the character at x = 2.5.
      first_target_pos.x += first_map_data.offsetX;

      var chara_transform = searchCharaMngr.InstantiateCharacter(first_playable_chara, true, first_map_data.appearanceDirection, first_target_pos, null);
      FocusTarget(chara_transform);
    }

    /// <summary>
    /// Rebuilds the scene from a save record: the named map, the player character (given the map's
    /// InitialPoint as a position), camera focus, and the enemy only when the record carries enemy
    /// data.
    /// </summary>
    public void LoadMapAndCharacter(SearchMapInfo save_data)
    {
      // プレイヤーキャラ状態
      PlayerCharaInfo player_chara_info = save_data.playerCharaInfo;

      // 敵キャラ状態
      EnemyCharaInfo enemy_chara_info = save_data.enemyCharaInfo;

      // マップ作成
      CreateFirstMap(save_data.MapName);
      Debug.Log("ApplyMapAndCharacter: マップ生成 => " + save_data.MapName);

      // プレイヤーキャラ作成(アクティブ化)
      var chara_transform = searchCharaMngr.LoadCharacterFromSave(save_data, currentActiveMap.InitialPoint.position);

      // カメラ追従
      FocusTarget(chara_transform);

      // 敵キャラ作成
      if (enemy_chara_info != null)
      {
        searchCharaMngr.LoadEnemyFromSave(save_data, currentActiveMap);
      }
    }

    public void StartShowMapName()
    {
      mapNameShowCtrl.Show();
    }

    public void ShowFooter()
    {
      searchCharaMngr.ShowFooter();
    }

    /// <summary>
    /// Player-triggered move, so is_from_adv is false and the enemy caution and map-name display
    /// can run at the end of ProcChangeMap.
    /// </summary>
    public void ChangeMap(SearchPointController.DestinationAreaData destination_map, System.Action complete_callback)
    {
      StartCoroutine(this.ProcChangeMap(destination_map, false, complete_callback));
    }

    /// <summary>
    /// Map change in phases: wait for the character's exit, cover the screen, and swap the map. It
    /// then sets sound, name, camera limits and character position, uncovers the screen, and waits
    /// for the character's entry.
    /// </summary>
    private IEnumerator ProcChangeMap(
      SearchPointController.DestinationAreaData destination_map,
      bool is_from_adv,
      System.Action complete_callback)
    {
      // Cleared by the callback passed to PreProcForChangeMap; the WaitWhile below holds the
      // coroutine until then.
      bool is_outgoing = true;

      searchCharaMngr.PreProcForChangeMap(destination_map, () => is_outgoing = false);

      yield return new WaitWhile(() => is_outgoing);
      // The environment sound fades over 0.5 seconds while the transition covers the screen.
      Core.I.Sound.StopEnvironment(0.5f);
      yield return Core.I.TransitionIn(false);

      // Non-player characters and the old map are hidden only after TransitionIn has finished; the
      // null check covers a move with no map yet active.
      searchCharaMngr.DeactivateNonPlayerCharacter();
      currentActiveMap?.SetActive(false);

      // 次のマップのインスタンス
      string next_map_name = destination_map.destinationMapName;
      // May create the map and destroy the oldest cached one; see GetMap.
      var next_map = this.GetMap(next_map_name);
      currentActiveMap = next_map;
      currentActiveMap.SetActive(true);

      if (string.IsNullOrEmpty(currentActiveMap.EnvironmentSound) == false)
      {
        // Here loading is awaited before playback, whereas CreateFirstMap starts the sound from
        // the load callback without waiting.
        yield return Core.I.App.LoadEnvironment(null, new[] { currentActiveMap.EnvironmentSound });
        Core.I.Sound.PlayEnvironment(currentActiveMap.EnvironmentSound, 0f);
      }

      currentActiveMap.UpdateAllSearchPoint();

      // マップ名表示切り替え
      this.SetLocalizedMapName(next_map.GetMapName());

      // カメラ制限切り替え
      var limit = currentActiveMap.GetCameraMoveLimit();
      // Camera bounds are switched before the character is placed and the camera is forced onto
      // it.
      searchCamCtrl.SetMoveLimit(limit.leftBottom, limit.rightTop);

      // プレイヤーキャラ切り替え
      var next_target_pos = currentActiveMap.GetSearchPointPosition(destination_map.destinationSearchPointName, false);
      next_target_pos.x += destination_map.offsetX;
      // Any direction other than LEFT is treated as facing right.
      bool is_dir_left = destination_map.appearanceDirection == GameDefine.SEARCH_CHARA_DIRECTION.LEFT;

      bool is_incoming = true;
      // is_incoming is cleared when the entry finishes. Camera focus and post-processing run
      // before that point, while the screen is still covered.
      searchCharaMngr.ProcForChangeMap(next_target_pos, is_dir_left, () => is_incoming = false);

      searchCamCtrl.ForceCameraFocus();

      // プレイヤーキャラ切替後の後処理
      searchCharaMngr.PostProcForChangeMap(currentActiveMap, next_target_pos);

      // マップ移動演出開始
      StartCoroutine(Core.I.TransitionOut(false));

      // プレイヤーキャラの操作可能化待ち
      yield return new WaitWhile(() => is_incoming);

      // Runs once the character can act, before the enemy caution step.
      complete_callback?.Invoke();

      // シナリオからの移動の場合、探索ではないので以下は行わない
      if ((is_from_adv == false) && advCommunicator.IsComplete())
      {
        // Skipped for scenario-driven moves and whenever a scenario is still pending. Otherwise it
        // waits for the same-map enemy caution, then finishes the move and shows the map name.
        yield return searchCharaMngr.CautionEnemySameMap();

        searchCharaMngr.FinishProcForChangeMap();
        this.StartShowMapName();
      }
    }

    /// <summary>
    /// Looks the key up in the LocalizeData_place table for the current language before passing the
    /// text to the display.
    /// </summary>
    private void SetLocalizedMapName(string map_name)
    {
      mapNameShowCtrl.SetMapName(Core.I.App.localizeModel.GetText("LocalizeData_place", map_name, Cymemex.AppMain.currentLanguage));
    }

    /// <summary>
    /// Returns the cached map with this name. If there is none, it instantiates the prefab under
    /// this transform, names and initializes it, and appends it to the queue.
    /// </summary>
    private SearchMapController GetMap(string map_name)
    {
      // 作成済みか調べる
      var map = searchMapList.FirstOrDefault(x => map_name.Equals(x.GetMapName()));

      // なければ作成
      if (map == null)
      {
        // Expects the prefab from the game data model to carry a SearchMapController.
        map = Instantiate(Core.I.App.gameDataModel.GetMapPrefab(map_name), transform).GetComponent<SearchMapController>();

        map.SetMapName(map_name);
        // The map receives three callbacks: one to request scenarios, one to request map changes,
        // and one that answers false while run-away mode is on.
        map.Initialize(
          OnNotifyPlayScenario,
          OnNotifyChangeMap,
          this.CheckPreOperateVariables);

        this.searchMapList.Enqueue(map);

        // キャッシュ上限数を超えた場合、一番古いものを DESTROY する
        if (this.searchMapList.Count > MAP_PREFAB_POOL_NUM)
        {
          // The new map sits at the tail, so the map removed here is always an older one and never
          // the map being returned.
          var delete_target = this.searchMapList.Dequeue();
          Debug.Log("[※] キャッシュ可能総数を超えました.「" + delete_target.GetMapName() + "」を破棄します.");
          Object.Destroy(delete_target.gameObject);
        }
      }

      return map;
    }

    /// <summary>
    /// 最初に表示する Map の作成
    /// </summary>
    /// <param name="first_map_name">マップ名</param>
    private void CreateFirstMap(string first_map_name)
    {
      // Unlike ProcChangeMap, this shows the map at once with no transitions and no character
      // moves. It also resets the hiding flag.
      var map = this.GetMap(first_map_name);
      this.currentActiveMap = map;
      this.currentActiveMap.SetActive(true);

      // カメラ移動制限
      var limit = this.currentActiveMap.GetCameraMoveLimit();
      this.searchCamCtrl.SetMoveLimit(limit.leftBottom, limit.rightTop);

      // 隠れ状態リセット
      this.IsCharaHidingMode = false;

      // マップ名表示
      this.SetLocalizedMapName(map.GetMapName());

      // 環境音
      if (string.IsNullOrEmpty(this.currentActiveMap.EnvironmentSound) == false)
      {
        // The sound starts from the load callback, so this method returns before playback begins.
        StartCoroutine(Core.I.App.LoadEnvironment(() =>
        {
          Core.I.Sound.PlayEnvironment(this.currentActiveMap.EnvironmentSound, 0f);
        }, new[] { this.currentActiveMap.EnvironmentSound }));
      }
    }

    /// <summary>
    /// Re-enables player control after the locks set by AppearChara or scenario playback.
    /// </summary>
    public void AllowCharaOperatable()
    {
      searchCharaMngr.ChangeCharacterOperatable(true);
    }

    public void AllowEnemyProccess()
    {
      searchCharaMngr.ChangeEnemyOperatable(true);
    }

    public void SetBlur(bool is_active, float duration)
    {
      searchCamCtrl.SetBlur(is_active, duration);
    }

    /// <summary>
    /// Switches the controlled character and snaps the camera to the transform the manager returns.
    /// </summary>
    public void ChangeChara(GameDefine.ACTOR new_chara)
    {
      var chara_transform = searchCharaMngr.ChangeChara(new_chara);
      FocusTarget(chara_transform);
    }

    /// <summary>
    /// Spawns a character for a scenario command. The position comes from a named character or a
    /// map point, shifted by offset_x, and appear_chara_type picks main, enemy or NPC creation. The
    /// callback runs synchronously at the end.
    /// </summary>
    public void AppearChara(
      GameDefine.ACTOR actor,
      string appear_point,
      string motion_name,
      bool is_operatable,
      float offset_x,
      GameDefine.APPEAR_CHARA_TYPE appear_chara_type,
      GameDefine.SEARCH_CHARA_DIRECTION direction,
      System.Action complete_callback)
    {
      // 出現位置
      var point = (Vector2)this.currentActiveMap.InitialPoint.position;
      GameDefine.ACTOR target_actor = GameDefine.ACTOR.NONE;

      // appear_point に入る文字列は、キャラ名 or Map に配置された出現位置用オブジェクトの名称のどちらか
      if (ScriptDefine.STR_TO_ACTORID.TryGetValue(appear_point, out target_actor))
      {
        // キャラ名なら、そのキャラの場所に出現
        point = searchCharaMngr.GetTargetCharacterPosition(target_actor);
        Debug.Log($"SearchManager::AppearChara() [指定キャラの位置へ出現] => {point}");
      }
      else  // それ以外なら、マップに配置されたオブジェクト名からその座標を使う
      {
        point = this.currentActiveMap.GetSearchPointPosition(appear_point, false);
        Debug.Log($"SearchManager::AppearChara() [指定マップオブジェクトの位置へ出現] => {point}");
      }

      // Example: a map point at x = 10 with offset_x = 2 gives x = 12.
      point.x += offset_x;

      if (appear_chara_type == GameDefine.APPEAR_CHARA_TYPE.MAIN)
      {
        var chara_transform = searchCharaMngr.InstantiateCharacter(actor, is_operatable, direction, point, motion_name);

        // 操作可能なキャラなら、フォーカス
        if (is_operatable == true)
        {
          // An operatable main character becomes the camera target but stays unable to move or be
          // touched until a later call re-enables it, such as the end of a scenario.
          FocusTarget(chara_transform);

          // 操作不可設定
          searchCharaMngr.ChangeCharacterOperatable(false);

          // 触れ不可設定
          searchCharaMngr.ChangeCharacterCollidable(false);
        }
      }
      else if (appear_chara_type == GameDefine.APPEAR_CHARA_TYPE.ENEMY)
      {
        // The current map's name is recorded with the enemy.
        searchCharaMngr.InstantiateEnemy(actor, direction, point, motion_name,
          this.currentActiveMap.GetMapName(), false);
      }
      else
      {
        // Any type other than MAIN or ENEMY falls back to an NPC.
        searchCharaMngr.InstantiateNPC(actor, direction, point, motion_name);
      }

      complete_callback?.Invoke();
    }

    public void DeleteChara(GameDefine.ACTOR actor, System.Action complete_callback)
    {
      searchCharaMngr.DeactivateCharacter(actor, complete_callback);
    }

    public void MoveChara(GameDefine.ACTOR actor, float pos_x, string motion_name, float duration, System.Action complete_callback)
    {
      searchCharaMngr.ForceMoveCharacter(actor, pos_x, motion_name, duration, complete_callback);
    }

    public void ActionChara(GameDefine.ACTOR actor, string pose_name, GameDefine.SEARCH_CHARA_DIRECTION direction)
    {
      searchCharaMngr.ActionCharacter(actor, pose_name, direction);
    }

    public void FacialChara(GameDefine.ACTOR actor, string eye_pose_name, string lip_pose_name)
    {
      searchCharaMngr.ChangeCharacterFacial(actor, eye_pose_name, lip_pose_name);
    }

    public void ChangeSearchCharaLight(GameDefine.ACTOR actor, bool is_on, float angle)
    {
      searchCharaMngr.ChangeCharactersLight(actor, is_on, angle);
    }

    public void SetCharaRunAwayMode(bool is_on)
    {
      searchCharaMngr.SetCharaRunAwayMode(is_on);
    }

    public void JoinSearchChara(GameDefine.ACTOR actor, bool is_join, bool is_immediate_playable)
    {
      searchCharaMngr.JoinSearchChara(actor, is_join, is_immediate_playable);
    }

    /// <summary>
    /// Passes the current map along so the enemy action can use it.
    /// </summary>
    public void ActionEnemyChara(GameDefine.ENEMY_ACTION_MODE action_mode)
    {
      searchCharaMngr.ChangeEnemyAction(action_mode, currentActiveMap);
    }

    public bool IsCurrentOperatingChara(GameDefine.ACTOR actor)
    {
      return searchCharaMngr.IsCurrentOperatingChara(actor);
    }

    /// <summary>
    /// Both point updates act only on the active map.
    /// </summary>
    public void UpdateAllSearchPoint()
    {
      currentActiveMap.UpdateAllSearchPoint();
    }

    public void UpdateSearchPoint(string target_name)
    {
      currentActiveMap.UpdateSearchPoint(target_name);
    }

    /// <summary>
    /// Scenario-driven move with no horizontal offset. Passing is_from_adv as true skips the
    /// caution, finish and map-name steps at the end of ProcChangeMap.
    /// </summary>
    public void MovePlace(string map_name, string appear_point_name, bool is_dir_left, System.Action complete_callback)
    {
      var destinationAreaData = new SearchPointController.DestinationAreaData
      {
        destinationMapName = map_name,
        appearanceDirection = is_dir_left ? GameDefine.SEARCH_CHARA_DIRECTION.LEFT : GameDefine.SEARCH_CHARA_DIRECTION.RIGHT,
        destinationSearchPointName = appear_point_name,
        offsetX = 0,
      };

      StartCoroutine(this.ProcChangeMap(destinationAreaData, true, complete_callback));
    }

    public void SetCameraMoveLimit(bool is_on)
    {
      // The flag is inverted: is_on true means limits apply, so the ignore setting becomes false.
      searchCamCtrl.SetMoveLimitIgnore(!is_on);
    }

    public void MoveCamera(Vector2 target_pos, float duration, System.Action complete_callback)
    {
      searchCamCtrl.ScrollTo(target_pos, duration, complete_callback);
    }

    /// <summary>
    /// Resolves a position from a character or from a map point (looked up with true as the second
    /// argument), then scrolls there. Unlike AppearChara's TryGetValue, this indexes STR_TO_ACTORID
    /// directly, so the character name must be present.
    /// </summary>
    public void FocusCamera(GameDefine.FOCUS_TARGET_TYPE focus_target_type, string focus_target_name, float duration, System.Action complete_callback)
    {
      Vector2 pos = Vector2.zero;

      if (focus_target_type == GameDefine.FOCUS_TARGET_TYPE.CHARACTER)
      {
        pos = searchCharaMngr.GetTargetCharacterFocusPoint(ScriptDefine.STR_TO_ACTORID[focus_target_name]);
      }
      else
      {
        pos = currentActiveMap.GetSearchPointPosition(focus_target_name, true);
      }

      Debug.Log($"カメラフォーカス: {focus_target_name}: pos ({pos})");

      this.MoveCamera(pos, duration, complete_callback);
    }

    public void ZoomCamera(float zoom_rate, float duration, System.Action complete_callback)
    {
      searchCamCtrl.ZoomInOut(zoom_rate, duration, complete_callback);
    }

    public void PlayMapVibration(float duration)
    {
      searchCamCtrl.PlayVibration(duration);
    }

    public void StopMapVibration()
    {
      searchCamCtrl.StopVibration();
    }

    public void Pause()
    {
      searchCharaMngr.Pause();
    }

    public void Resume()
    {
      searchCharaMngr.Resume();
    }

    /// <summary>
    /// Cancel path: clears any item in use, ends cursor mode and gives control back to both the
    /// player and the enemy.
    /// </summary>
    public void DoCancel()
    {
      Core.I.App.ResetUseItem();
      gameCommunicator.FinishCursorMode();
      searchCharaMngr.ChangeCharacterOperatable(true);
      searchCharaMngr.ChangeEnemyOperatable(true);
    }

    /// <summary>
    /// Always changes the target; with is_immediate true it also forces the camera onto the target
    /// at once.
    /// </summary>
    public void FocusTarget(Transform target, bool is_immediate = true)
    {
      searchCamCtrl.SetFocusTarget(target);
      
      if (is_immediate)
      {
        searchCamCtrl.ForceCameraFocus();
      }
    }

    public void OpenMenu(Vector3 menu_pos_offset, System.Action callback_after_closed_menu)
    {
      // Converts a world position to screen coordinates with the search camera before asking the
      // game to open the menu there.
      var scree_pos = RectTransformUtility.WorldToScreenPoint(searchCamCtrl.Camera, menu_pos_offset);
      gameCommunicator.OpenMenu(scree_pos, callback_after_closed_menu);
    }

    public void OpenReturnToTitleDialog(System.Action canceled_callback)
    {
      gameCommunicator.OpenReturnToTitleDialog(canceled_callback);
    }

    /// <summary>
    /// go_to_back selects the back-area sequence; false selects the front sequence.
    /// </summary>
    public void StartHideProc(bool go_to_back)
    {
      StartCoroutine(go_to_back ? this.ProcHideToBack() : this.ProcHideToFront());
    }

    public void StartCancelHide(bool from_back)
    {
      StartCoroutine(this.ProcCancelHide(from_back));
    }

    public void StartAppearProc()
    {
      StartCoroutine(this.ProcEnemyAppear());
    }

    public void StartDetectPlayerProc()
    {
      StartCoroutine(this.ProcDetectPlayer());
    }

    public void StartGiveUpSeekPlayer()
    {
      StartCoroutine(this.ProcGiveUpSeekPlayer());
    }

    public void StartGameOverByDead()
    {
      // Death leads straight to game over with the RED effect and no callback.
      gameCommunicator.StartGameOver(GameDefine.GAMEOVER_EFFECT.RED, null);
    }

    /// <summary>
    /// Three phases: set up, wait until the manager's callback sets the flag, then finish.
    /// </summary>
    private IEnumerator ProcEnemyAppear()
    {
      searchCharaMngr.PreProcEnemyAppear();

      bool is_appeard = false;
      searchCharaMngr.ProcEnemyAppear(() => is_appeard = true);
      yield return new WaitUntil(() => is_appeard == true);

      searchCharaMngr.PostProcEnemyAppear();
    }

    /// <summary>
    /// The chase BGM loads and plays in its own coroutine, so detection never waits for it. The
    /// one-second pause separates preparation from the detection action.
    /// </summary>
    private IEnumerator ProcDetectPlayer()
    {
      // 追跡曲再生
      StartCoroutine(Core.I.App.LoadBgm(() =>
      {
        Core.I.Sound.PlayBgm("BGM_003", 0f);
      }, new[] { "BGM_003" }));

      searchCharaMngr.PreProcDetectPlayer();

      yield return new WaitForSeconds(1f);

      bool is_appeard = false;
      searchCharaMngr.ProcDetectPlayer(() => is_appeard = true);
      yield return new WaitUntil(() => is_appeard == true);

      searchCharaMngr.PostProcDetectPlayer();
    }

    /// <summary>
    /// Enemy gives up: the BGM fades over one second, the screen goes dark, and the enemy leaves
    /// with one sound effect and a three-second wait. A second effect is then awaited through its
    /// callback plus half a second before the screen returns.
    /// </summary>
    private IEnumerator ProcGiveUpSeekPlayer()
    {
      Core.I.Sound.StopBgm(1f);

      // マップの暗転
      yield return Core.I.TransitionIn(false);

      // 音を立てて去っていく
      searchCharaMngr.ProcGiveUpSeekPlayer();
      Core.I.Sound.PlaySe("SE_010", false, 0f, null);
      yield return new WaitForSeconds(3f);

      // ドアを閉める音
      bool is_finish_se_playing = false;
      // The flag is set from PlaySe's callback, and the WaitUntil below holds the coroutine until
      // then.
      Core.I.Sound.PlaySe("SE_023", false, 0f, val => is_finish_se_playing = true);
      yield return new WaitUntil(() => is_finish_se_playing == true);
      yield return new WaitForSeconds(0.5f);

      // 暗転終了
      yield return Core.I.TransitionOut(false);

      searchCharaMngr.PostProcGiveUpSeekPlayer();
    }

    /// <summary>
    /// Hiding to the back: wait for preparation, cover the screen, and move the character. Camera
    /// limits are lifted and the camera jumps to the character before the screen uncovers. After
    /// the move it switches lighting and zooms into hide mode.
    /// </summary>
    private IEnumerator ProcHideToBack()
    {
      // 隠れる準備
      bool is_pre_hiding = true;
      searchCharaMngr.PreProcHideToBack(() => is_pre_hiding = false);
      yield return new WaitWhile(() => is_pre_hiding);

      yield return new WaitForSeconds(0.25f);

      // バックヤードへ
      yield return Core.I.TransitionIn(false);
      yield return new WaitForSeconds(0.1f);

      bool is_hiding = true;
      var chara_transform = searchCharaMngr.ProcHideToBack(() => is_hiding = false);
      searchCamCtrl.SetFocusTarget(chara_transform);

      // カメラの移動制限を解除してフォーカス
      searchCamCtrl.SetMoveLimitIgnore(true);
      // A zero duration makes the scroll immediate, and with limits ignored the target position is
      // not clamped to map bounds.
      searchCamCtrl.ScrollTo(chara_transform.position, 0f, null);
      // One frame passes before the uncovering transition starts.
      yield return null;

      // バックヤードから見たマップの様子に
      StartCoroutine(Core.I.TransitionOut(false));

      yield return new WaitWhile(() => is_hiding);
      yield return new WaitForSeconds(0.5f);

      // 隠れモードへ切り替え
      searchCamCtrl.ChangeLightForHide(true, 0.5f);
      bool is_zooming = true;
      searchCamCtrl.ChangeHideMode(true, 0.75f, () => is_zooming = false);
      yield return new WaitWhile(() => is_zooming);

      searchCharaMngr.PostProcHideToBack();
    }

    /// <summary>
    /// Differs from the back version: there is no camera jump, the uncovering starts right after
    /// the target change, and limits are lifted just before the zoom.
    /// </summary>
    private IEnumerator ProcHideToFront()
    {
      // 隠れる準備
      bool is_outgoing = true;
      searchCharaMngr.PreProcHideToFront(() => is_outgoing = false);
      yield return new WaitWhile(() => is_outgoing);

      // 隠れ場所へ
      yield return Core.I.TransitionIn(false);
      bool is_hiding = true;
      var chara_transform = searchCharaMngr.ProcHideToFront(() => is_hiding = false);
      searchCamCtrl.SetFocusTarget(chara_transform);
      StartCoroutine(Core.I.TransitionOut(false));

      yield return new WaitWhile(() => is_hiding);
      yield return new WaitForSeconds(0.25f);

      // 隠れモードへ切り替え
      searchCamCtrl.ChangeLightForHide(true, 0.5f);
      bool is_zooming = true;
      searchCamCtrl.SetMoveLimitIgnore(true);
      searchCamCtrl.ChangeHideMode(true, 0.75f, () => is_zooming = false);
      yield return new WaitWhile(() => is_zooming);

      searchCharaMngr.PostProcHideToFront();
    }

    /// <summary>
    /// Reverses either hide. Lighting and zoom revert while the character starts leaving, and both
    /// are awaited together. Then, under a covered screen, limits are restored, the character
    /// returns and the camera snaps to it.
    /// </summary>
    private IEnumerator ProcCancelHide(bool from_back)
    {
      // カメラを戻す
      searchCamCtrl.ChangeLightForHide(false, 0.5f);
      searchCharaMngr.ChangeCharacterOperatable(false);

      bool is_outgoing = true;
      var chara_transform = searchCharaMngr.PreProcCancelHide(from_back, () => is_outgoing = false);

      bool is_zooming = true;
      searchCamCtrl.SetFocusTarget(chara_transform);
      searchCamCtrl.ChangeHideMode(false, 0.75f, () => is_zooming = false);
      // Continues only when both the exit and the zoom-out have reported.
      yield return new WaitWhile(() => is_outgoing || is_zooming);
      yield return new WaitForSeconds(0.1f);

      // もと居た場所へ
      yield return Core.I.TransitionIn(false);
      searchCamCtrl.SetMoveLimitIgnore(false);

      bool is_canceling = true;
      searchCharaMngr.ProcCancelHide(from_back, () => is_canceling = false);
      yield return new WaitWhile(() => is_canceling);

      var chara_trans = searchCharaMngr.PostCancelHide();
      searchCamCtrl.SetFocusTarget(chara_trans);
      searchCamCtrl.ForceCameraFocus();

      // もと居た場所から見たマップの様子に
      yield return Core.I.TransitionOut(false);

      // Control returns only after the screen is visible again.
      searchCharaMngr.ChangeCharacterOperatable(true);
      searchCharaMngr.ProcPlayerFinishHide();
    }

    /// <summary>
    /// マップからのシナリオ再生要求
    /// </summary>
    /// <param name="scenario_name">シナリオ名</param>
    /// <param name="is_force_play">逃走中でも再生するか</param>
    /// <param name="finish_callback">終了時コールバック</param>
    private void OnNotifyPlayScenario(string scenario_name, bool is_force_play, System.Action finish_callback)
    {
      // 逃走中なら、引数で渡されたシナリオ再生をスキップ
      // ※一部例外あり
      if (searchCharaMngr.IsRunAwayMode && (is_force_play == false))
      {
        Debug.Log("逃走中なのでシナリオ [" + scenario_name + "] をスキップします");
        // The callback still runs when a scenario is skipped, so the caller's flow continues.
        finish_callback?.Invoke();
        return;
      }

      // Before playback the footer is hidden, the player can neither move nor be touched, the
      // used-item mark is cleared, and the enemy is frozen and hidden.
      Core.I.HideFooter();

      // キャラ操作不可&触れ不可
      searchCharaMngr.ChangeCharacterOperatable(false);
      searchCharaMngr.ChangeCharacterCollidable(false);

      searchCharaMngr.ShowOffUsedItemMark();

      // 敵キャラ操作不可 & 可視化OFF
      searchCharaMngr.ChangeEnemyOperatable(false);
      searchCharaMngr.RequestChangeEnemyVisible(false);

      // シナリオ再生を開始
      advCommunicator?.PlayScenario(
        scenario_name,
        false,
        () =>
        {
          // アイテムを使用したら、対象アイテムを "未使用" に戻しておく
          Core.I.App.ResetUseItem();

          // コールバック関数をコール
          finish_callback?.Invoke();

          // 現在のシナリオが終わった直後、次のシナリオが登録されていない場合にキャラ操作を許可する
          if (advCommunicator.IsComplete() && !advCommunicator.IsGotoStaffRoll())
          {
            // Runs only when no further scenario is queued and no staff roll follows. Otherwise
            // the player and enemy stay locked for whatever runs next to release.
            searchCharaMngr.ShowFooter();

            // キャラの操作可否と触れ可否を元に戻す
            searchCharaMngr.ChangeCharacterOperatable(true);
            searchCharaMngr.ChangeCharacterCollidable(true);

            // 敵キャラ操作可能 & 可視化ON
            searchCharaMngr.ChangeEnemyOperatable(true);
            searchCharaMngr.RequestChangeEnemyVisible(true);
          }

          Debug.Log($"SearchManager::シナリオ再生終了: キャラ操作可否 = {advCommunicator.IsComplete()}");
        }
      );
    }

    /// <summary>
    /// Map-triggered moves go through ChangeMap with no completion callback.
    /// </summary>
    private void OnNotifyChangeMap(SearchPointController.DestinationAreaData next_map_data)
    {
      this.ChangeMap(next_map_data, null);
    }

    /// <summary>
    /// 各種操作を行えるタイミングかチェック
    /// </summary>
    private bool CheckPreOperateVariables()
    {
      // 逃走モードならキャラクターマップ移動タイプのSearchPointControllerによるマップ移動を防止
      return this.searchCharaMngr.IsRunAwayMode == false;
    }
  }
}
