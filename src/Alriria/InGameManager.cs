/*
 * Drives the in-game scene. On open, it initialises the search, adventure, inventory and cursor
 * managers, the save panel and the pause dialog; on start, it either restores a loaded save's map
 * and world timer or sets up a new game. Other managers call back into it through its interfaces
 * for pause and resume, menus and dialogs, cursor mode, save and load, game over and the staff
 * roll. A world timer in seconds advances each frame and is written to and restored from a script
 * value scaled by 10000.
 */
using System.Collections;
using UnityEngine;
using Cymemex.Framework;
using Cymemex.Utils;

namespace Alriria
{
    /// <summary>
    /// インゲームシーンを管理するクラスです.
    /// </summary>
    public class InGameManager : SceneBase, IPosable, IGameCommunicator, IWorldTimeLimit, ISaveDataPanel
    {
        private const float INVENTORY_BLUR_DURATION = 0.1f;

        [SerializeField] private SearchManager searchMngr = null;
        [SerializeField] private AdvManager advMngr = null;
        [SerializeField] private InventoryManager inventoryMngr = null;
        [SerializeField] private CursorManager cursorMngr = null;
        private GameOverController gameoverCtrl = null;
        private SaveDataPanelController saveDataPanelCtrl = null;
        private PauseSystemController pauseSystemCtrl = null;
        private System.Action finishSaveDataModeCallback = null;
        /// <summary>
        /// Seconds elapsed on the world timer. A negative value means the timer is not running,
        /// which stays true until StartWorldTimeLimitCount or ResumeWorldTimeLimit sets it.
        /// </summary>
        private float worldTimeLimit = 0.0f;
        private bool isPauseWorldTimeLimitCount = false;

        void Awake()
        {
            gameoverCtrl = GetComponentInChildren<GameOverController>(true);
            saveDataPanelCtrl = GetComponentInChildren<SaveDataPanelController>(true);
            pauseSystemCtrl = GetComponentInChildren<PauseSystemController>(true);
            worldTimeLimit = -1;
            isPauseWorldTimeLimitCount = false;
        }
        /// <summary>
        /// Frame time is added only while the timer is running and not paused; pausing keeps the
        /// value, so counting continues from it later.
        /// </summary>
        void Update()
        {
            // ワールド制限時間が計測中でなければ何もしない
            if (worldTimeLimit < 0 || isPauseWorldTimeLimitCount)
            {
                return;
            }

            // 時間計測
            worldTimeLimit += Time.deltaTime;
        }

        private void InterceptOpenCloseInventory(bool is_open)
        {
            // Handed to the inventory as its intercept callback, so the search view blurs over 0.1
            // seconds when a box opens and clears when it closes.
            searchMngr.SetBlur(is_open, INVENTORY_BLUR_DURATION);
        }
        private void ResumeWorldTimeLimit()
        {
            // Restores the timer from the script value, which UpdateWorldTimeLimit stores in
            // ten-thousandths of a second: a stored 125000 gives 12.5 seconds, and Update resumes
            // counting from there unless the timer is paused.
            worldTimeLimit
                = Core.I.App.gameDataModel.GetScriptValue("ワールド制限時間")
                    / 10000.0f;
        }

