/*
 * Takes the first integer of a parsed command, unchanged, as ScenarioId.
 */
namespace Alriria
{
    public class ChangeScenario : BaseCommand
    {
        public int ScenarioId { get; private set; }
        enum VALUE_IDX
        {
            SCENARIO_ID,
        }
        public override void Convert(BaseCommand command)
        {
            ScenarioId = command.intValueList[(int)VALUE_IDX.SCENARIO_ID];
        }
    }
}
