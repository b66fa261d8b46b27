/*
 * Reads a time-limit state and a new time; the new time is read only for the CHANGE_TIME state and
 * is scaled down by RATE_TIME.
 */
namespace Alriria
{
    public class ChangeTimeLimitState : BaseCommand
    {
        private const float RATE_TIME = 1000.0f;

        public GameDefine.TIMELIMIT_STATE State { get; private set; }
        public float NewTime { get; private set; }
        enum VALUE_IDX
        {
            STATE,
            NEW_TIME,
        }

        public override void Convert(BaseCommand command)
        {
            State = (GameDefine.TIMELIMIT_STATE)command.intValueList[(int)VALUE_IDX.STATE];
            // Any other state skips NEW_TIME and stores -1.0. With CHANGE_TIME, 90000 becomes 90.
            NewTime = State == GameDefine.TIMELIMIT_STATE.CHANGE_TIME ? command.intValueList[(int)VALUE_IDX.NEW_TIME] / RATE_TIME : -1.0f;
        }
    }
}
