/*
 * Reads an actor, an image target and a color. The color comes from the command's textValue as an
 * HTML-style string such as "#FF8000".
 */
using UnityEngine;

namespace Alriria
{
    public class ColoredChara : BaseCommand
    {
        public GameDefine.ACTOR Actor { get; private set; }
        public GameDefine.IMAGE_TARGET Target { get; private set; }

        /// <summary>
        /// The COLOR slot at index 2 of intValueList is not read; the color comes from textValue
        /// instead.
        /// </summary>
        enum VALUE_IDX
        {
            ACTOR,
            TARGET,
            COLOR,
        }

        public override void Convert(BaseCommand command)
        {
            Actor = (GameDefine.ACTOR)command.intValueList[(int)VALUE_IDX.ACTOR];
            Target = (GameDefine.IMAGE_TARGET)command.intValueList[(int)VALUE_IDX.TARGET];
            var c = Color.clear;
            // Color takes whatever TryParseHtmlString writes into c; its bool result is not used
            // here.
            ColorUtility.TryParseHtmlString(command.textValue, out c);
            Color = c;
        }

        public Color Color { get; private set; }
    }
}
