/*
 * Scales the first two integers of a parsed command down by a thousand into Rate and Duration, so
 * 800 and 500 become 0.8 and 0.5.
 */
namespace Alriria
{
    public class SaturationEff : BaseCommand
    {
        private const int DEFAULT_EFF_DURATION = 500;

        public float Rate { get; private set; }
        public float Duration { get; private set; }

        enum VALUE_IDX
        {
            RATE,
            DURATION,
        }

        public override void Convert(BaseCommand command)
        {
            Rate = (float)command.intValueList[(int)VALUE_IDX.RATE] * 0.001f;
            Duration = (float)command.intValueList[(int)VALUE_IDX.DURATION] * 0.001f;
        }
    }
}
