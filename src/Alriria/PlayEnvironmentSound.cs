/*
 * Reads an environment sound id unchanged and a fade time divided by a thousand, so integers 7 and
 * 1500 give id 7 and a fade of 1.5.
 */
namespace Alriria
{
    public class PlayEnvironmentSound : BaseCommand
    {
        private const int DEFAULT_FADE_TIME = 500;
        public int EnvironmentSoundId { get; private set; }
        public float FadeTime { get; private set; }

        enum VALUE_IDX
        {
            ENVIRONMENT_SOUND,
            FADE_TIME
        }

        public override void Convert(BaseCommand command)
        {
            EnvironmentSoundId = command.intValueList[(int)VALUE_IDX.ENVIRONMENT_SOUND];
            FadeTime = (float)command.intValueList[(int)VALUE_IDX.FADE_TIME] * 0.001f;
        }
    }
}
