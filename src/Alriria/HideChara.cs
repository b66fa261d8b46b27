/*
 * Reads which actor and image target to hide and over what duration. The third integer becomes a
 * float a thousandth as large.
 */
using UnityEngine;

namespace Alriria
{
    public class HideChara : BaseCommand
    {
        private const int DEFAULT_FADE_TIME = 500;        
        public GameDefine.ACTOR Actor { get; private set; }
        public GameDefine.IMAGE_TARGET Target { get; private set; }
        public float Duration { get; private set; }

        enum VALUE_IDX
        {
            ACTOR,
            TARGET,
            DURATION
        }

        public override void Convert(BaseCommand command)
        {
            Actor = (GameDefine.ACTOR)command.intValueList[(int)VALUE_IDX.ACTOR];
            Target = (GameDefine.IMAGE_TARGET)command.intValueList[(int)VALUE_IDX.TARGET];
            // For example, 500 gives 0.5 and 0 gives 0.
            Duration = (float)command.intValueList[(int)VALUE_IDX.DURATION] * 0.001f;
        }
    }
}