        // ----
        protected override IEnumerator OnOpen()
        {
            yield return Core.I.TransitionIn(false);

            // 初期化
            searchMngr.Initialize(this,advMngr);
            // The search and adventure managers receive references to each other, and everything
            // here is initialised before OnStart uses it.
            advMngr.Initialize(this,searchMngr);
            inventoryMngr.Initialize();
            cursorMngr.Initialize();
            saveDataPanelCtrl.Initialize(this,false);
            saveDataPanelCtrl.Close();
            pauseSystemCtrl.Initialize();
        }
        protected override IEnumerator OnStart()
        {
            // ロードされているかどうか
            bool is_data_load = Core.I.App.IsDataLoad;
            // ゲームデータモデル
            var model = Core.I.App.gameDataModel;

            // データロードされていれば...
            if( is_data_load)
            {
                // 「シナリオ用スクリプト値の初期化を抑制」
                searchMngr.LoadMapAndCharacter(model.GetCurrentSearchMapInfo());
                // For a load, the map and character come from the saved search-map info, and the
                // script values are left as they were loaded.
                Core.I.App.SetCompleteLoadDataApply();
            }
            // ロードではなく、新規ゲーム
            else
            {
                // ロード対象を新規データにする
                Core.I.App.SetLastLoadedSaveDataSlotIdx(-1);
                // セーブ
                Core.I.SaveData();
                // シナリオ用スクリプト値の初期化
                Core.I.App.gameDataModel.InitializeScriptValues();
                // 最初にいるマップ/エリアをセットする
                var first_area = model.NewGameFirstIntoMapData;
                // For a new game, the last-loaded slot is set to -1 and saved before the script
                // values are reset and the first map and playable actor are placed; the world
                // timer is not started in this branch.
                searchMngr.SetFirstMapAndCharacter( first_area, model.NewGameFirstPlayableActor );
            }
            // Search points are refreshed in both cases before the screen transitions out.
            searchMngr.UpdateAllSearchPoint();

            yield return Core.I.TransitionOut(false);

            // ロードの場合... フッター/マップ名演出を開始
            if( is_data_load )
            {
                // Only after a load, once the transition has finished, are the map name, footer
                // and world timer resumed.
                searchMngr.StartShowMapName();
                searchMngr.ShowFooter();
                ResumeWorldTimeLimit();
            }
        }
        protected override IEnumerator OnClose()
        {
            // 各SEストップ
            Core.I.Sound.StopEnvironment();
            // Sound and the footer are stopped before the closing transition starts.
            Core.I.Sound.StopBgm();
            // フッター停止
            Core.I.HideFooter();

            yield return Core.I.TransitionIn(false);
        }

        // ----
        public void Pause()
        {
            // Pause and resume go to the search, cursor and adventure managers; the inventory is
            // not included.
            searchMngr.Pause();
            cursorMngr.Pause();
            advMngr.Pause();
        }
        public void Resume()
        {
            searchMngr.Resume();
            cursorMngr.Resume();
            advMngr.Resume();
        }
        public void OpenMenu(Vector2 show_position, System.Action closed_callback)
        {
            inventoryMngr.OpenMenu( show_position, InterceptOpenCloseInventory, closed_callback );
        }
        public void OpenReturnToTitleDialog(System.Action canceled_callback)
        {
            // The world timer is frozen while the dialog is open. Choosing yes hides the footer
            // and changes to the Title scene without unfreezing it; choosing no restores the
            // search footer, restarts the timer and closes the dialog with canceled_callback.
            PauseWorldTimeLimit(true);
            Core.I.ShowFooter(AppDefine.FOOTER_TYPE.YES_NO_DIALOG);
            pauseSystemCtrl.Open((bool is_return_to_title)=>
            {
                if( is_return_to_title)
                {
                    Core.I.HideFooter();
                    this.ChangeScene("Title");
                }
                else
                {
                    searchMngr.ShowFooter();
                    PauseWorldTimeLimit(false);
                    pauseSystemCtrl.Close(canceled_callback);
                }
            });
        }

        // ----
        private void OpenMenuInCursorMode()
        {
            // アイテム使用不可だったら開けない
            if( !advMngr.IsItemUsable() )
            {
                // Returns without pausing anything when items cannot be used.
                return;
            }
            // インベントリ開く前処理
            PauseWorldTimeLimit(true);
            // The timer, gimmick, scenario and cursor are all held while the item box is open. The
            // close callback releases them in reverse order, after setting the item icon from
            // whether an item was chosen for use.
            advMngr.PauseGimmick(true);
            advMngr.LockPlayScenario(true);
            cursorMngr.SetOperatable(false);
            // インベントリ開く
            inventoryMngr.OpenBoxByDirect(  GameDefine.INVENTORY_BOX_TYPE.ITEM,
                () =>
                {
                    // アイテム使ってたら、アイテム画像表示
                    cursorMngr.SetActiveItemIcon(Core.I.App.IsUseItem);
                    cursorMngr.SetOperatable(true);
                    advMngr.LockPlayScenario(false);
                    advMngr.PauseGimmick(false);
                    PauseWorldTimeLimit(false);
                }
            );
        }

