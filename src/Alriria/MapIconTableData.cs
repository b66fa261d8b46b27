/*
 * ScriptableObject table that maps each map icon type to a pair of sprites. GetIconSprite returns
 * the disabled or enabled sprite for the requested type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alriria
{
    [CreateAssetMenu(menuName = "ScriptableObject/MapIconTableData", fileName = "MapIconTableData")]
    public class MapIconTableData : ScriptableObject
    {
        /// <summary>
        /// Unity stores enum fields as their integer values, so inserting or reordering members
        /// changes what existing assets point to.
        /// </summary>
        public enum ICON_TYPE
        {
            [InspectorName("奥に隠れる")]
            HIDE_BACK,
            [InspectorName("手前に隠れる")]
            HIDE_FRONT,
            [InspectorName("箱に隠れる")]
            HIDE_BOX,
            [InspectorName("奥へ進む")]
            GOTO_BACK,
            [InspectorName("手前へ進む")]
            GOTO_FRONT,
            [InspectorName("部屋に入る")]
            INTO_ROOM,
            [InspectorName("部屋を出る")]
            OUT_ROOM,
            [InspectorName("階段を上がる")]
            STAIR_UP,
            [InspectorName("階段を下る")]
            STAIR_DOWN,
            [InspectorName("非常階段を上がる")]
            SIDE_STAIR_UP,
            [InspectorName("非常階段を下がる")]
            SIDE_STAIR_DOWN,
        }

        [SerializeField]
        private List<MapIconData> mapIconDataList;

        public Sprite GetIconSprite(ICON_TYPE icon_type, bool is_enabled) 
        {
            // The first entry in list order wins. The table needs an entry for every type
            // requested, because a missing one leaves iconData null.
            var iconData = mapIconDataList.Find(x => x.iconType.Equals(icon_type));
            if (!is_enabled)
            {
                return iconData.disabledIcon;
            }
            return iconData.enabledIcon;
        }
    }
}
