/*
 * Takes the first integer of a parsed command, unchanged, as SeId.
 */
namespace Alriria
{
    public class StopSe : BaseCommand
    {
        public int SeId { get; private set; }

        enum VALUE_IDX
        {
            SE,
        }

        public override void Convert(BaseCommand command)
        {
            SeId = command.intValueList[(int)VALUE_IDX.SE];
        }
    }
}
