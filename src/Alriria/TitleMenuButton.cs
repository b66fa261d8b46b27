/*
 * A menu button whose inspector-set type tells the title menu controller which action a submit on
 * it starts.
 */
using UnityEngine;
using UnityEngine.UI;
using Cymemex;
using Cymemex.UI;

namespace Alriria
{
    public class TitleMenuButton : BaseMenuButton
    {
        public enum BUTTON_TYPE
        {
            NEWGAME,
            CONTINUE,
            LOAD,
            CONFIG,
            EXTRA,
            QUIT
        }
        [SerializeField]
        BUTTON_TYPE type;
        public BUTTON_TYPE Type => type;
    }
}
