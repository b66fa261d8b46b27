/*
 * A confirm/cancel dialog tagged with one DIALOG_TYPE set in the inspector. Confirming reports
 * that type as an int to the ISlotDialog passed to Initialize, and cancelling reports a plain
 * cancel. Before Initialize, both reports are skipped by the null-conditional calls.
 */
using System;
using UnityEngine;

using Cymemex.Framework;

namespace Alriria
{
    public class SlotDialog : ConfilmOrCancelDialog
    {
        /// <summary>
        /// Unity serializes the type field by its underlying value. Reordering or inserting members
        /// therefore changes which dialog each existing inspector setting means, and changes the
        /// ints sent to OnSubmit.
        /// </summary>
        public enum DIALOG_TYPE
        {
            /// <summary>
            /// 新規セーブ
            /// </summary>
            SAVE,
            /// <summary>
            /// 途中からロード
            /// </summary>
            LOAD_FOR_OUTGAME,
            /// <summary>
            /// 削除
            /// </summary>
            DELETE,
            /// <summary>
            /// 上書き
            /// </summary>
            OVERWRITE,
            /// <summary>
            /// ロード
            /// </summary>
            LOAD_FOR_INGAME,
        }
        [SerializeField]
        DIALOG_TYPE type;
        public DIALOG_TYPE Type => type;

        ISlotDialog iDialogEventNotificator;


        //--------------------------------
        // public method
        //--------------------------------
        public void Initialize(ISlotDialog i_dialog_event_notificator)
        {
            base.Initialize();
            this.iDialogEventNotificator = i_dialog_event_notificator;
        }

        //--------------------------------
        // Event
        //--------------------------------
        public override void OnConfilm()
        {
            iDialogEventNotificator?.OnSubmit((int)this.type);
        }

        public override void OnCancel()
        {
            iDialogEventNotificator?.OnCancel();
        }
    }
}
