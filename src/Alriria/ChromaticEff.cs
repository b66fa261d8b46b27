/*
 * Scales the first two integers of a parsed command down by a thousand into Strength and Duration.
 * For example, 250 becomes 0.25 and 500 becomes 0.5.
 */
namespace Alriria
{
    public class ChromaticEff : BaseCommand
    {
        private const int DEFAULT_EFF_DURATION = 500;
        public float Strength { get; private set; }
        public float Duration { get; private set; }

        enum VALUE_IDX
        {
            STRENGTH,
            DURATION,
        }

        public override void Convert(BaseCommand command)
        {
            Strength = (float)command.intValueList[(int)VALUE_IDX.STRENGTH] * 0.001f;
            Duration = (float)command.intValueList[(int)VALUE_IDX.DURATION] * 0.001f;
        }
    }
}
