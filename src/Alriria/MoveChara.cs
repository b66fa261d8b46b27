/*
 * Reads the actor, image target, offset and duration for moving a character image.
 */
using UnityEngine;

namespace Alriria
{
    public class MoveChara : BaseCommand
    {
        private const int DEFAULT_MOVE_DURATION = 500;

        public GameDefine.ACTOR Actor { get; private set; }
        public GameDefine.IMAGE_TARGET Target { get; private set; }
        public Vector2 Offset { get; private set; }
        public float Duration { get; private set; }

        enum VALUE_IDX
        {
            ACTOR,
            TARGET,
            OFFSET_X,
            OFFSET_Y,
            DURATION,
        }

        public override void Convert(BaseCommand command)
        {
            Actor = (GameDefine.ACTOR)command.intValueList[(int)VALUE_IDX.ACTOR];
            Target = (GameDefine.IMAGE_TARGET)command.intValueList[(int)VALUE_IDX.TARGET];
            // The offset is not scaled: integers 100 and -50 give the vector (100, -50), unlike
            // the duration, which is divided by a thousand.
            Offset = new Vector2(command.intValueList[(int)VALUE_IDX.OFFSET_X], command.intValueList[(int)VALUE_IDX.OFFSET_Y]);
            // So 500 gives 0.5.
            Duration = command.intValueList[(int)VALUE_IDX.DURATION] * 0.001f;
        }
    }
}
