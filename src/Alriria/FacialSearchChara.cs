/*
 * Reads a target actor from intValueList and eye and lip pose names from strValueList.
 */
namespace Alriria
{
    public class FacialSearchChara : BaseCommand
    {
        public GameDefine.ACTOR Target { get; private set; }
        public string EyePoseName { get; private set; }
        public string LipPoseName { get; private set; }

        enum NUMERIC_VALUE_IDX
        {
            CHARA_NAME,
        }

        /// <summary>
        /// Indexed within strValueList alone: EYE_POSE is 0 and LIP_POSE is 1, even though
        /// VALUE_IDX places them at 1 and 2.
        /// </summary>
        enum STR_VALUE_IDX
        {
            EYE_POSE,
            LIP_POSE,
        }

        enum VALUE_IDX
        {
            CHARA_NAME,
            EYE_POSE,
            LIP_POSE,
        }

        public override void Convert(BaseCommand command)
        {
            Target = (GameDefine.ACTOR)command.intValueList[(int)NUMERIC_VALUE_IDX.CHARA_NAME];
            EyePoseName = command.strValueList[(int)STR_VALUE_IDX.EYE_POSE];
            LipPoseName = command.strValueList[(int)STR_VALUE_IDX.LIP_POSE];
        }
    }
}
