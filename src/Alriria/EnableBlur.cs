/*
 * Reads whether blur is enabled and how long the change takes. The second integer is scaled down
 * by a thousand, so 500 gives 0.5.
 */
namespace Alriria
{
    public class EnableBlur : BaseCommand
    {
        private const int DEFAULT_EFF_DURATION = 500;
        private const int IS_OFF = 0;
        private const int IS_ON = 1;
        public bool IsEnable { get; private set; }
        public float Duration { get; private set; }

        enum VALUE_IDX
        {
            ACTIVATION,
            DURATION,
        }

        public override void Convert(BaseCommand command)
        {
            // Only exactly 1 enables blur; any other value, including 2, disables it.
            IsEnable = command.intValueList[(int)VALUE_IDX.ACTIVATION]==1;
            Duration = (float)command.intValueList[(int)VALUE_IDX.DURATION] * 0.001f;
        }
    }
}
