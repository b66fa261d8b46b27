/*
 * Reads which actor and image target to show, at what offset and over what fade duration.
 */
using UnityEngine;

namespace Alriria
{
    public class ShowChara : BaseCommand
    {
        private const int DEFAULT_FADE_TIME = 500;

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
            // The offset keeps its integers as they are, so 0 and 120 give (0, 120). Only the
            // duration is divided by a thousand, with 500 giving 0.5.
            Offset = new Vector2(command.intValueList[(int)VALUE_IDX.OFFSET_X], command.intValueList[(int)VALUE_IDX.OFFSET_Y]);
            Duration = (float)command.intValueList[(int)VALUE_IDX.DURATION] * 0.001f;
        }
    }
}
