/*
 * Takes the first integer of a parsed command, unchanged, as StillId.
 */
namespace Alriria
{
    public class OpenStill : BaseCommand
    {
        public int StillId { get; private set; }

        enum VALUE_IDX
        {
            STILL_ID,
        }

        public override void Convert(BaseCommand command)
        {
            StillId = command.intValueList[(int)VALUE_IDX.STILL_ID];
        }
    }
}
