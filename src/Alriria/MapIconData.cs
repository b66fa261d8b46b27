/*
 * Serializable pair that links an icon type to its enabled and disabled sprites.
 */
using UnityEngine;

namespace Alriria
{
    [System.Serializable]
    public class MapIconData
    {
        public MapIconTableData.ICON_TYPE iconType;
        public Sprite enabledIcon;
        public Sprite disabledIcon;
    }
}
