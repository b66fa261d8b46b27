/*
 * System settings page covering text speed, read-text color, language and screen mode. Initialize
 * builds a fixed list that maps a language selector index to a language, loads the current
 * settings into the child elements and hides the page. Reflection writes the elements back into
 * the shared settings, updates the app's current language and resizes the screen for the chosen
 * mode.
 */
using Cymemex;
using Cymemex.Framework;
using Cymemex.Framework.Localize;
using Cymemex.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Alriria
{
    public class ContentSystem : BaseConfigContent
    {
        /// <summary>
        /// 設定配列Index→実際の設定値　変換リスト
        /// </summary>
        private List<LocalizeModel.Language> languageToIdxConversionList;

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            elements = GetComponentsInChildren<SettingElementBase>();
            // A language's position in this list is its selector index: 0 Jpn, 1 Usa, 2 Zh_Tw, 3
            // Zh_Cn, 4 Kr. Reordering the list changes which language each index saves.
            languageToIdxConversionList = new List<LocalizeModel.Language>() {
                LocalizeModel.Language.Jpn,
                LocalizeModel.Language.Usa,
                LocalizeModel.Language.Zh_Tw,
                LocalizeModel.Language.Zh_Cn,
                LocalizeModel.Language.Kr,
            };

            GameSetting setting = Core.I.App.gameSetting;

            foreach (var elem in elements)
            {
                elem.Initialize();
                var type = elem.Type;
                switch (type)
                {
                    case SettingElementBase.ELEMENT_TYPE.T_TEXT_SPEED:
                        elem.SetSlider(setting.TextSpeed, 100);
                        break;
                    case SettingElementBase.ELEMENT_TYPE.T_TEXT_COLOR:
                        elem.SetOnOff(setting.IsChangeAlreadyTextColor);
                        break;
                    case SettingElementBase.ELEMENT_TYPE.SY_LANGUAGE:
                        // IndexOf returns -1 when the stored language is not in the list, and that
                        // -1 goes to the element unchanged.
                        int lang_idx = languageToIdxConversionList.IndexOf(setting.Language);
                        elem.SetCursorIdx(lang_idx);
                        break;
                    case SettingElementBase.ELEMENT_TYPE.SY_DISPLAY:
                        // Screen mode is stored as an enum whose numeric value is used directly as
                        // the selector index.
                        elem.SetCursorIdx((int)setting.ScreenMode);
                        break;
                }
                elem.OnFocusOut();
            }

            // The display element is activated explicitly. If no element has the SY_DISPLAY type,
            // FirstOrDefault yields null and this line throws.
            elements.FirstOrDefault(x => x.Type == SettingElementBase.ELEMENT_TYPE.SY_DISPLAY).gameObject.SetActive(true);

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
                var type = elem.Type;
                switch (type)
                {
                    case SettingElementBase.ELEMENT_TYPE.T_TEXT_SPEED:
                        setting.TextSpeed = (int)elem.GetSliderValue();
                        break;
                    case SettingElementBase.ELEMENT_TYPE.T_TEXT_COLOR:
                        setting.IsChangeAlreadyTextColor = elem.GetOnOff();
                        break;
                    //言語設定の設定値
                    case SettingElementBase.ELEMENT_TYPE.SY_LANGUAGE:
                        // The selector index maps back through the same list, so index 2 saves
                        // Zh_Tw.
                        setting.Language = languageToIdxConversionList[elem.GetCursorIdx()];
                        AppMain.currentLanguage = setting.Language;
                        break;
                    case SettingElementBase.ELEMENT_TYPE.SY_DISPLAY:
                        // The selector index is cast to ScreenMode. The two windowed modes set
                        // their own size without full screen, and any other value uses the HD1080
                        // size in full screen.
                        var mode = (AppDefine.ScreenMode)elem.GetCursorIdx();
                        switch (mode)
                        {
                            case AppDefine.ScreenMode.Windowed_HD1080:
                                Screen.SetResolution(AppDefine.SCREEN_SIZE_HD1080.x, AppDefine.SCREEN_SIZE_HD1080.y, false);
                                Screen.fullScreen = false;
                                break;
                            case AppDefine.ScreenMode.Windowed_HD720:
                                Screen.SetResolution(AppDefine.SCREEN_SIZE_HD720.x, AppDefine.SCREEN_SIZE_HD720.y, false);
                                Screen.fullScreen = false;
                                break;
                            default:
                                Screen.SetResolution(AppDefine.SCREEN_SIZE_HD1080.x, AppDefine.SCREEN_SIZE_HD1080.y, true);
                                Screen.fullScreen = true;
                                break;
                        }
                        // The mode is saved as chosen, even when it fell through to the
                        // full-screen default.
                        setting.ScreenMode = mode;
                        break;
                }
            }
        }
    }
}
