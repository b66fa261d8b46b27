/*
 * Reads what kind of thing shakes, which actor, and a duration divided by a thousand.
 */
namespace Alriria
{
    public class PlayShake : BaseCommand
    {
        private const int DEFAULT_SHAKE_DURATION = -1000;

        public GameDefine.SHAKE_TARGET ShakeTarget { get; private set; }
        public GameDefine.ACTOR Target { get; private set; }
        public float Duration { get; private set; }

        enum VALUE_IDX
        {
            SHAKE_TARGET_TYPE,
            SHAKE_TARGET_NAME,
            SHAKE_DURATION,
        }

        public override void Convert(BaseCommand command)
        {
            ShakeTarget = (GameDefine.SHAKE_TARGET)command.intValueList[(int)VALUE_IDX.SHAKE_TARGET_TYPE];
            Target = (GameDefine.ACTOR)command.intValueList[(int)VALUE_IDX.SHAKE_TARGET_NAME];
            // A negative integer stays a negative duration, so -1000 gives -1 and 1500 gives 1.5.
            Duration = (float)command.intValueList[(int)VALUE_IDX.SHAKE_DURATION] * 0.001f;
        }
    }
}
