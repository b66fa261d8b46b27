/*
 * Contract the game scene offers: opening the menu and the return-to-title dialog, running cursor
 * mode with its item flag and its cancel and gimmick targets, and driving progress through saving,
 * game over and staff roll. Callbacks report when the menu closes, the dialog is cancelled, saving
 * ends or game over ends.
 */
using UnityEngine;

namespace Alriria
{
    /// <summary>
    /// ゲームシーン（インゲーム・ギャラリー）側への窓口
    /// </summary>
    public interface IGameCommunicator
    {
        // メニュー
        void OpenMenu(Vector2 show_position, System.Action closed_callback);
        void OpenReturnToTitleDialog(System.Action canceled_callback);

        // カーソル
        void StartCursorMode(bool is_light_cursor, bool attach_item, ICancelable i_cancelable, IGimmick i_gimmick);
        void SetCursorOperatable(bool is_on);
        void ForceCursorMove(Vector2 target_pos);
        void ResetUseItem();
        void FinishCursorMode();

        // 進行
        void OpenSaveMode(System.Action finish_callback);
        void StartGameOver(GameDefine.GAMEOVER_EFFECT eff_type, System.Action finish_callback);
        void GotoStaffRoll(GameDefine.END_TYPE end_type);
        IWorldTimeLimit GetWorldTimeLimitInterface();
    }
}
