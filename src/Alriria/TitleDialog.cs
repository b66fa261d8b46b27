/*
 * A yes/no dialog whose confirm action depends on its inspector-set type: CONTINUE asks the
 * manager to resume the saved game and QUIT asks it to exit. Cancel returns to menu selection for
 * either type. Initialize must run before any input, since it stores the manager interface.
 */
using UnityEngine;
using Cymemex.Framework;

namespace Alriria
{
    public class TitleDialog : ConfilmOrCancelDialog
    {
        ITitleDialog iManagerInterface;

        public enum DIALOG_TYPE
        {
            CONTINUE,
            QUIT
        }
        [SerializeField]
        DIALOG_TYPE type;
        public DIALOG_TYPE Type => type;

        public void Initialize(ITitleDialog i_confilmorcancel_dialog)
        {
            base.Initialize();

            this.iManagerInterface = i_confilmorcancel_dialog;
        }

        public override void OnConfilm()
        {
            switch (type)
            {
                case DIALOG_TYPE.CONTINUE:
                    iManagerInterface.StartFromContinue();
                    break;
                case DIALOG_TYPE.QUIT:
                    iManagerInterface.Quit();
                    break;
            }
        }

        public override void OnCancel()
        {
            iManagerInterface.BackToMenuSelect();
        }
    }
}
