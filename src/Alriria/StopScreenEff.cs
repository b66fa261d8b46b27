/*
 * Divides the first integer by a thousand into Duration, so 500 gives 0.5 and 250 gives 0.25.
 */
namespace Alriria
{
    public class StopScreenEff : BaseCommand
    {
        private const int DEFAULT_EFF_DURATION = 500;
        public float Duration { get; private set;}

        enum VALUE_IDX
        {
            DURATION,
        }

        public override void Convert(BaseCommand command)
        {
            Duration = (float)command.intValueList[(int)VALUE_IDX.DURATION] * 0.001f;
        }
    }
}
