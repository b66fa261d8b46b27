/*
 * Reads a facial change for an actor's image. The face label comes from textValue, while the
 * actor, target, shoe type and the tear and sweat flags come from intValueList.
 */
namespace Alriria
{
    public class FacialChara : BaseCommand
    {
        public GameDefine.ACTOR Actor { get; private set; }
        public GameDefine.IMAGE_TARGET Target { get; private set; }

        enum VALUE_IDX
        {
            ACTOR,
            TARGET,
            /// <summary>
            /// FACE_ID keeps index 2 in intValueList but Convert does not read it, so SHONE_TYPE,
            /// TEAR and SWEAT sit at 3, 4 and 5.
            /// </summary>
            FACE_ID,
            SHONE_TYPE,
            TEAR,
            SWEAT,
        }

        public override void Convert(BaseCommand command)
        {
            Actor = (GameDefine.ACTOR)command.intValueList[(int)VALUE_IDX.ACTOR];
            Target = (GameDefine.IMAGE_TARGET)command.intValueList[(int)VALUE_IDX.TARGET];
            FaceLabel = command.textValue;
            ShoeType = (GameDefine.SHOE_TYPE)command.intValueList[(int)VALUE_IDX.SHONE_TYPE];
            // Tear and sweat are each on only when their integer is exactly 1.
            IsTear = command.intValueList[(int)VALUE_IDX.TEAR] == 1;
            IsSweat = command.intValueList[(int)VALUE_IDX.SWEAT] == 1;
        }

        public string FaceLabel { get; private set; }
        public GameDefine.SHOE_TYPE ShoeType { get; private set; }
        public bool IsTear { get; private set; }
        public bool IsSweat { get; private set; }
    }
}
