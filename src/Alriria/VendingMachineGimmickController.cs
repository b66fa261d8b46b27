/*
 * Adds music to the base gimmick. Initialize starts a coroutine from Core.I.App.LoadBgm with a
 * callback that plays the same id. Finish stops the BGM after the base Finish.
 */
using Cymemex.Framework;

namespace Alriria
{
    public class VendingMachineGimmickController : BaseGimmickController
    {
        public override void Initialize(int gimmick_param)
        {
            base.Initialize(gimmick_param);

            // BGM再生
            StartCoroutine(Core.I.App.LoadBgm(() => { Core.I.Sound.PlayBgm("BGM_014"); }, "BGM_014"));
        }

        public override void Finish()
        {
            base.Finish();
            Core.I.Sound.StopBgm();
        }
    }
}
