/*
 * Reads whether the effect is active, an RGB noise amount and that noise's duration, all from
 * three integers.
 */
namespace Alriria
{
    public class TelevisionEff : BaseCommand
    {
        private const int DEFAULT_EFF_DURATION = 0;
        private const int DEFAULT_RGB_NOIZE_DURATION = 0;

        public bool IsActive { get; private set; }
        public float RgbNoise { get; private set; }
        public float RgbNoiseDuration { get; private set; }

        enum VALUE_IDX
        {
            IS_ACTIVE,
            RGB_NOISE,
            RGB_NOISE_DURATION,
        }

        public override void Convert(BaseCommand command)
        {
            IsActive = command.intValueList[(int)VALUE_IDX.IS_ACTIVE] == 1;
            // Both noise values are divided by a thousand, so 200 gives 0.2 and 1000 gives 1.0.
            // IsActive needs exactly 1.
            RgbNoise = command.intValueList[(int)VALUE_IDX.RGB_NOISE] * 0.001f;
            RgbNoiseDuration = command.intValueList[(int)VALUE_IDX.RGB_NOISE_DURATION] * 0.001f;
        }
    }
}
