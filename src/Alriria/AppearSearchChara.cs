/*
 * Unpacks the settings for making a character appear: actor, appear point, motion, whether it can
 * be operated, horizontal offset, character type and direction. Convert reads the five numeric
 * settings from intValueList and the two names from strValueList, each through its own index enum.
 */
using UnityEngine;

namespace Alriria
{
    public class AppearSearchChara : BaseCommand
    {
        public GameDefine.ACTOR Target { get; private set; }
        public string AppearPointName { get; private set; }
        public string MotionName { get; private set; }
        public bool IsOperatable { get; private set; }
        public float OffsetX { get; private set; }
        public GameDefine.APPEAR_CHARA_TYPE CharaType { get; private set; }
        public GameDefine.SEARCH_CHARA_DIRECTION Direction { get; private set; }

        /// <summary>
        /// Positions within intValueList alone: CHARA_NAME 0, IS_OPERATABLE 1, OFFSET_X 2,
        /// CHARA_TYPE 3, DIRECTION 4.
        /// </summary>
        enum NUMERIC_VALUE_IDX
        {
            CHARA_NAME,
            IS_OPERATABLE,
            OFFSET_X,
            CHARA_TYPE,
            DIRECTION,
        }

        /// <summary>
        /// Positions within strValueList alone: APPEAR_POINT_NAME 0, MOTION_NAME 1.
        /// </summary>
        enum STR_VALUE_IDX
        {
            APPEAR_POINT_NAME,
            MOTION_NAME,
        }

        enum VALUE_IDX
        {
            CHARA_NAME,
            APPEAR_POINT_NAME,
            MOTION_NAME,
            IS_OPERATABLE,
            OFFSET_X,
            CHARA_TYPE,
            APPEAR_DIRECTION,
        }

        public override void Convert(BaseCommand command)
        {
            Target = (GameDefine.ACTOR)command.intValueList[(int)NUMERIC_VALUE_IDX.CHARA_NAME];
            AppearPointName = command.strValueList[(int)STR_VALUE_IDX.APPEAR_POINT_NAME];
            MotionName = command.strValueList[(int)STR_VALUE_IDX.MOTION_NAME];
            // Only exactly 1 makes the character operatable; 0, 2 or -1 all give false.
            IsOperatable = command.intValueList[(int)NUMERIC_VALUE_IDX.IS_OPERATABLE] == 1;
            // The float divisor avoids integer division, so 1500 becomes 1.5 and -250 becomes
            // -0.25.
            OffsetX = command.intValueList[(int)NUMERIC_VALUE_IDX.OFFSET_X] / 1000f;
            CharaType = (GameDefine.APPEAR_CHARA_TYPE)command.intValueList[(int)NUMERIC_VALUE_IDX.CHARA_TYPE];
            Direction = (GameDefine.SEARCH_CHARA_DIRECTION)command.intValueList[(int)NUMERIC_VALUE_IDX.DIRECTION];
        }
    }
}
