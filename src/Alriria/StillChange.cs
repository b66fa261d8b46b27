/*
 * Reads a target name and an animation name from the first two entries of strValueList, with no
 * integers involved.
 */
namespace Alriria
{
    public class StillChange : BaseCommand
    {
        public string Target { get; private set; }
        public string AnimationName { get; private set; }

        enum VALUE_IDX
        {
            TARGET,
            ANIMATION_NAME,
        }

        public override void Convert(BaseCommand command)
        {
            Target = command.strValueList[(int)VALUE_IDX.TARGET];
            AnimationName = command.strValueList[(int)VALUE_IDX.ANIMATION_NAME];
        }
    }
}
