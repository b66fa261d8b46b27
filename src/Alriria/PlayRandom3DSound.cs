/*
 * Plays a sound effect through an AudioSource found among the parent's children. On the first call
 * only, it routes the source to the "Se" mixer group and picks a clip at random from soundIds.
 * Later calls replay that same clip.
 */
using Cymemex.Framework;
using UnityEngine;

namespace Alriria
{
    public class PlayRandom3DSound : MonoBehaviour
    {
        [SerializeField]
        private string[] soundIds;

        private AudioSource audioSource;

        public void PlayRandomSound()
        {
            if (audioSource == null) 
            {
                audioSource = transform.parent.GetComponentInChildren<AudioSource>();
                audioSource.outputAudioMixerGroup = Core.I.Sound.GetTargetAudioMixerGroup("Se");
                // With int arguments, Random.Range excludes the upper bound, so with three ids the
                // index is 0, 1 or 2.
                var randIdx = Random.Range(0, soundIds.Length);
                audioSource.clip = Core.I.AudioClipCacher.GetAudioClipCache(soundIds[randIdx]);
            }
            audioSource.Play();
        }
    }
}
