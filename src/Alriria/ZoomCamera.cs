/*
 * Reads a zoom rate and a duration, multiplying both integers by ZOOM_RATE_BASE.
 */
namespace Alriria
{
    public class ZoomCamera : BaseCommand
    {
        private const float ZOOM_RATE_BASE = 0.001f;
        private const int DEFAULT_ZOOM_RATE = 1000;
        private const int DEFAULT_DURATION = 1000;

        public float ZoomRate { get; private set; }
        public float Duration { get; private set; }

        enum VALUE_IDX
        {
            ZOOM_RATE,
            DURATION,
        }

        public override void Convert(BaseCommand command)
        {
            // Both values use the same 0.001 factor: a zoom of 1000 gives 1.0, 2500 gives 2.5, and
            // a duration of 1000 gives 1.0.
            ZoomRate = command.intValueList[(int)VALUE_IDX.ZOOM_RATE] * ZOOM_RATE_BASE;
            Duration = command.intValueList[(int)VALUE_IDX.DURATION] * ZOOM_RATE_BASE;
        }
    }
}
