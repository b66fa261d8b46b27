/*
 * A menu button tagged in the inspector with the settings page it selects.
 */
using UnityEngine;

namespace Alriria
{
    public class ConfigMenuButton : BaseMenuButton
    {
        public enum BUTTON_TYPE
        {
            TEXT,
            SYSTEM,
            SOUND,
            GUIDE,
        }

        [SerializeField]
        private BUTTON_TYPE type;

        public BUTTON_TYPE Type => type;
    }
}
