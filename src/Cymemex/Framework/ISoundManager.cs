/*
 * Playback and volume contract for four channels: BGM, environment, SE and voice. Each channel's
 * clips are chosen by string name. Each channel has a float volume property beside a master one,
 * plus a separate BgmVolumeHolder. SE and voice play calls return an int, which the matching Stop
 * call takes and the completion callback receives. Every play and stop call defaults fade_time to
 * zero.
 */
using System;
using UnityEngine.Audio;

namespace Cymemex.Framework
{
    /// <summary>
    /// サウンド再生の窓口（Core.I.Sound）
    /// </summary>
    public interface ISoundManager
    {
        float MasterVolumeByLinear { get; set; }
        float BgmVolumeByLinear { get; set; }
        float BgmVolumeHolder { get; set; }
        float EnvironmentVolumeByLinear { get; set; }
        float SeVolumeByLinear { get; set; }
        float VoiceVolumeByLinear { get; set; }

        AudioMixerGroup GetTargetAudioMixerGroup(string mixer_group_name);
        void PlayBgm(string clip_name, float fade_time = 0);
        void StopBgm(float fade_time = 0);
        void PlayEnvironment(string clip_name, float fade_time = 0);
        void StopEnvironment(float fade_time = 0);
        int PlaySe(string clip_name, bool loop = false, float fade_time = 0f, Action<int> complete_callback = null);
        void StopSe(int idx, float fade_time = 0);
        int PlayVoice(string clip_name, bool loop = false, float fade_time = 0f, Action<int> complete_callback = null);
        void StopVoice(int idx, float fade_time = 0);
        float GetVoiceVolume(int idx);
        bool IsPlayingVoice();
        void PauseVoice();
        void ResumeVoice();
        void PauseAll();
        void ResumeAll();
    }
}
