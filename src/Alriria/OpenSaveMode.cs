/*
 * Command with no parameters; its conversion step copies nothing.
 */
using System;

namespace Alriria
{
    public class OpenSaveMode : BaseCommand
    {

        public override void Convert( BaseCommand command )
        {
            // Do Nothing
        }
    }
}
