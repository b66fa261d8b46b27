/*
 * Reads the actor from the first integer and the animation name from textValue; the ANIMATION_NAME
 * slot of intValueList is not read.
 */
namespace Alriria
{
    public class StillAction : BaseCommand
    {
        public GameDefine.ACTOR TargetActor { get; private set; }
        public string AnimationName { get; private set; }

        enum VALUE_IDX
        {
            TARGET_ACTOR,
            ANIMATION_NAME,
        }

        public override void Convert(BaseCommand command)
        {
            TargetActor = (GameDefine.ACTOR)command.intValueList[(int)VALUE_IDX.TARGET_ACTOR];
            AnimationName = command.textValue;
        }
    }
}