        // ----
        public void StartCursorMode(bool is_light_cursor, bool attach_item, ICancelable i_cancelable, IGimmick i_gimmick)
        {
            // OpenMenuInCursorMode is passed to the cursor as its open-menu request, so the item
            // box can be opened from cursor mode.
            cursorMngr.SetCallback(i_cancelable, i_gimmick, OpenMenuInCursorMode);
            cursorMngr.SetEnableCursor(true);
            cursorMngr.SetActiveItemIcon(attach_item);
            if(is_light_cursor)
            {
                cursorMngr.ActiveLightCursor();
            }
            else
            {
                cursorMngr.ActiveNormalCursor();
            }
        }
        public void SetCursorOperatable(bool is_on)
        {
            cursorMngr.SetOperatable(is_on);
        }
        public void ForceCursorMove(Vector2 target_pos)
        {
            cursorMngr.MoveToTarget( target_pos );
        }
        public void ResetUseItem()
        {
            Core.I.App.ResetUseItem();
            cursorMngr.SetActiveItemIcon(false);
        }
        public void FinishCursorMode()
        {
            Debug.Log( "InGame::カーソルモード終了" );
            // The icon is cleared before the cursor is disabled, and disabling also hides the
            // cursor canvas.
            cursorMngr.SetActiveItemIcon(false);
            cursorMngr.SetEnableCursor(false);
        }

        // ----
        public void OpenSaveMode(System.Action finish_callback)
        {
            // 現在のセーブデータの情報収集
            searchMngr.CollectDataForSave();
            // オープン
            saveDataPanelCtrl.Open();
            // 終了コール保持
            finishSaveDataModeCallback = finish_callback;
            // フッター表示
            Core.I.ShowFooter(AppDefine.FOOTER_TYPE.SAVESLOT_SELECT);
        }
        public void StartGameOver(GameDefine.GAMEOVER_EFFECT eff_type, System.Action finish_callback)
        {
            // The footer is hidden both at the start and when the effect ends. The last saved game
            // data is then loaded and the InGame scene is entered again.
            Core.I.HideFooter();
            // 初期化
            gameoverCtrl.Initialize(eff_type);
            // 演出開始
            gameoverCtrl.StartEffect(()=>{
                // フッター非表示
                Core.I.HideFooter();
                // 最後のセーブデータ読み込み
                Core.I.App.LoadLastSavedGameData();
                // シーン変更
                this.ChangeScene("InGame");
            });
        }
        public void GotoStaffRoll(GameDefine.END_TYPE end_type)
        {
            // The transition coroutine is started but not awaited, so the end type is stored and
            // the scene change is requested at once.
            StartCoroutine(Core.I.TransitionIn(true));
            Core.I.App.gameEndType = end_type;
            this.ChangeScene("StaffRoll");
        }
        public IWorldTimeLimit GetWorldTimeLimitInterface()
        {
            return this;
        }
        public void StartWorldTimeLimitCount()
        {
            // Counting starts from zero; Update then advances the timer each frame while it is not
            // paused.
            worldTimeLimit = 0.0f;
            Debug.Log(string.Format("ワールド制限時間カウント開始: worldTimeLimit = {0} ({1})",
                                        worldTimeLimit,
                                        Core.I.App.gameDataModel.GetScriptValue("ワールド制限時間")));
        }
        public float GetWorldTimeLimit()
        {
            return worldTimeLimit;
        }
        public void UpdateWorldTimeLimit()
        {
            // Only positive values are written, so a stopped timer (-1) or one just started at 0
            // leaves the script value unchanged. For example, 12.5 seconds is stored as 125000.
            if(worldTimeLimit > 0)
            {
                Core.I.App.gameDataModel.AssignValue("ワールド制限時間", (int)(worldTimeLimit*10000.0f));
            }
        }
        public void PauseWorldTimeLimit(bool is_on)
        {
            isPauseWorldTimeLimitCount = is_on;
        }
        public void CloseSaveDataPanel()
        {
            Core.I.HideFooter();
            saveDataPanelCtrl.Close();
            // Runs the callback stored by the last OpenSaveMode, after the panel has been closed.
            finishSaveDataModeCallback?.Invoke();
        }
        public void LoadSelected(int slot_idx)
        {
            Core.I.HideFooter();
            // ロード対象のデータを保持
            Core.I.App.LoadGameData(slot_idx);
            // The chosen slot is loaded and recorded as the last one loaded, and SaveData runs
            // before the InGame scene is entered again.
            Core.I.App.SetLastLoadedSaveDataSlotIdx(slot_idx);
            // 最終ロードスロットを保存しておく
            Core.I.SaveData();
            // ゲーム再開！
            this.ChangeScene("InGame");
        }
    }
}
