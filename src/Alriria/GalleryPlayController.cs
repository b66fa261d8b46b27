/*
 * Replays a gallery still or an ending scenario outside normal play, acting as the game
 * communicator for the search and adventure managers. Initialize cross-links those two managers
 * and hides both arrows. PlayTargetGallery or PlayTargetEnding then sets the mode that later
 * cursor calls read. The mode and still type decide whether the cursor is drawn. Menu, save and
 * title-dialog requests have empty bodies. Game-over and staff-roll requests, and the ending
 * scenario's finish callback, are reported back through the IGalleryPlay interface.
 */
using UnityEngine;
using Cymemex.Framework;
using Cymemex.Framework.Localize;

namespace Alriria
{
    public class GalleryPlayController : MonoBehaviour, IGameCommunicator
    {
        enum MODE
        {
            STILL,
            ENDING,
        };

        //--------------------------------------
        [SerializeField]
        [CustomLabel("エンディング開始用データ")]
        private NewGameParameter endingEntryData;

        [SerializeField]
        private SearchManager searchMngr;

        [SerializeField]
        private CursorManager cursorMngr;

        [SerializeField]
        private InventoryManager inventoryMngr;

        [SerializeField]
        private AdvManager advMngr;


        [SerializeField]
        private GameObject leftArrow;

        [SerializeField]
        private GameObject rightArrow;

        //--------------------------------------
        private IGalleryPlay callbackInterface;

        /// <summary>
        /// Set by PlayTargetGallery or PlayTargetEnding and read by StartCursorMode.
        /// </summary>
        private MODE   playMode;
        private GameDefine.EXTRA_STILL_TYPE stillType;

        //-------------------------------------------------//
        // PUBLIC Functions
        //-------------------------------------------------//
        public void Initialize(IGalleryPlay callback_interface)
        {
            Debug.Log("ギャラリープレイヤー::初期化");

            this.callbackInterface = callback_interface;

            // Each manager receives the other, and both receive this object as their communicator.
            this.searchMngr.Initialize(this, this.advMngr);
            this.advMngr.Initialize(this, this.searchMngr);

            this.inventoryMngr.Initialize();

            this.cursorMngr.Initialize();

            leftArrow.SetActive(false);
            rightArrow.SetActive(false);
        }

        //--------------------------------------
        public void Finish()
        {
            Debug.Log("ギャラリープレイヤー::後処理");
        }

        //--------------------------------------
        public void PlayTargetGallery(int gallery_id)
        {
            this.playMode = MODE.STILL;

            this.advMngr.ChangeExtraMode(GameDefine.EXTRA_MODE.STILL_VIEW);

            // INIT
            var model = Core.I.App.gameDataModel;

            // Script values are reset before each still so flags from an earlier replay do not
            // carry over.
            model.InitializeScriptValues();

            // GLLERY GIMMICK
            int gimmick_id = model.GetStillGimmickIdFromGalleryId(gallery_id);
            this.stillType = model.GetStillTypeFromGalleryId(gallery_id);
            int max_switch_num = model.GetStillSwitchNumMaxFromGalleryId(gallery_id);
            // More than one switch state means the still has variants. For example, a max of 3
            // selects the STILL_VIEW footer, and a max of 1 selects STILL_VIEW_BACK_ONLY.
            bool is_multi =  max_switch_num > 1;

            Debug.Log(string.Format("ギャラリープレイヤー::ギャラリー再生開始: {0} / type: {1} / switch_num: {2}", gallery_id, this.stillType, max_switch_num));

            advMngr.OpenGimmickForExtraMode(gimmick_id, 0, this.stillType, max_switch_num);
            advMngr.StartGimmick(null);


            // A footer is shown only for the NORMAL still type, and other types get none from this
            // method.
            if (this.stillType == GameDefine.EXTRA_STILL_TYPE.NORMAL)
            {
                Core.I.ShowFooter(is_multi ? AppDefine.FOOTER_TYPE.STILL_VIEW : AppDefine.FOOTER_TYPE.STILL_VIEW_BACK_ONLY, null);
            }
        }

