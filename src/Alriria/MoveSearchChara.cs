/*
 * Reads a search-character move. The actor name and motion name come from strValueList, and the
 * target X and duration come from intValueList, both divided by a thousand.
 */
namespace Alriria
{
    public class MoveSearchChara : BaseCommand
    {
        private const int DEFAULT_DURATION = 500;
        public GameDefine.ACTOR Target { get; private set; }
        public float PosX { get; private set; }
        public string MotionName { get; private set; }
        public float Duration { get; private set; }

        enum NUMERIC_VALUE_IDX
        {
            MOVE_TO_X,
            DURATION,
        }

        enum STR_VALUE_IDX
        {
            CHARA_NAME,
            MOTION_NAME,
        }

        enum VALUE_IDX
        {
            CHARA_NAME,
            MOVE_TO_X,
            MOTION_NAME,
            DURATION,
        }

        public override void Convert(BaseCommand command)
        {
            // The actor comes from a name string looked up in ScriptDefine.STR_TO_ACTORID, not
            // from an integer cast as in the other search-character commands.
            Target = ScriptDefine.STR_TO_ACTORID[command.strValueList[(int)STR_VALUE_IDX.CHARA_NAME]];
            // A target X of 2500 becomes 2.5, and a duration of 500 becomes 0.5.
            PosX = (float)command.intValueList[(int)NUMERIC_VALUE_IDX.MOVE_TO_X] / 1000f;
            MotionName = command.strValueList[(int)STR_VALUE_IDX.MOTION_NAME];
            Duration = command.intValueList[(int)NUMERIC_VALUE_IDX.DURATION] * 0.001f;
        }
    }
}
