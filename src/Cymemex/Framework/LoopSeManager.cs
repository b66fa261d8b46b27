/*
 * Plays one clip at a time on the AudioSource beside it and drives the "SeVolume" parameter of
 * that source's mixer. Awake reads the parameter's starting level and Start writes nowVolume back.
 * Play, Mute and UpdateVolume rewrite it, using -80 dB while muted.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Serialization;

namespace Cymemex.Framework {
    [RequireComponent(typeof(AudioSource))]
    public class LoopSeManager : MonoBehaviour {
        public AudioSource source { get; set; }
        
        private bool mute = false;
        private Coroutine Fade;
        
        private float defaultVolume;
        /// <summary>
        /// With VolumePer fixed at 100, Lerp(-40, defaultVolume, 1) returns defaultVolume itself; a
        /// mixer level of -10 dB gives -10.
        /// </summary>
        public float nowVolume {
            get { 
                var VolumePer = 100f;
                return Mathf.Lerp(-40, defaultVolume, VolumePer / 100);
            }
        }

        void Awake() {
            source = GetComponent<AudioSource>();
            // Reads the mixer's value before Start sets it, so nowVolume is always derived from
            // the authored level and not from a level this class set itself.
            source.outputAudioMixerGroup.audioMixer.GetFloat("SeVolume", out defaultVolume);
        }

        void Start() {
            source.outputAudioMixerGroup.audioMixer.SetFloat("SeVolume", nowVolume);
        
            Debug.Log("SE defaultVolume : "+defaultVolume);
        }
        
        public void Play(AudioClip clip)
        {
            // Any coroutine held in Fade is stopped first, so it cannot overwrite the level set
            // below.
            if (Fade != null)
            {
                StopCoroutine(Fade);
                Fade = null;
            }

            // While muted, the -80 dB level is left in place, though the clip still starts.
            if (mute == false)
            {
                source.outputAudioMixerGroup.audioMixer.SetFloat("SeVolume", nowVolume);
            }

            source.clip = clip;
            source.Play();
        }

        public void Stop()
        {
            source.Stop();
        }
        
        public void Mute(bool p)
        {
            if (Fade != null)
            {
                StopCoroutine(Fade);
                Fade = null;
            }
            source.outputAudioMixerGroup.audioMixer.SetFloat("SeVolume", p ? -80f : nowVolume);
            mute = p;
        }
        
        public void UpdateVolume()
        {
            // Reapplies the level that matches the current mute state.
            source.outputAudioMixerGroup.audioMixer.SetFloat("SeVolume", mute ? -80f : nowVolume);
        }
        
    }
}
