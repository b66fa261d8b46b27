/*
 * Casts integer slot 0 to an ending type, so its value must follow END_TYPE numbering.
 */
using System;

namespace Alriria
{
    public class StaffRoll : BaseCommand
    {
        public GameDefine.END_TYPE EndType { get; private set; }

        public override void Convert( BaseCommand command )
        {
            EndType = (GameDefine.END_TYPE)command.intValueList[ (int)VALUE_IDX.END_TYPE ];
        }

        private enum VALUE_IDX
        {
            END_TYPE,
        }
    }
}
