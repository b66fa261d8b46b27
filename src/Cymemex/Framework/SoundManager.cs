/*
 * Central player with four tracks (BGM, SE, VOICE, ENVIRONMENT). Each track is an AudioTrack child
 * with a fixed channel count, routed to a mixer group from outputMixerGroupList. Clips play by
 * name, and only after they have been registered with AddAudioClipCache. The public play, stop,
 * pause and volume methods look up the track by name and forward to AudioTrack, doing nothing or
 * returning -1, 0 or false when the track or clip is missing. Setup must run before any playback,
 * because the tracks exist only after it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;

namespace Cymemex.Framework
{
    public class SoundManager : MonoBehaviour, ISoundManager, IAudioClipCacher
    {
        /// <summary>
        /// The linear volume properties address mixer groups by name ("Master", "Bgm", ...), which
        /// differ from the track-name constants below. Getters return 0 and setters do nothing when
        /// the group is not in outputMixerGroupList.
        /// </summary>
        public float MasterVolumeByLinear {
            get { return GetVolumeByLinear("Master"); }
            set { SetVolumeByLinear("Master", value); }
        }
        public float BgmVolumeByLinear {
            get { return GetVolumeByLinear("Bgm"); }
            set { SetVolumeByLinear("Bgm", value); }
        }
        /// <summary>
        /// Stored for callers only; nothing in this class reads it.
        /// </summary>
        public float BgmVolumeHolder { get; set; }
        public float EnvironmentVolumeByLinear {
            get { return GetVolumeByLinear("Environment"); }
            set { SetVolumeByLinear("Environment", value); }
        }
        public float SeVolumeByLinear {
            get { return GetVolumeByLinear("Se"); }
            set { SetVolumeByLinear("Se", value); }
        }
        public float VoiceVolumeByLinear {
            get { return GetVolumeByLinear("Voice"); }
            set { SetVolumeByLinear("Voice", value); }
        }
        
        private readonly string BGM_TRACK_NAME = "BGM";
        private readonly string SE_TRACK_NAME = "SE";
        private readonly string VOICE_TRACK_NAME = "VOICE";
        private readonly string ENVIRONMENT_TRACK_NAME = "ENVIRONMENT";

        /// <summary>
        /// Mixer groups assigned in the Inspector, matched by their name field.
        /// </summary>
        [SerializeField]
        private List<AudioMixerGroup> outputMixerGroupList = new List<AudioMixerGroup>();
        /// <summary>
        /// Track objects keyed by track name, filled by Setup.
        /// </summary>
        private Dictionary<string, AudioTrack> trackList = new Dictionary<string, AudioTrack>();
        /// <summary>
        /// Clips keyed by the name callers pass to PlayBgm, PlaySe and the like; playback never
        /// loads a clip itself.
        /// </summary>
        private Dictionary<string, AudioClip> clipCacheList = new Dictionary<string, AudioClip>();
        /// <summary>
        /// BGM and environment each get one channel, while SE and voice can overlap on up to 16 and
        /// 8 channels.
        /// </summary>
        private const int BGM_CHANNEL_MAX = 1;
        private const int SE_CHANNEL_MAX = 16;
        public const int VOICE_CHANNEL_MAX = 8;
        public const int ENVIRONMENT_CHANNEL_MAX = 1;
        private string nowBgm = "";
        private string nowEnvironment = "";

        /// <summary>
        /// Calling this again adds nothing, since AddTrack skips names already present.
        /// </summary>
        public void Setup()
        {
            AddTrack(BGM_TRACK_NAME, BGM_CHANNEL_MAX, "Bgm");
            AddTrack(SE_TRACK_NAME, SE_CHANNEL_MAX, "Se");
            AddTrack(VOICE_TRACK_NAME, VOICE_CHANNEL_MAX, "Voice");
            AddTrack(ENVIRONMENT_TRACK_NAME, ENVIRONMENT_CHANNEL_MAX, "Environment");
        }

        private void AddTrack(string track_name, int channel_num, string mixer_group_name)
        {
            if (trackList.ContainsKey(track_name))
            {
                return;
            }
            // When no group matches, Find returns null and the track is set up with that null
            // group.
            var mixerGroup = outputMixerGroupList.Find(x => { return x.name == mixer_group_name; });
            var audioTrack = gameObject.AddNewGameObject(track_name).AddComponent<AudioTrack>();
            audioTrack.Setup(channel_num, mixerGroup);
            trackList.Add(track_name, audioTrack);
        }
        
        /// <summary>
        /// Returns -1 when the track is unknown or the clip is not cached; otherwise it passes
        /// AudioTrack.Play's result back unchanged.
        /// </summary>
        private int Play(string track_name, string clip_name, bool loop, float fade_time, Action<int> complete_callback) {
            AudioTrack track;
            if (trackList.TryGetValue(track_name, out track) == false) {
                return -1;
            }
            AudioClip ac;
            if (clipCacheList.TryGetValue(clip_name, out ac)==false) {
                return -1;
            }
            return track.Play(ac, loop, fade_time, complete_callback);
        }

        /// <summary>
        /// ChangeVolume, GetVolume and the private Stop, Pause, Resume and IsPlaying helpers below
        /// share one pattern: an unknown track name gives no action, 0 or false.
        /// </summary>
        public void ChangeVolume(string track_name, int idx, float volume) {
            AudioTrack track;
            if (trackList.TryGetValue(track_name, out track) == false) {
                return;
            }
            track.ChangeVolume(idx, volume);
        }
        public float GetVolume(string track_name, int idx) {
            AudioTrack track;
            if (trackList.TryGetValue(track_name, out track) == false) {
                return 0;
            }
            return track.GetVolume(idx);
        }

        private void Stop(string track_name, int idx, float fade_time) {
            AudioTrack track;
            if (trackList.TryGetValue(track_name, out track) == false) {
                return;
            }
            track.Stop(idx, fade_time);
        }
        
        private void Pause(string track_name, int idx) {
            AudioTrack track;
            if (trackList.TryGetValue(track_name, out track) == false) {
                return;
            }
            track.Pause(idx);
        }
        private void PauseAll(string track_name) {
            AudioTrack track;
            if (trackList.TryGetValue(track_name, out track) == false) {
                return;
            }
            track.PauseAll();
        }
        
        private void Resume(string track_name, int idx) {
            AudioTrack track;
            if (trackList.TryGetValue(track_name, out track) == false) {
                return;
            }
            track.Resume(idx);
        }
        private void ResumeAll(string track_name) {
            AudioTrack track;
            if (trackList.TryGetValue(track_name, out track) == false) {
                return;
            }
            track.ResumeAll();
        }
        
        private void StopAll(string track_name, float fade_time = 0f) {
            AudioTrack track;
            if (trackList.TryGetValue(track_name, out track) == false) {
                return;
            }
            track.StopAll(false, fade_time);
        }
        
        private bool IsPlaying(string track_name, int idx) {
            AudioTrack track;
            if (trackList.TryGetValue(track_name, out track) == false) {
                return false;
            }
            return track.IsPlaying(idx);
        }

        private float GetVolumeByLinear(string mixer_group_name) {
            var mixerGroup = outputMixerGroupList.Find(x => { return x.name == mixer_group_name; });
            if (!mixerGroup) { return 0; }
            return mixerGroup.GetVolumeByLinear();
        }

        private void SetVolumeByLinear(string mixer_group_name, float linearVolume) {
            var mixerGroup = outputMixerGroupList.Find(x => { return x.name == mixer_group_name; });
            if (mixerGroup) { mixerGroup.SetVolumeByLinear(linearVolume); }
        }


        public AudioMixerGroup GetTargetAudioMixerGroup(string mixer_group_name)
        {
            return outputMixerGroupList.Find(x => { return x.name == mixer_group_name; });
        }

        public void PlayBgm(string clip_name, float fade_time = 0) {
            // A repeat request for the clip recorded as playing returns at once, and clip_name
            // must not be null because Equals is called on it. Example: PlayBgm("A") twice plays A
            // once; PlayBgm("B") then cuts A with no fade and starts B with fade_time. StopBgm
            // clears the name, so A can be started again afterwards.
            if (clip_name.Equals(nowBgm))
            {
                return;
            }
            
            StopBgm(0);
            // nowBgm is recorded only when Play did not return -1, so a later call with the same
            // name can still start it.
            if (Play(BGM_TRACK_NAME, clip_name, true, fade_time, null) >= 0) {
                nowBgm = clip_name;
            }
        }

        public void ChangeBgmVolume(float volume) {
            // Index 0 is the only BGM channel.
            ChangeVolume(BGM_TRACK_NAME, 0, volume);
        }
        
        public void PlayEnvironment(string clip_name, float fade_time = 0) {
            if (clip_name.Equals(nowEnvironment))
            {
                return;
            }
            
            StopEnvironment(0);
            // nowEnvironment is recorded only when Play did not fail, so the same name can still
            // start it later.
            if (Play(ENVIRONMENT_TRACK_NAME, clip_name, true, fade_time, null) >= 0) {
                nowEnvironment = clip_name;
            }
        }

        public void ChangeEnvironmentVolume(float volume) {
            ChangeVolume(ENVIRONMENT_TRACK_NAME, 0, volume);
        }

        /// <summary>
        /// Returns the value from Play, which is -1 when the clip is not cached.
        /// </summary>
        public int PlaySe(string clip_name, bool loop=false, float fade_time = 0f, Action<int> complete_callback = null) {
            return Play(SE_TRACK_NAME, clip_name, loop, fade_time, complete_callback);
        }
        public void ChangeSeVolume(int idx, float volume) {
            ChangeVolume(SE_TRACK_NAME, idx, volume);
        }

        public int PlayVoice(string clip_name, bool loop=false, float fade_time = 0f, Action<int> complete_callback = null) {
            return Play(VOICE_TRACK_NAME, clip_name, loop, fade_time, complete_callback);
        }
        public void ChangeVoiceVolume(int idx, float volume) {
            ChangeVolume(VOICE_TRACK_NAME, idx, volume);
        }
        public float GetVoiceVolume(int idx) {
            return GetVolume(VOICE_TRACK_NAME, idx);
        }
       
        public void StopAllSe(bool is_only_looped = false) {
            // With is_only_looped set, StopAll is called with true and no fade; the other path
            // goes through the private StopAll, which passes false.
            if (is_only_looped) {
                AudioTrack track;
                if (trackList.TryGetValue(SE_TRACK_NAME, out track) == false) {
                    return;
                }
                track.StopAll(true);
            }
            else {
                StopAll(SE_TRACK_NAME);
            }
        }
        public void StopBgm(float fade_time = 0) {
            StopAll(BGM_TRACK_NAME, fade_time);
            nowBgm = "";
        }

        public void StopEnvironment(float fade_time = 0)
        {
            StopAll(ENVIRONMENT_TRACK_NAME, fade_time);
            nowEnvironment = "";
        }
        
        public void StopSe(int idx, float fade_time = 0) {
            Stop(SE_TRACK_NAME, idx, fade_time);
            
        }
        public void StopVoice(int idx, float fade_time = 0) {
            Stop(VOICE_TRACK_NAME, idx, fade_time);
 
        }
        /// <summary>
        /// Pauses the tracks in the order BGM, environment, SE, voice; an unknown track is skipped.
        /// </summary>
        public void PauseAll() {
            PauseAll(BGM_TRACK_NAME);
            PauseAll(ENVIRONMENT_TRACK_NAME);
            PauseAll(SE_TRACK_NAME);
            PauseAll(VOICE_TRACK_NAME);
        }
        public void ResumeAll() {
            ResumeAll(BGM_TRACK_NAME);
            ResumeAll(ENVIRONMENT_TRACK_NAME);
            ResumeAll(SE_TRACK_NAME);
            ResumeAll(VOICE_TRACK_NAME);
        }
        /// <summary>
        /// The int is passed as the channel index on the SE track.
        /// </summary>
        public void ResumeSe(int track) {
            Resume(SE_TRACK_NAME, track);
        }
        public void ResumeAllSe() {
            ResumeAll(SE_TRACK_NAME);
        }
        public void PauseVoice() {
            PauseAll(VOICE_TRACK_NAME);
        }
        public void ResumeVoice() {
            ResumeAll(VOICE_TRACK_NAME);
        }
        
        public bool IsPlayingSe(int channel_idx) {
            return IsPlaying(SE_TRACK_NAME, channel_idx);
 
        }
        /// <summary>
        /// Checks voice channels 0 to 7 in turn and returns true at the first one that is playing.
        /// </summary>
        public bool IsPlayingVoice() {
            for (int i = 0; i < VOICE_CHANNEL_MAX; i++) {

                if (IsPlaying(VOICE_TRACK_NAME, i)) {
                    return true;
                }
            }
            return false;
        }
       

        /// <summary>
        /// Adds the clip, or replaces the one already stored under that name, so the latest clip
        /// wins.
        /// </summary>
        public void AddAudioClipCache(string clip_name, AudioClip clip) {
            if (!clipCacheList.ContainsKey(clip_name)) {
                clipCacheList.Add(clip_name, clip);
            }
            else {
                clipCacheList[clip_name] = clip;
            }
        }
        /// <summary>
        /// Once a name is removed, later Play calls for it return -1.
        /// </summary>
        public void RemoveAudioClipCache(string clip_name) {
            clipCacheList.Remove(clip_name);
        }
        public bool IsCacheAudioClip(string clip_name) {
            return clipCacheList.ContainsKey(clip_name);
        }
        /// <summary>
        /// Returns null for a name that was never cached or has been removed.
        /// </summary>
        public AudioClip GetAudioClipCache(string clip_name) {
            return IsCacheAudioClip(clip_name) ? clipCacheList[clip_name] : null;
        }
    }
}
