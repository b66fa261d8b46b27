/*
 * Builds a camera target position and a duration from three integers, dividing each by a thousand.
 */
using UnityEngine;

namespace Alriria
{
    public class MoveCamera : BaseCommand
    {
        private const int DEFAULT_DURATION = 500;

        public Vector2 TargetPosition { get; private set; }
        public float Duration { get; private set; }

        enum VALUE_IDX
        {
            TARGET_POS_X,
            TARGET_POS_Y,
            DURATION,
        }

        public override void Convert(BaseCommand command)
        {
            // Float division keeps fractions: an X of 1500 and a Y of -2000 give (1.5, -2).
            TargetPosition = new Vector2(command.intValueList[(int)VALUE_IDX.TARGET_POS_X] / 1000f, command.intValueList[(int)VALUE_IDX.TARGET_POS_Y] / 1000f);
            Duration = command.intValueList[(int)VALUE_IDX.DURATION] * 0.001f;
        }
    }
}
