/*
 * Text settings page for text speed, auto-play text speed, skip mode and read-text color.
 * Initialize loads the shared settings into the child elements and hides the page. Reflection
 * writes the values back when the page is cancelled. Skip appears as an on/off switch that is on
 * only for SkipType.ALL.
 */
using Cymemex.Framework;
using Cymemex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Alriria
{
    public class ContentText : BaseConfigContent
    {

        public override void Initialize()
        {
            elements = GetComponentsInChildren<SettingElementBase>();

            GameSetting setting = Core.I.App.gameSetting;

            foreach (var elem in elements)
            {
                elem.Initialize();
                switch (elem.Type)
                {
                    case SettingElementBase.ELEMENT_TYPE.T_TEXT_SPEED:
                        elem.SetSlider(setting.TextSpeed, 100);
                        break;
                    case SettingElementBase.ELEMENT_TYPE.T_AUTO_TEST_SPEED:
                        // The auto-play speed slider also uses a maximum of 100.
                        elem.SetSlider(setting.AutoPlayTextSpeed, 100);
                        break;
                    case SettingElementBase.ELEMENT_TYPE.T_TEXT_SKIP:
                        // Any skip type other than ALL is shown as off.
                        elem.SetOnOff(setting.SkipType == AppDefine.SkipType.ALL);
                        break;
                    case SettingElementBase.ELEMENT_TYPE.T_TEXT_COLOR:
                        elem.SetOnOff(setting.IsChangeAlreadyTextColor);
                        break;
                }
                elem.OnFocusOut();
            }

            // The cursor starts at the first element, and Close hides the page until it is opened.
            cursorCtrl.Initialize(0, false, false);
            Close();
        }


        /// <summary>
        /// 設定を反映する
        /// </summary>
        public override void Reflection()
        {
            GameSetting setting = Core.I.App.gameSetting;
            foreach (var elem in elements)
            {                
                switch (elem.Type)
                {
                    case SettingElementBase.ELEMENT_TYPE.T_TEXT_SPEED:
                        // Slider values are truncated to int before they are stored.
                        setting.TextSpeed = (int)elem.GetSliderValue();
                        break;
                    case SettingElementBase.ELEMENT_TYPE.T_AUTO_TEST_SPEED:
                        setting.AutoPlayTextSpeed = (int)elem.GetSliderValue();
                        break;
                    case SettingElementBase.ELEMENT_TYPE.T_TEXT_SKIP:
                        // Off is always saved as ONLY_ALREADY, so a skip type other than these two
                        // is replaced once the page is left.
                        setting.SkipType = elem.GetOnOff() ? AppDefine.SkipType.ALL : AppDefine.SkipType.ONLY_ALREADY;
                        break;
                    case SettingElementBase.ELEMENT_TYPE.T_TEXT_COLOR:
                        setting.IsChangeAlreadyTextColor = elem.GetOnOff();
                        break;
                }
            }              
        }
    }
}
