/*
 * Requests a search character makes of the search manager: camera focus, the menu and the
 * return-to-title dialog with callbacks, hiding and leaving hiding, appearing, enemy detection and
 * giving up the search, and game over by death.
 */
using UnityEngine;

namespace Alriria
{
    /// <summary>
    /// 探索キャラから探索管理への要求窓口
    /// </summary>
    public interface ISearchManager
    {
        void FocusTarget(Transform target, bool is_immediate);
        void OpenMenu(Vector3 menu_pos_offset, System.Action callback_after_closed_menu);
        void OpenReturnToTitleDialog(System.Action canceled_callback);
        void StartHideProc(bool go_to_back);
        void StartCancelHide(bool from_back);
        void StartAppearProc();
        void StartDetectPlayerProc();
        void StartGiveUpSeekPlayer();
        void StartGameOverByDead();
    }
}
