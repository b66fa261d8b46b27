/*
 * Asset that holds shared blur timing and color strings for menu buttons, plus one layout entry
 * per type. GetLayOutData returns the first entry whose type matches, or default if none does.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Alriria {
    [CreateAssetMenu(menuName = "ScriptableObject/MenuButtonLayoutData")]
    public class MenuButtonLayoutData : ScriptableObject {
        public float blurDuration;
        public float blurMinTransmittance;
        public string focusColor;
        public string focusOutColor;
        public string disableColor;

        public List<MenuButtonData> layoutDataList;

        public MenuButtonData GetLayOutData(MenuButtonData.MENU_BUTTON_TYPE _type) {
            return layoutDataList.FirstOrDefault(x => x.type == _type);
        }
    }
}
