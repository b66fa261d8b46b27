/*
 * Adds playback helpers to AudioSource and linear volume access to mixer groups. Fades run as
 * coroutines that step the volume by scaled frame time and end early if the source stops playing.
 * Mixer levels are read and written in decibels and converted to a 0..1 scale, with
 * AppDefine.MUTE_VOLUME as the floor that stands for silence.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

namespace Cymemex.Framework
{
    /// <summary>
    /// AudioSource・AudioMixerGroupの拡張
    /// Mixer groups expose their level as the parameter "(group name)Volume" in decibels.
    /// </summary>
    public static class AudioExtensions
    {
        public static void Play(this AudioSource source, AudioClip clip, float volume)
        {
            source.clip = clip;
            source.volume = volume;
            source.Play();
        }

        /// <summary>
        /// 音量0から指定音量まで、fade_time秒でフェードインする
        /// </summary>
        public static IEnumerator PlayWithFadeIn(this AudioSource source, AudioClip clip, float volume, float fade_time)
        {
            source.Play(clip, 0f);
            // Uses scaled time, so a time scale of 0 stalls the fade. Example: fade_time 0.5 and
            // volume 0.8 give 0.4 after 0.25 s; the line after the loop sets the exact target.
            for (float t = 0f; t < fade_time && source.isPlaying; t += Time.deltaTime) {
                source.volume = Mathf.Lerp(0f, volume, t / fade_time);
                yield return null;
            }
            source.volume = volume;
        }

        /// <summary>
        /// 現在の音量から0まで、fade_time秒でフェードアウトして停止する
        /// </summary>
        public static IEnumerator StopWithFadeOut(this AudioSource source, float fade_time)
        {
            float from = source.volume;
            for (float t = 0f; t < fade_time && source.isPlaying; t += Time.deltaTime) {
                source.volume = Mathf.Lerp(from, 0f, t / fade_time);
                yield return null;
            }
            // The starting volume is restored after stopping, so a later plain Play starts at the
            // old level.
            source.Stop();
            source.volume = from;
        }

        public static float GetVolumeByLinear(this AudioMixerGroup group)
        {
            float db;
            if (!group.audioMixer.GetFloat(group.name + "Volume", out db)) {
                // A group without that exposed parameter reads as full volume.
                return 1f;
            }
            // Example: -6 dB gives 10^(-0.3), about 0.50; anything at or below the mute level
            // gives 0.
            return db <= AppDefine.MUTE_VOLUME ? 0f : Mathf.Pow(10f, db / 20f);
        }

        public static void SetVolumeByLinear(this AudioMixerGroup group, float linear_volume)
        {
            // Example: 0.5 gives 20 times log10 of 0.5, about -6.02 dB; zero or below skips Log10
            // entirely, and very small values clamp up to the mute level.
            float db = linear_volume <= 0f ? AppDefine.MUTE_VOLUME : Mathf.Max(AppDefine.MUTE_VOLUME, 20f * Mathf.Log10(linear_volume));
            group.audioMixer.SetFloat(group.name + "Volume", db);
        }
    }
}
