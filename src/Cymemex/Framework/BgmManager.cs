/*
 * Controls background music on one AudioSource through the BgmVolume parameter of its output
 * mixer. Awake records that parameter's starting value as defaultVolume, and Play, Mute,
 * UpdateVolume and the FadeOut coroutine all write the parameter, using -80 for silence. Play and
 * Mute cancel the single Fade handle, so a fade that is already running cannot stop a newly
 * started clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cymemex.Framework
{
    [RequireComponent(typeof(AudioSource))]
    public class BgmManager : MonoBehaviour
    {
        public AudioSource source { get; set; }

        private bool mute = false;

        private Coroutine Fade;

        private float defaultVolume;

        public float nowVolume {
            get {
                // now is fixed at 100, so this returns Lerp(-40, defaultVolume, 1), which is
                // always defaultVolume.
                float now = 100;

                return Mathf.Lerp(-40, defaultVolume, now / 100);
            }
        }

        private void Awake() {
            source = GetComponent<AudioSource>();

            // defaultVolume is read here once, before Start sets the mixer value.
            source.outputAudioMixerGroup.audioMixer.GetFloat("BgmVolume", out defaultVolume);
        }

        private void Start() {
            source.outputAudioMixerGroup.audioMixer.SetFloat("BgmVolume", (nowVolume));
            Debug.unityLogger.Log("BGM defaultVolume : " + defaultVolume);
        }

        public void Play(AudioClip clip) {
            if (Fade != null) {
                StopCoroutine(Fade);
                Fade = null;
            }
            // While muted, the parameter stays at -80 and the new clip starts silently.
            if (!mute) {
                source.outputAudioMixerGroup.audioMixer.SetFloat("BgmVolume", (nowVolume));
            }
            source.clip = clip;
            source.Play();
        }

        public void Stop() {
            // While muted, or while a fade is already running, nothing happens and the clip keeps
            // playing.
            if (!mute && Fade == null) {
                Fade = StartCoroutine(FadeOut(1));
            }
        }

        public IEnumerator FadeOut(float interval) {
            float value = 0;

            float alpha = 0;

            while (true) {

                // alpha falls from 1 to 0 over interval seconds. With interval 1 and defaultVolume
                // 0, the parameter is set to -40 after 0.5 s. The loop breaks only after writing
                // -80, and then the source is stopped.
                alpha = Mathf.Lerp(1, 0, value / interval);

                source.outputAudioMixerGroup.audioMixer.SetFloat("BgmVolume", Mathf.Lerp(-80, nowVolume, alpha));

                value += Time.deltaTime;

                if (alpha <= 0) {
                    break;
                }
                yield return 0;

            }
            source.Stop();
            Fade = null;
        }

        public void Mute(bool p) {
            if (Fade != null) {
                StopCoroutine(Fade);
                Fade = null;
            }
            source.outputAudioMixerGroup.audioMixer.SetFloat("BgmVolume", (p ? -80f : nowVolume));
            mute = p;
        }
        public void UpdateVolume() {
            source.outputAudioMixerGroup.audioMixer.SetFloat("BgmVolume", (mute ? -80f : nowVolume));
        }
    }
}
