/*
 * Plays clips over a fixed set of AudioSource channels routed to one mixer group. Setup, run from
 * Start, creates one AudioSource per channel on an object named TrackN. It keeps channelList and
 * channelFadeCoroutineList the same length, so index i in both refers to channel i. Play gives a
 * clip to the first idle channel and runs that channel's playback coroutine. The coroutine's
 * handle is stored so Stop, StopAll and OnDestroy can cancel it before stopping or fading out.
 * Until Setup has run, both lists are empty and Play returns -1.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

namespace Cymemex.Framework
{
	//
	// AudioMixerに付与することで、複数チャンネルで音源を再生させるスクリプト
	// （シングルトンでないため、必要な個数のAudioMixerに付与してください）
	//
	public class AudioTrack : MonoBehaviour
	{
		// チャンネル数
		[SerializeField]
		public int channelNum = 1;
		// 出力先オーディオミキサー
		[SerializeField]
		private AudioMixerGroup outputAudioMixerGroup;
		// トラックごとにつくるAudioSourceを管理するためのリスト
		private List<AudioSourceData> channelList = new List<AudioSourceData>();
		/// <summary>
		/// Holds, for each channel index, the coroutine currently driving that channel (playback or
		/// fade-out), or null.
		/// </summary>
		private List<Coroutine> channelFadeCoroutineList = new List<Coroutine>();

		void Start()
		{
			Setup(channelNum, outputAudioMixerGroup);
		}

		void OnDestroy()
		{
			// Relies on both lists having the same length, which Setup keeps.
			for (int i = 0; i < channelList.Count; i++)
			{
				channelList[i].Release();
				if (channelFadeCoroutineList[i] != null)
				{
					StopCoroutine(channelFadeCoroutineList[i]);
					channelFadeCoroutineList[i] = null;
				}
			}
			channelList.Clear();
			channelFadeCoroutineList.Clear();
		}

		// チャンネル数と出力先AudioMixerの設定
		public void Setup(int channel_num, AudioMixerGroup mixer_group)
		{
			channelNum = channel_num;
			outputAudioMixerGroup = mixer_group;

			// When shrinking, for example from 4 existing channels to a channel_num of 2, the
			// objects of channels 2 and 3 are destroyed and removed from the list. Channels below
			// the new count keep their sources and state.
			if (channelList.Count > channelNum)
			{
				for (int i = channelNum; i < channelList.Count; i++)
				{
					channelList[i].RemoveClip();
					Destroy(channelList[i].gameObject);
				}
				channelList.RemoveRange(channelNum, channelList.Count - channelNum);
			}

			// Growing starts at the current count, so going from 1 channel to a channel_num of 3
			// creates only Track1 and Track2.
			for (int i = channelList.Count; i < channelNum; i++)
			{
				// 必要なオーディオソースのコンポーネントを、指定された個数つくる
				var trackName = string.Format("Track{0}", i);
				var audioSource = gameObject.AddNewGameObject(trackName).AddComponent<AudioSource>();
				audioSource.outputAudioMixerGroup = outputAudioMixerGroup;
				// 管理用のデータクラスをリストに登録
				channelList.Add(new AudioSourceData(i, audioSource));
			}

			// Rebuilds the coroutine list with one null per channel so its indexes match
			// channelList again.
			channelFadeCoroutineList.Clear();
			for (int i = 0; i < channelList.Count; i++)
			{
				channelFadeCoroutineList.Add(null);
			}
		}

		// 音源を再生して、再生を開始したトラック番号を返す
		public int Play(AudioClip clip, bool loop, float fade_time, System.Action<int> complete_callback)
		{
			// A channel counts as free only when it is neither playing nor flagged paused, so a
			// paused channel is never taken over. Returns -1 when every channel is busy.
			int emptyTrack = channelList.FindIndex(x => !x.IsPlaying && !x.IsPausing);
			if (emptyTrack != -1)
			{
				// Cancels whatever coroutine still belongs to this channel, such as a finished
				// fade-out, before the new playback coroutine takes its slot.
				if (channelFadeCoroutineList[emptyTrack] != null)
				{
					StopCoroutine(channelFadeCoroutineList[emptyTrack]);
					channelFadeCoroutineList[emptyTrack] = null;
				}
				channelFadeCoroutineList[emptyTrack] = StartCoroutine(channelList[emptyTrack].Play(clip, loop, fade_time, complete_callback));
			}

			return emptyTrack;
		}

		// 指定したトラック番号のオーディオソースの音量を変更する
		public void ChangeVolume(int channel_idx, float volume)
		{
			if (channel_idx < channelList.Count)
			{
				channelList[channel_idx].ChangeVolume(volume);
			}
		}

		// 指定したトラック番号のオーディオソースの音量を返す
		public float GetVolume(int channel_idx)
		{
			// An index beyond the channel count yields 0.
			var vol = 0.0f;
			if (channel_idx < channelList.Count)
			{
				// This is the mean absolute amplitude of the channel's latest output samples, not
				// the AudioSource volume setting.
				vol = channelList[channel_idx].GetVolume();
			}
			return vol;
		}

		// 指定したトラック番号のオーディオソースの再生を一時停止させる
		public void Pause(int channel_idx)
		{
			if (channel_idx < channelList.Count)
			{
				channelList[channel_idx].Pause();
			}
		}

		// 現在再生中のすべてのオーディオソースを一時停止する
		public void PauseAll()
		{
			foreach (var audioSource in channelList)
			{
				// Only playing channels are paused. Pausing an idle one would set its paused flag
				// and make Play skip it until it is resumed.
				if (audioSource.IsPlaying)
				{
					audioSource.Pause();
				}
			}
		}

		// 指定したトラック番号のオーディオソースの再生を再開させる
		public void Resume(int channel_idx)
		{
			if (channel_idx < channelList.Count)
			{
				channelList[channel_idx].UnPause();
			}
		}

		// 現在再生中の(一時停止している)トラックすべてのオーディオソースを再開させる
		public void ResumeAll()
		{
			foreach (var audioSource in channelList)
			{
				// Clears the paused flag on every channel, idle ones included, so all of them
				// become eligible for Play again.
				audioSource.UnPause();
			}
		}

		// 指定したトラック番号のオーディオソースの再生を停止する
		public void Stop(int channel_idx, float fadeTime)
		{
			if (channel_idx < 0 || channel_idx >= channelList.Count)
			{
				return;
			}

			// Cancelling first means the channel's playback coroutine ends without calling its
			// completion callback.
			if (channelFadeCoroutineList[channel_idx] != null)
			{
				StopCoroutine(channelFadeCoroutineList[channel_idx]);
				channelFadeCoroutineList[channel_idx] = null;
			}
			// A fade time of zero or less stops the channel at once.
			if (fadeTime > 0f)
			{
				channelFadeCoroutineList[channel_idx] = StartCoroutine(channelList[channel_idx].StopWithFadeOut(fadeTime));
			}
			else
			{
				channelList[channel_idx].Stop();
			}
		}

		// 全トラックを停止させる
		//
		// is_only_loopedがtrueの時、ループ再生中のトラックだけ停止させる
		// fadeTimeが指定されていたら、フェードアウトしてから停止する
		public void StopAll(bool is_only_looped, float fade_time = 0.0f)
		{
			for (int i = 0; i < channelList.Count; i++)
			{
				var audioSource = channelList[i];
				// When is_only_looped is set, non-looping channels are left playing and their
				// coroutines are untouched.
				if (is_only_looped)
				{
					if (audioSource.IsLoop)
					{
						if (channelFadeCoroutineList[i] != null)
						{
							StopCoroutine(channelFadeCoroutineList[i]);
							channelFadeCoroutineList[i] = null;
						}
						if (fade_time > 0f)
						{
							channelFadeCoroutineList[i] = StartCoroutine(audioSource.StopWithFadeOut(fade_time));
						}
						else
						{
							audioSource.Stop();
						}
					}
				}
				else
				{
					if (channelFadeCoroutineList[i] != null)
					{
						StopCoroutine(channelFadeCoroutineList[i]);
						channelFadeCoroutineList[i] = null;
					}
					if (fade_time > 0f)
					{
						channelFadeCoroutineList[i] = StartCoroutine(audioSource.StopWithFadeOut(fade_time));
					}
					else
					{
						audioSource.Stop();
					}
				}
			}
		}

		// 指定したトラック番号のオーディオソースが再生中かを返す
		// ※ 既存のIsPlayingを直接使うと一時停止中でも再生中と判定されてしまうため、
		//    通常はこちらを使った方が良い
		public bool IsPlaying(int channel_idx)
		{
			var audioSourceData = channelList[channel_idx];
			// True only while the source plays and the channel has not been paused through this
			// class.
			return audioSourceData.IsPlaying && !audioSourceData.IsPausing;
		}

		//-----------------------------------------
		//
		// AudioSourceごとのデータをもたせるためのクラス
		//
		public class AudioSourceData
		{
			public int trackIdx;
			private AudioSource audioSource;
			/// <summary>
			/// Set when playback is ended by Stop or StopWithFadeOut, so the Play coroutine skips
			/// the completion callback.
			/// </summary>
			private bool isForceStop;
			public bool IsPlaying => audioSource?.isPlaying ?? false;
			public bool IsLoop => audioSource?.loop ?? false;
			public bool IsPausing { get; private set; }
			public GameObject gameObject => audioSource?.gameObject ?? null;
			/// <summary>
			/// Sample buffer of 1024 entries, reused by GetVolume.
			/// </summary>
			private float[] waveData = new float[1024];

			public AudioSourceData(int track_idx, AudioSource audio_source)
			{
				trackIdx = track_idx;
				audioSource = audio_source;
				IsPausing = false;
				isForceStop = false;
			}
			// 音源を最初から再生する
			public IEnumerator Play(AudioClip clip, bool loop, float fade_time, System.Action<int> complete_callback)
			{
				System.Array.Clear(waveData, 0, waveData.Length);
				// Reset here because a Play coroutine cancelled by AudioTrack never reaches its
				// own reset, which leaves the flag set from the last stop.
				isForceStop = false;
				audioSource.loop = loop;
				if (fade_time > 0f)
				{
					yield return audioSource.PlayWithFadeIn(clip, 1f, fade_time);
				}
				else
				{
					audioSource.Play(clip, 1f);
				}
				// Waits for the clip to end; the IsPausing check keeps a paused channel from being
				// treated as finished. A looping clip keeps playing, so for it this wait ends only
				// after a stop, which sets isForceStop.
				yield return new WaitUntil(() => !audioSource.isPlaying && !IsPausing);
				// The callback receives this channel's index. A forced stop suppresses the
				// callback and clears the flag for the next clip.
				if (!isForceStop)
				{
					complete_callback?.Invoke(trackIdx);
				}
				else
				{
					isForceStop = false;
				}
			}
			// 音源をにフェードアウトしてから停止する
			public IEnumerator StopWithFadeOut(float fade_time)
			{
				if (audioSource == null)
				{
					yield break;
				}
				isForceStop = true;
				yield return audioSource.StopWithFadeOut(fade_time);
			}
			// オーディオソースに登録している音源を削除しておく
			public void RemoveClip()
			{
				if (audioSource == null)
				{
					return;
				}
				audioSource.clip = null;
			}
			public void Release()
			{
				if (audioSource == null)
				{
					return;
				}
				audioSource.clip = null;
				// After release, every null-checked member does nothing: IsPlaying and IsLoop read
				// false and GetVolume returns 0.
				audioSource = null;
			}
			// 再生を一時停止させる
			public void Pause()
			{
				IsPausing = true;
				audioSource?.Pause();
			}
			// 停止中の場合、再生を再開する
			public void UnPause()
			{
				IsPausing = false;
				audioSource?.UnPause();
			}
			// 再生を停止して、位置を先頭に戻す
			public void Stop()
			{
				isForceStop = true;
				IsPausing = false;
				audioSource?.Stop();
			}
			// 音量を設定する
			public void ChangeVolume(float vol)
			{
				if (audioSource == null)
				{
					return;
				}
				audioSource.volume = vol;
			}
			// 音量を読む
			public float GetVolume()
			{
				if (audioSource == null)
				{
					return 0f;
				}
				// Example: if every sample in channel 0 of the output is +0.5 or -0.5, the sum of
				// absolute values divided by 1024 gives 0.5.
				audioSource.GetOutputData(waveData, 0);
				return waveData.Select(x => { return Mathf.Abs(x); }).Sum() / waveData.Length;
			}
		}
	}
}
