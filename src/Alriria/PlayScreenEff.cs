/*
 * Reads a screen effect type and duration from intValueList, and the effect color from textValue
 * as an HTML-style color string.
 */
using UnityEngine;

namespace Alriria
{
    public class PlayScreenEff : BaseCommand
    {
        private const int DEFAULT_EFF_DURATION = 500;

        public GameDefine.SCREEN_EFF ScreenEffType { get; private set; }
        public Color EffColor { get; private set; }
        public float Duration { get; private set; }

        enum VALUE_IDX
        {
            EFF_TYPE,
            COLOR,
            DURATION,
        }

        public override void Convert(BaseCommand command)
        {
            ScreenEffType = (GameDefine.SCREEN_EFF)command.intValueList[(int)VALUE_IDX.EFF_TYPE];
            var c = Color.clear;
            // EffColor takes whatever TryParseHtmlString writes into c. The COLOR slot at index 1
            // of intValueList is not read, and the duration sits at index 2.
            ColorUtility.TryParseHtmlString(command.textValue, out c);
            EffColor = c;
            Duration = (float)command.intValueList[(int)VALUE_IDX.DURATION] * 0.001f;
        }
    }
}
