/*
 * Takes the voice label from the first entry of strValueList, not from textValue.
 */
namespace Alriria
{
    public class PlayVoice : BaseCommand
    {
        public string VoiceLabel { get; private set; }

        enum VALUE_IDX
        {
            VOICE_LABEL,
        }

        public override void Convert(BaseCommand command)
        {
            VoiceLabel = command.strValueList[(int)VALUE_IDX.VOICE_LABEL];
        }
    }
}
