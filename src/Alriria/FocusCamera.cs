/*
 * Reads a camera focus: a target type given as a string and mapped through
 * ScriptDefine.STR_TO_FOCUS_TARGET_TYPE, a target name, and a duration scaled down by a thousand.
 */
namespace Alriria
{
    public class FocusCamera : BaseCommand
    {
        private const int DEFAULT_DURATION = 500;

        public GameDefine.FOCUS_TARGET_TYPE TargetType { get; private set; }
        public string TargetName { get; private set; }
        public float Duration { get; private set; }

        enum NUMERIC_VALUE_IDX
        {
            DURATION,
        }

        enum STR_VALUE_IDX
        {
            TARGET_TYPE,
            TARGET_NAME,
        }

        enum VALUE_IDX
        {
            TARGET_TYPE,
            TARGET_NAME,
            DURATION,
        }

        public override void Convert(BaseCommand command)
        {
            // The target type text must be a key of STR_TO_FOCUS_TARGET_TYPE; it is looked up, not
            // parsed.
            TargetType = ScriptDefine.STR_TO_FOCUS_TARGET_TYPE[command.strValueList[(int)STR_VALUE_IDX.TARGET_TYPE]];
            TargetName = command.strValueList[(int)STR_VALUE_IDX.TARGET_NAME];
            // Duration is the only integer, at index 0, so 750 gives 0.75.
            Duration = command.intValueList[(int)NUMERIC_VALUE_IDX.DURATION] * 0.001f;
        }
   
    }
}
