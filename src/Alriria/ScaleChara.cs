/*
 * Reads an actor, an image target, a scale rate and a duration; the last two integers are both
 * divided by a thousand.
 */
namespace Alriria
{
    public class ScaleChara : BaseCommand
    {
        private const int DEFAULT_SCALE_DURATION = 500;

        public GameDefine.ACTOR Actor { get; private set; }
        public GameDefine.IMAGE_TARGET Target { get; private set; }
        public float ScaleRate { get; private set; }
        public float Duration { get; private set; }

        enum VALUE_IDX
        {
            ACTOR,
            TARGET,
            SCALE_RATE,
            DURATION,
        }

        public override void Convert(BaseCommand command)
        {
            Actor = (GameDefine.ACTOR)command.intValueList[(int)VALUE_IDX.ACTOR];
            Target = (GameDefine.IMAGE_TARGET)command.intValueList[(int)VALUE_IDX.TARGET];
            // A scale rate of 1000 gives 1.0 and 1500 gives 1.5. Multiplying by 0.001f yields a
            // float, so fractions survive.
            ScaleRate = command.intValueList[(int)VALUE_IDX.SCALE_RATE] * 0.001f;
            Duration = command.intValueList[(int)VALUE_IDX.DURATION] * 0.001f;
        }
    }
}
