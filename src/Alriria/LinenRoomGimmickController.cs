/*
 * Gimmick controller that hands itself to a ButtonGimmickController during Initialize. It meets
 * IGimmickController by forwarding cursor calls to base-class helpers. Clear logs and plays the
 * clear scenario when one is set.
 */
using UnityEngine;

namespace Alriria
{
    public class LinenRoomGimmickController : BaseGimmickController, IGimmickController
    {
        [SerializeField]
        private Gimmick005.ButtonGimmickController buttonController;

        public override void Initialize(int gimmick_param)
        {
            base.Initialize(gimmick_param);
            // Base initialization runs before the button controller receives this instance.
            buttonController.Initialize(this);
        }

        //override IGimmickController
        public void EnableCursor()
        {
            SetCursorEnable(true);
        }

        //override IGimmickController
        public void DisableCursor()
        {
            SetCursorEnable(false);
        }

        //override IGimmickController
        public void MoveCursor(Vector2 pos)
        {
            ForceCursorMove(pos);
        }

        //override IGimmickController
        public void Clear()
        {
            Debug.Log("bg_005のギミックをクリア");

            // シナリオ再生
            if (!string.IsNullOrEmpty(clearScenario))
            {
                PlayScenario(clearScenario, false, null);
            }
        }
    }
}
