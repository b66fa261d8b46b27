/*
 * Carries no values: Convert reads nothing from the command.
 */
namespace Alriria
{
    public class CloseGimmick : BaseCommand
    {
        public override void Convert(BaseCommand command)
        {
        }
    }
}
