/*
 * Carries no values: Convert reads nothing from the command.
 */
namespace Alriria
{
    public class StartGimmick : BaseCommand
    {
        public override void Convert(BaseCommand command)
        {
        }
    }
}
