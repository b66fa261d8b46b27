/*
 * Casts the first integer of a parsed command to the game-over effect kept in EffType.
 */
namespace Alriria
{
    public class GameOver : BaseCommand
    {
        public GameDefine.GAMEOVER_EFFECT EffType { get; private set; }
        enum VALUE_IDX
        {
            EFF_TYPE,
        }

        public override void Convert(BaseCommand command)
        {
            EffType = (GameDefine.GAMEOVER_EFFECT)command.intValueList[(int)VALUE_IDX.EFF_TYPE];
        }
    }
}
