/*
 * Copies a target actor, a motion name and a facing direction out of a parsed command into
 * read-only properties. Integers and strings are taken from separate lists.
 */
namespace Alriria
{
    public class ActionSearchChara : BaseCommand
    {
        private const int DEFAULT_DURATION = 500;

        public GameDefine.ACTOR Target { get; private set; }
        public string MotionName { get; private set; }
        public GameDefine.SEARCH_CHARA_DIRECTION Direction { get; private set; }

        enum NUMERIC_VALUE_IDX
        {
            CHARA_NAME,
            DIRECTION,
        }

        enum STR_VALUE_IDX
        {
            MOTION_NAME,
        }

        enum VALUE_IDX
        {
            CHARA_NAME,
            MOTION_NAME,
            DIRECTION,
        }

        /// <summary>
        /// Integers and strings are each counted from zero in their own list, so DIRECTION is
        /// intValueList[1] even though VALUE_IDX puts it third.
        /// </summary>
        public override void Convert(BaseCommand command)
        {
            Target = (GameDefine.ACTOR)command.intValueList[(int)NUMERIC_VALUE_IDX.CHARA_NAME];
            // MOTION_NAME is the first and only entry read from strValueList.
            MotionName = command.strValueList[(int)STR_VALUE_IDX.MOTION_NAME];
            Direction = (GameDefine.SEARCH_CHARA_DIRECTION)command.intValueList[(int)NUMERIC_VALUE_IDX.DIRECTION];
        }
    }
}
