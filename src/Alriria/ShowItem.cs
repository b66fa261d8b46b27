/*
 * Takes the item label from textValue and a duration from intValueList index 1, divided by a
 * thousand; index 0 is not read.
 */
namespace Alriria
{
    public class ShowItem : BaseCommand
    {
        private const int DEFAULT_DURATION = 0;
        public string ItemLabel { get; private set; }
        public float Duration { get; private set; }

        enum VALUE_IDX
        {
            ITEM_LABEL,
            DURATION,
        }
        public override void Convert(BaseCommand command)
        {
            ItemLabel = command.textValue;
            Duration = (float)command.intValueList[(int)VALUE_IDX.DURATION] * 0.001f;
        }
    }
}
