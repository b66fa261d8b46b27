/*
 * Takes the first integer of a parsed command as MaxValue, unscaled, unlike the durations that are
 * divided by a thousand elsewhere.
 */
namespace Alriria
{
    public class GenerateRandom : BaseCommand
    {
        private const int DEFAULT_MAX_VALUE = 10000;
        public int MaxValue { get; private set; }

        enum VALUE_IDX
        {
            MAX_VALUE,
        }

        public override void Convert(BaseCommand command)
        {
            MaxValue = command.intValueList[(int)VALUE_IDX.MAX_VALUE];
        }
    }
}
