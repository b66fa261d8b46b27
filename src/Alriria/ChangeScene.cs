/*
 * Takes the next scene name from the command's textValue, not from its integer or string lists.
 */
namespace Alriria
{
    public class ChangeScene : BaseCommand
    {
        public string NextScene { get; private set; }
        enum VALUE_IDX
        {
            SCENE_NAME,
        }
        public override void Convert(BaseCommand command)
        {
            NextScene = command.textValue;
        }
    }
}
