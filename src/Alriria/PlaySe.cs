/*
 * Reads a sound effect id and a play count as raw integers; neither is scaled, so 2 means a count
 * of 2.
 */
namespace Alriria
{
    public class PlaySe : BaseCommand
    {
        private const int DEFAULT_PLAY_NUM = 1;

        public int SeId { get; private set; }
        public int PlayNum { get; private set; }

        enum VALUE_IDX
        {
            SE_ID,
            PLAY_NUM,
        }

        public override void Convert(BaseCommand command)
        {
            SeId = command.intValueList[(int)VALUE_IDX.SE_ID];
            PlayNum = command.intValueList[(int)VALUE_IDX.PLAY_NUM];
        }
    }
}
