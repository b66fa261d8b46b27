/*
 * Takes the first integer of a parsed command, unchanged, as JingleId.
 */
namespace Alriria
{
    public class PlayJingle : BaseCommand
    {
        public int JingleId { get; private set; }

        enum VALUE_IDX
        {
            JINGLE_ID,
        }

        public override void Convert(BaseCommand command)
        {
            JingleId = command.intValueList[(int)VALUE_IDX.JINGLE_ID];
        }
    }
}
