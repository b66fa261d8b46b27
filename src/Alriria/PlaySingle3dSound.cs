/*
 * Plays a named clip through an AudioSource found among the parent's children, routed once to the
 * "Se" mixer group. PlaySound uses the serialized id, and PlayTargetSound takes any id. The clip
 * is always swapped in, but playback starts only while SetPlayable has left isPlayable true.
 */
using Cymemex.Framework;
using UnityEngine;

namespace Alriria
{
    public class PlaySingle3dSound : MonoBehaviour
    {
        [SerializeField]
        private string soundId;

        private AudioSource audioSource;
        private bool isPlayable = true;

        public void PlaySound()
        {
            PlayTargetSound(soundId);
        }

        public void PlayTargetSound(string sound_name)
        {
            if (audioSource == null)
            {
                audioSource = transform.parent.GetComponentInChildren<AudioSource>();
                audioSource.outputAudioMixerGroup = Core.I.Sound.GetTargetAudioMixerGroup("Se");
            }
            audioSource.clip = Core.I.AudioClipCacher.GetAudioClipCache(sound_name);
            if (isPlayable) 
            {
                audioSource.Play();
            }
        }

        public void StopSound()
        {
            // Does nothing before the first play request, because the source is only looked up
            // then.
            audioSource?.Stop();
        }

        public void SetPlayable(bool is_on)
        {
            isPlayable = is_on;
        }
    }
}
