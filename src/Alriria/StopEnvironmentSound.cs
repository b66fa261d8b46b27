/*
 * Divides the first integer by a thousand into FadeTime, so 500 gives 0.5 and 2000 gives 2.
 */
namespace Alriria
{
    public class StopEnvironmentSound : BaseCommand
    {
        private const int DEFAULT_FADE_TIME = 500;
        public float FadeTime { get; private set; }

        enum VALUE_IDX
        {
            FADE_TIME,
        }

        public override void Convert(BaseCommand command)
        {
            FadeTime = (float)command.intValueList[(int)VALUE_IDX.FADE_TIME] * 0.001f;
        }
    }
}
