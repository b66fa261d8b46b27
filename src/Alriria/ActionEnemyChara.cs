/*
 * Reads an enemy action mode from the first integer of a parsed command and keeps it in Action,
 * cast straight to the enum.
 */
namespace Alriria
{
    public class ActionEnemyChara : BaseCommand
    {
        public GameDefine.ENEMY_ACTION_MODE Action { get; private set; }
        enum VALUE_IDX
        {
            ACTION_NAME,
        }
        public override void Convert(BaseCommand command)
        {
            Action = (GameDefine.ENEMY_ACTION_MODE)command.intValueList[(int)VALUE_IDX.ACTION_NAME];
        }
    }
}
