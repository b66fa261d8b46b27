/*
 * Casts the first integer of a parsed command to a novel mode and exposes it as NovelMode, with no
 * range check.
 */
namespace Alriria
{
    public class ChangeMode : BaseCommand
    {
        private const int DEFAULT_DURATION = 1000;

        public GameDefine.NOVEL_MODE NovelMode { get; private set; }
        enum VALUE_IDX
        {
            MODE,
        }

        public override void Convert(BaseCommand command)
        {
            NovelMode = (GameDefine.NOVEL_MODE)command.intValueList[(int)VALUE_IDX.MODE];
        }
    }
}
