/*
 * Reads a BGM id unchanged and a fade time divided by a thousand, so integers 3 and 500 give id 3
 * and a fade of 0.5.
 */
namespace Alriria
{
    public class PlayBgm : BaseCommand
    {
        private const int DEFAULT_FADE_TIME = 500;

        public int BgmId { get; private set; }
        public float FadeTime { get; private set; }

        enum VALUE_IDX
        {
            BGM,
            FADE_TIME,
        }

        public override void Convert(BaseCommand command)
        {
            BgmId = command.intValueList[(int)VALUE_IDX.BGM];
            FadeTime = (float)command.intValueList[(int)VALUE_IDX.FADE_TIME] * 0.001f;
        }
    }
}
