/*
 * Reads the shake kind from the first integer and the actor from textValue, looked up by name in
 * ScriptDefine.STR_TO_ACTORID. The TARGET slot of intValueList is not read.
 */
namespace Alriria
{
    public class StopShake : BaseCommand
    {
        public GameDefine.SHAKE_TARGET ShakeTarget { get; private set; }
        public GameDefine.ACTOR Target { get; private set; }

        enum VALUE_IDX
        {
            SHAKE_TARGET,
            TARGET,
        }

        public override void Convert(BaseCommand command)
        {
            ShakeTarget = (GameDefine.SHAKE_TARGET)command.intValueList[(int)VALUE_IDX.SHAKE_TARGET];
            Target = ScriptDefine.STR_TO_ACTORID[command.textValue];
        }
    }
}
