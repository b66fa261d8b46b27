/*
 * Confirm/cancel pause dialog that reports the choice through the callback given to Open: true on
 * confirm, false on cancel, and nothing if no callback was set.
 */
using UnityEngine;
using DG.Tweening;
using System;

using Cymemex.Framework;

namespace Alriria
{
    public class PauseDialog : ConfilmOrCancelDialog
    {
        private Action<bool> NotifyResult;
        public void Open(Action<bool> return_notificator)
        {
            NotifyResult = return_notificator;
            Open();
        }

        public override void OnConfilm()
        {
            NotifyResult?.Invoke(true);
        }

        public override void OnCancel()
        {
            NotifyResult?.Invoke(false);
        }
    }
}
