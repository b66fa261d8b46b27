/*
 * Contract for storing AudioClips under a string name, checking whether a name is stored, and
 * fetching a clip by name.
 */
using UnityEngine;

namespace Cymemex.Framework
{
    /// <summary>
    /// 名前で再生するAudioClipのキャッシュ（Core.I.AudioClipCacher）
    /// </summary>
    public interface IAudioClipCacher
    {
        void AddAudioClipCache(string clip_name, AudioClip clip);
        bool IsCacheAudioClip(string clip_name);
        AudioClip GetAudioClipCache(string clip_name);
    }
}
