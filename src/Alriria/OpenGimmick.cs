/*
 * Holds a gimmick id and a parameter, either read from the first two integers by Convert or set
 * directly by OverrideParameter.
 */
namespace Alriria
{
    public class OpenGimmick : BaseCommand
    {
        public int GimmickId { get; private set; }
        public int Parameter { get; private set; }

        enum VALUE_IDX
        {
            GIMMICK_ID,
            PARAMETER,
        }

        public override void Convert(BaseCommand command)
        {
            GimmickId = command.intValueList[(int)VALUE_IDX.GIMMICK_ID];
            Parameter = command.intValueList[(int)VALUE_IDX.PARAMETER];
        }

        /// <summary>
        /// Replaces both values at once, whatever Convert stored before.
        /// </summary>
        public void OverrideParameter(int gimmick_id, int parameter)
        {
            GimmickId = gimmick_id;
            Parameter = parameter;
        }
    }
}
