// Stand-in for Unity's audio: nothing is heard. An AudioSource plays its clip for the clip's
// length in game time; an AudioMixer keeps its float parameters.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
        /// <summary>
        /// Fixed at 44100 Hz and two channels in this stub, whatever Create was given; in Unity a
        /// clip reports its own values.
        /// </summary>
        public int frequency => 44100;
        public int channels => 2;
        public int samples => (int)(length * frequency);
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        readonly List<float> oneShots = new List<float>();
        bool playing, paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float time { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying => (playing && !paused) || oneShots.Count > 0;

        public void Play()
        {
            time = 0f; playing = clip != null; paused = false;
            Track();
        }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            if (c == null) return;
            oneShots.Add(c.length);
            Track();
        }
        public void Stop() { playing = false; paused = false; time = 0f; oneShots.Clear(); }
        public void Pause() { if (playing) paused = true; }
        public void UnPause() { paused = false; }
        /// <summary>
        /// Always gives silence here; in Unity the array is filled with the source's current output
        /// samples.
        /// </summary>
        public void GetOutputData(float[] samples, int channel) { System.Array.Clear(samples, 0, samples.Length); }

        void Track() { if (!Host.playingSources.Contains(this)) Host.playingSources.Add(this); }

        internal void Tick(float dt)
        {
            for (int i = oneShots.Count - 1; i >= 0; i--)
                if ((oneShots[i] -= dt) <= 0f) oneShots.RemoveAt(i);
            if (playing && !paused)
            {
                time += dt * pitch;
                if (clip == null || time >= clip.length)
                {
                    if (loop && clip != null && clip.length > 0f) time %= clip.length;
                    else { playing = false; time = 0f; }
                }
            }
            if (!playing && oneShots.Count == 0) Host.playingSources.Remove(this);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public AudioMixer(string name) { this.name = name; }
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; }
        public AudioMixerGroup(AudioMixer mixer, string name) { audioMixer = mixer; this.name = name; }
    }
}
