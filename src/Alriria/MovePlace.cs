/*
 * Reads a map name and an appear point name from strValueList, and derives IsLeft from the single
 * integer in intValueList.
 */
using System.Linq;

namespace Alriria
{
    public class MovePlace : BaseCommand
    {
        public string MapName { get; private set; }
        public string AppearPointName { get; private set; }
        public bool IsLeft { get; private set; }

        enum NUMERIC_VALUE_IDX
        {
            APPEAR_DIR,
        }

        enum STR_VALUE_IDX
        {
            MAP_NAME,
            APPEAR_POINT,
        }

        enum VALUE_IDX
        {
            MAP_NAME,
            APPEAR_POINT,
            APPEAR_DIR,
        }

        public override void Convert(BaseCommand command)
        {
            MapName = command.strValueList[(int)STR_VALUE_IDX.MAP_NAME];
            AppearPointName = command.strValueList[(int)STR_VALUE_IDX.APPEAR_POINT];
            // IsLeft holds only when the integer equals the value of the first entry that
            // ScriptDefine.STR_TO_CHARA_DIR yields when enumerated, so that collection's order
            // decides what counts as left. First throws if the collection is empty.
            IsLeft = command.intValueList[(int)NUMERIC_VALUE_IDX.APPEAR_DIR] == (int)ScriptDefine.STR_TO_CHARA_DIR.First().Value;
        }
    }
}
