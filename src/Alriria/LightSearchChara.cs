/*
 * Reads a target actor, whether its light is on, and a light angle scaled down by a thousand, all
 * from three integers.
 */
namespace Alriria
{
    public class LightSearchChara : BaseCommand
    {
        private const int DEFAULT_LIGHT_ANGLE = 500;

        public GameDefine.ACTOR Target { get; private set; }
        public bool IsOn { get; private set; }
        public float LightAngle { get; private set; }

        enum VALUE_IDX
        {
            CHARA_NAME,
            IS_LIGHT_ON,
            LIGHT_ANGLE,
        }

        public override void Convert(BaseCommand command)
        {
            Target = (GameDefine.ACTOR)command.intValueList[(int)VALUE_IDX.CHARA_NAME];
            IsOn = command.intValueList[(int)VALUE_IDX.IS_LIGHT_ON] == 1;
            // The angle is stored in thousandths, so 45000 becomes 45 and 500 becomes 0.5.
            LightAngle = command.intValueList[(int)VALUE_IDX.LIGHT_ANGLE] * 0.001f;
        }
    }
}
