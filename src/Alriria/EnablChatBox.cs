/*
 * Turns the first integer of a parsed command into IsOn, which is true only when that integer is
 * exactly 1.
 */
namespace Alriria
{
    public class EnablChatBox : BaseCommand
    {
        public bool IsOn { get; private set; }
        enum VALUE_IDX
        {
            IS_ON,
        }

        public override void Convert(BaseCommand command)
        {
            IsOn = command.intValueList[(int)VALUE_IDX.IS_ON] == 1;
        }
    }
}
