/*
 * Casts the first integer of a parsed command to the actor kept in Target, with no range check.
 */
namespace Alriria
{
    public class DeleteSearchChara : BaseCommand
    {
        public GameDefine.ACTOR Target { get; private set; }

        enum VALUE_IDX
        {
            CHARA_NAME,
        }
        public override void Convert(BaseCommand command)
        {
            Target = (GameDefine.ACTOR)command.intValueList[(int)VALUE_IDX.CHARA_NAME];
        }
    }
}
