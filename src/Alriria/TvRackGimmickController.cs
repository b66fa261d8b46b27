/*
 * Gimmick controller that sets up a DialGimmickController with itself and the gimmick parameter.
 * It meets IGimmickController by forwarding cursor calls to base-class helpers. Clear logs and
 * plays the clear scenario when one is set.
 */
using UnityEngine;

namespace Alriria
{
    public class TvRackGimmickController : BaseGimmickController, IGimmickController
    {
        [SerializeField]
        private Gimmick004.DialGimmickController dialController;

        public override void Initialize(int gimmick_param)
        {
            base.Initialize(gimmick_param);
            // The dial controller gets the same gimmick_param as the base, after base
            // initialization has run.
            dialController.Initialize(this, gimmick_param);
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
            Debug.Log("bg_004のギミックをクリア");

            // シナリオ再生
            if (!string.IsNullOrEmpty(clearScenario))
            {
                PlayScenario(clearScenario, false, null);
            }
        }
    }
}
