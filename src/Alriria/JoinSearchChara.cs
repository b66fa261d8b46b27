/*
 * Reads an actor and two flags, IsJoin and IsImmediatePlayable, from the first three integers of a
 * parsed command.
 */
namespace Alriria
{
    public class JoinSearchChara : BaseCommand
    {
        public GameDefine.ACTOR Actor { get; private set; }
        public bool IsJoin { get; private set; }
        public bool IsImmediatePlayable { get; private set; }

        enum VALUE_IDX
        {
            ACTOR,
            IS_JOIN,
            IS_IMMEDIATE_PLAYABLE,
        }

        public override void Convert(BaseCommand command)
        {
            Actor = (GameDefine.ACTOR)command.intValueList[(int)VALUE_IDX.ACTOR];
            // Each flag is true only when its integer equals 1.
            IsJoin = command.intValueList[(int)VALUE_IDX.IS_JOIN]==1;
            IsImmediatePlayable = command.intValueList[(int)VALUE_IDX.IS_IMMEDIATE_PLAYABLE] == 1;
        }
    }
}
