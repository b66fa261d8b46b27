/*
 * Converts a wait given in thousandths of a second to seconds, so 1500 becomes 1.5.
 */
using System;

namespace Alriria
{
    public class SetWait : BaseCommand
    {
        public float WaitTime { get; private set; }

        public override void Convert( BaseCommand command )
        {
            WaitTime = command.intValueList[ (int)VALUE_IDX.WAIT_TIME ] * ScriptDefine.TIME_BASE;
        }

        private enum VALUE_IDX
        {
            WAIT_TIME,
        }
    }
}
