/*
 * Plays short clips on a pool of AudioSources found on this object and its children. It controls
 * the shared "SeVolume" mixer parameter through the source on this object. Mute and UpdateVolume
 * set that parameter either to -80 dB or to nowVolume, which equals the level read in Awake.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Serialization;

namespace Cymemex.Framework {
    [RequireComponent(typeof(AudioSource))]
    public class SeManager : MonoBehaviour {
        public AudioSource baseSource { get; set; }
        public AudioSource[] sources { get; set; }
        
        private bool mute = false;
        private Coroutine Fade;
        
        private float defaultVolume;
        public float nowVolume {
            get { 
                var VolumePer = 100f;
                return Mathf.Lerp(-40, defaultVolume, VolumePer / 100);
            }
        }

        void Awake() {
            baseSource = GetComponent<AudioSource>();
            // GetComponentsInChildren includes this object's own AudioSource, so baseSource is
            // also part of the pool.
            sources = GetComponentsInChildren<AudioSource>();
            baseSource.outputAudioMixerGroup.audioMixer.GetFloat("SeVolume", out defaultVolume);
        }

        void Start() {
            baseSource.outputAudioMixerGroup.audioMixer.SetFloat("SeVolume", nowVolume);
            Debug.Log("Se defaultVolume : "+defaultVolume);
        }

        public void Play(AudioClip clip) {
            // Uses the first source in the array that is not playing; when every source is busy,
            // the clip is dropped without error.
            foreach (AudioSource source in sources) {
                if (source.isPlaying == false) {
                    source.PlayOneShot(clip);
                    return;
                }
            }
        }
        
        public void Mute(bool p)
        {
            if (Fade != null)
            {
                StopCoroutine(Fade);
                Fade = null;
            }
            baseSource.outputAudioMixerGroup.audioMixer.SetFloat("SeVolume", p ? -80f : nowVolume);
            mute = p;
        }
        
        public void UpdateVolume()
        {
            baseSource.outputAudioMixerGroup.audioMixer.SetFloat("SeVolume", mute ? -80f : nowVolume);
        }
    }
}
