/*
 * Scales the first integer of a parsed command down by a thousand into Duration, so 300 gives 0.3.
 */
namespace Alriria
{
    public class HideItem : BaseCommand
    {
        private const int DEFAULT_DURATION = 0;
        public float Duration { get; private set; }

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
