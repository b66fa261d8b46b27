/*
 * Takes the first integer of a parsed command, unchanged, as EndingId.
 */
namespace Alriria
{
    public class OpenEnding : BaseCommand
    {
        public int EndingId { get; private set; }

        enum VALUE_IDX
        {
            ENDING_ID,
        }

        public override void Convert(BaseCommand command)
        {
            EndingId = command.intValueList[(int)VALUE_IDX.ENDING_ID];
        }
    }
}
