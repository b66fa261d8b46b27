/*
 * Sound settings page in which each child setting element is matched by its type to one volume in
 * the shared game settings. Initialize loads the stored 0–100 values into sliders and hides the
 * page. Reflection reads the sliders back into the settings and pushes the master, environment,
 * BGM, SE and voice-master volumes to the sound manager as linear 0–1 values. The three
 * per-character voice volumes are stored only and are not sent to the sound manager here.
 */
using UnityEngine;
using Cymemex.UI;
using Cymemex.Framework;

namespace Alriria
{
    public class ContentSound : BaseConfigContent
    {
       
        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            // The base class indexes elements by the cursor index, so hierarchy order decides
            // which element each cursor position edits.
            elements = GetComponentsInChildren<SettingElementBase>();

            GameSetting setting = Core.I.App.gameSetting;

            foreach (var elem in elements)
            {
                elem.Initialize();
                switch (elem.Type)
                {
                    case SettingElementBase.ELEMENT_TYPE.SO_MASTER:
                        // Every slider gets a maximum of 100, and elements of any other type
                        // receive no value here.
                        elem.SetSlider(setting.MasterVolume, 100);
                        break;
                    case SettingElementBase.ELEMENT_TYPE.SO_ENVIRNMENT:
                        elem.SetSlider(setting.EnvironmentVolume, 100);
                        break;
                    case SettingElementBase.ELEMENT_TYPE.SO_BGM:
                        elem.SetSlider(setting.BgmVolume, 100);
                        break;
                    case SettingElementBase.ELEMENT_TYPE.SO_SE:
                        elem.SetSlider(setting.SeVolume, 100);
                        break;
                    case SettingElementBase.ELEMENT_TYPE.SO_VOICE_MASTER:
                        elem.SetSlider(setting.MasterVoiceVolume, 100);
                        break;
                    case SettingElementBase.ELEMENT_TYPE.SO_VOICE_IKOMA:
                        elem.SetSlider(setting.IkomaVoiceVolume, 100);
                        break;
                    case SettingElementBase.ELEMENT_TYPE.SO_VOICE_SAKURAI:
                        elem.SetSlider(setting.SakuraiVoiceVolume, 100);
                        break;
                    case SettingElementBase.ELEMENT_TYPE.SO_VOICE_SHIRAISHI:
                        elem.SetSlider(setting.ShiraishiVoiceVolume, 100);
                        break;
                }
                // Each element starts in its unfocused look after its value is loaded.
                elem.OnFocusOut();
            }

            // The cursor starts at index 0, and the page stays hidden until
            // ConfigContentController opens it.
            cursorCtrl.Initialize(0, false, false);
            Close();
        }


        /// <summary>
        /// 設定を反映する
        /// </summary>
        public override void Reflection()
        {
            ISoundManager sound = Core.I.Sound;
            GameSetting setting = Core.I.App.gameSetting;
            foreach (var elem in elements)
            {
                switch (elem.Type)
                {
                    case SettingElementBase.ELEMENT_TYPE.SO_MASTER:
                        // The slider value is truncated to int and then divided by 100, so a
                        // slider at 75 stores 75 and sets the master linear volume to 0.75.
                        setting.MasterVolume = (int)elem.GetSliderValue();
                        sound.MasterVolumeByLinear = setting.MasterVolume / 100f;
                        break;
                    case SettingElementBase.ELEMENT_TYPE.SO_ENVIRNMENT:
                        setting.EnvironmentVolume = (int)elem.GetSliderValue();
                        sound.EnvironmentVolumeByLinear = setting.EnvironmentVolume / 100f;
                        break;
                    case SettingElementBase.ELEMENT_TYPE.SO_BGM:
                        setting.BgmVolume = (int)elem.GetSliderValue();
                        sound.BgmVolumeByLinear = setting.BgmVolume / 100f;
                        // BgmVolumeHolder is read back from BgmVolumeByLinear after the set, so it
                        // takes whatever that property returns.
                        sound.BgmVolumeHolder = sound.BgmVolumeByLinear;
                        break;
                    case SettingElementBase.ELEMENT_TYPE.SO_SE:
                        setting.SeVolume = (int)elem.GetSliderValue();
                        sound.SeVolumeByLinear = setting.SeVolume / 100f;
                        break;
                    case SettingElementBase.ELEMENT_TYPE.SO_VOICE_MASTER:
                        setting.MasterVoiceVolume = (int)elem.GetSliderValue();
                        sound.VoiceVolumeByLinear = setting.MasterVoiceVolume / 100f;
                        break;
                    case SettingElementBase.ELEMENT_TYPE.SO_VOICE_IKOMA:
                        // Character voice volumes are saved to the settings without touching the
                        // sound manager.
                        setting.IkomaVoiceVolume = (int)elem.GetSliderValue();
                        break;
                    case SettingElementBase.ELEMENT_TYPE.SO_VOICE_SAKURAI:
                        setting.SakuraiVoiceVolume = (int)elem.GetSliderValue();
                        break;
                    case SettingElementBase.ELEMENT_TYPE.SO_VOICE_SHIRAISHI:
                        setting.ShiraishiVoiceVolume = (int)elem.GetSliderValue();
                        break;
                }                
            }                
        }


    }
}