        //--------------------------------------
        public void PlayTargetEnding(int ending_id)
        {
            this.playMode = MODE.ENDING;

            this.advMngr.ChangeExtraMode(GameDefine.EXTRA_MODE.ENDING_VIEW);

            string scenario_label = Core.I.App.gameDataModel.GetEndingScenarioLabelFromGalleryId(ending_id);

            Debug.Log(string.Format("ギャラリープレイヤー::エンディング再生開始: {0}, {1}", ending_id, scenario_label));

            // The map and actor must be set before the scenario plays.
            this.searchMngr.SetFirstMapAndCharacter(this.endingEntryData.fistIntoMapData,  this.endingEntryData.firstPlayableActor);

            this.advMngr.PlayScenario(scenario_label, false,
                delegate ()
                {
                    // Null-conditional, so playback still finishes if no callback interface was
                    // given.
                    this.callbackInterface?.OnFinishEnding();
                }
            );
        }

        //-------------------------------------------------//
        // IGameCommunicator IMPLEMENT: MENU
        //-------------------------------------------------//
        public void OpenMenu(Vector2 show_position, System.Action closed_callback)
        {
            // OVERRIDE
            // NO USE THIS FUNC
        }

        //-------------------------------------------------//
        // IGameCommunicator IMPLEMENT: BACK MENU TITLE
        //-------------------------------------------------//
        public void OpenReturnToTitleDialog(System.Action canceled_callback)
        {
            // OVERRIDE
            // NO USE THIS FUNC
        }

        //--------------------------------------
        private void OpenMenuInCursorMode()
        {
            // OVERRIDE
            // NO USE THIS FUNC
        }


        //-------------------------------------------------//
        // IGameCommunicator IMPLEMENT: CURSOR MODE
        //-------------------------------------------------//
        public void StartCursorMode(bool is_light_cursor, bool attach_item, ICancelable i_cancelable, IGimmick i_gimmick)
        {
            this.cursorMngr.SetCallback(i_cancelable, i_gimmick, this.OpenMenuInCursorMode);

            this.cursorMngr.SetEnableCursor(true);
            // The cursor is drawn only in ending mode or for GIMMICK stills, but it is enabled in
            // every case.
            this.cursorMngr.ChangeVisibility(this.playMode == MODE.ENDING || this.stillType == GameDefine.EXTRA_STILL_TYPE.GIMMICK);
            this.cursorMngr.SetActiveItemIcon(attach_item);

            if (is_light_cursor)
            {
                cursorMngr.ActiveLightCursor();
            }
            else
            {
                cursorMngr.ActiveNormalCursor();
            }
        }

        //--------------------------------------
        public void SetCursorOperatable(bool is_on)
        {
            this.cursorMngr.SetOperatable(is_on);
        }

        //--------------------------------------
        public void ForceCursorMove(Vector2 target_pos)
        {
            this.cursorMngr.MoveToTarget(target_pos);
        }

        //--------------------------------------
        public void ResetUseItem()
        {
            Core.I.App.ResetUseItem();
            this.cursorMngr.SetActiveItemIcon(false);
        }

        //--------------------------------------
        public void FinishCursorMode()
        {
            this.cursorMngr.SetActiveItemIcon(false);
            this.cursorMngr.SetEnableCursor(false);
        }


        //-------------------------------------------------//
        // IGameCommunicator IMPLEMENT: SAVE
        //-------------------------------------------------//
        public void OpenSaveMode(System.Action finish_callback)
        {
            // OVERRIDE
            // NO USE THIS FUNC
        }


        //-------------------------------------------------//
        // IGameCommunicator IMPLEMENT: GAME OVER
        //-------------------------------------------------//
        public void StartGameOver(GameDefine.GAMEOVER_EFFECT eff_type, System.Action finish_callback)
        {
            // Reports the end of gallery playback and hides the arrows. finish_callback is not
            // invoked here.
            callbackInterface.OnFinishGallery();
            this.leftArrow.SetActive(false);
            this.rightArrow.SetActive(false);
        }

        //-------------------------------------------------//
        // IGameCommunicator IMPLEMENT: STAFF ROLL
        //-------------------------------------------------//
        public void GotoStaffRoll(GameDefine.END_TYPE end_type)
        {
            // Search objects are deactivated before the owner is told the ending is ready to
            // finish.
            searchMngr.DeactiveAll();
            callbackInterface?.OnReadyFinishEnding();
        }

        //-------------------------------------------------//
        // IGameCommunicator IMPLEMENT: EVENT_NEW
        //-------------------------------------------------//
        public IWorldTimeLimit GetWorldTimeLimitInterface()
        {
            // Gallery playback supplies no world time limit, so the result is always null.
            return null;
        }
    }
}
