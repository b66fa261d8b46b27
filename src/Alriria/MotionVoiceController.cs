/*
 * Plays a character's action voices on request. PlayVoice looks up the configured entry, loads it,
 * waits a short delay and plays it, and looping entries replay after their interval whenever
 * repetition is allowed. The steps are chained through three coroutines and completion callbacks
 * that all share one PlayingActionVoice record. StopVoice cancels that chain and resets the
 * record. Pause and Resume forward to the sound system.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cymemex.Framework;
using Cymemex.Utils;

namespace Alriria
{
    /// <summary>
    /// キャラクターアニメーションイベントから呼び出すSE/VOICE制御.
    /// </summary>
    public class MotionVoiceController : MonoBehaviour, IPosable
	{
		// ボイス再生データ.
		[System.Serializable]
		class VoiceData
        {
			public GameDefine.SEARCH_CHARA_ACTION_VOICE	type;
			public int									voiceId;
			public float								interval;
			public bool									isLoop;
		}
		// 再生中のボイスデータ.
		class PlayingActionVoice
		{
			/// <summary>
			/// A trackIdx of -1 means no track is held, which StopVoice checks before stopping
			/// playback.
			/// </summary>
			public PlayingVoiceData						voiceData;
			// 再生間隔
			public float								interval;
			// ループフラグ.
			public bool									isLoop;
			/// 再生中か.
			public bool									isPlaying;

			public GameDefine.ACTOR						Actor	{ get { return voiceData.actor; } }
			public int									VoiceID	{ get { return voiceData.voiceId; } }
			public int									TrackIDX{ get { return voiceData.trackIdx; } }

			public PlayingActionVoice(GameDefine.ACTOR actor)
			{
				isPlaying					= false;
				isLoop						= false;
				interval					= 0.0f;

				voiceData = new PlayingVoiceData()
				{
					actor		= actor,
					trackIdx	= -1,
					voiceId		= -1,
				};
			}
			public void	Reset()
			{
				interval				= 0.0f;
				isLoop					= false;
				isPlaying				= false;
				voiceData.trackIdx		= -1;
				voiceData.voiceId		= -1;
			}
		}

		const float PLAY_START_DELAY = 0.5f;

		[SerializeField]
		GameDefine.ACTOR actor;

		[SerializeField]
		List<VoiceData> actionVoiceList;

		/// 再生中のデータ.
		PlayingActionVoice playingVoiceData;

		Coroutine voiceLoadCoroutine;
		Coroutine voicePlayWaitCoroutine;
		Coroutine voiceRepeatWaitCoroutine;
		// ボイスの繰り返し再生可能状態.
		// 外的に影響を受ける.
		bool isRepeatable;

		void Awake()
		{
			// The actor is captured once here, so changing the serialized actor later does not
			// affect playback.
			playingVoiceData = new PlayingActionVoice(actor);
			isRepeatable = true;
		}

		public void SetRepeatable(bool is_on)
        {
			isRepeatable = is_on;
		}

		/// <summary>
		///	指定ボイスの再生を実行.
		/// </summary>
		public void PlayVoice(GameDefine.SEARCH_CHARA_ACTION_VOICE type)
		{
			// Find returns the first entry with this type, so later duplicates are ignored.
			VoiceData play_data = actionVoiceList.Find(x => x.type == type);
			if (play_data == null)
			{
				Debug.Log(string.Format("指定のサウンドデータがありません.[ {0} ]", type));
				return;
			}
			// 再生中のものと同じなら飛ばす.
			if (playingVoiceData.isPlaying && playingVoiceData.voiceData.voiceId == play_data.voiceId)
			{
				Debug.Log(string.Format("同一アクションボイスを再生中に再度再生しようとしました.[ {0} ]", play_data.voiceId));
				return;
			}
			// Cancels any earlier voice and its pending coroutines before the new one is set up.
			StopVoice();

			// 非アクティブ状態では処理を抜ける.
			if (!gameObject.activeInHierarchy)
			{
				Debug.Log("MotionVoiceCtrl::PlayVoice() 非アクティブ状態です.[ " + gameObject.name + " ]");
				return;
			}

			// StartCoroutine cannot run on an inactive object, hence the check above. The voice id
			// is also the load key, formatted as a decimal string.
			playingVoiceData.isLoop							= play_data.isLoop;
			playingVoiceData.interval						= play_data.interval;
			playingVoiceData.voiceData.voiceId				= play_data.voiceId;
			voiceLoadCoroutine								= StartCoroutine(Core.I.App.LoadVoice(OnFinishLoadVoice, string.Format("{0}", playingVoiceData.VoiceID)));
		}

		/// <summary>
		/// ボイスを停止する.
		/// </summary>
		public void StopVoice()
		{
			if (voiceLoadCoroutine != null)
			{
				StopCoroutine(voiceLoadCoroutine);
				voiceLoadCoroutine = null;
			}
			if (voicePlayWaitCoroutine != null)
			{
				StopCoroutine(voicePlayWaitCoroutine);
				voicePlayWaitCoroutine = null;
			}
			if (voiceRepeatWaitCoroutine != null)
			{
				StopCoroutine(voiceRepeatWaitCoroutine);
				voiceRepeatWaitCoroutine = null;
			}

			if (playingVoiceData.TrackIDX >= 0)
			{
				Core.I.App.StopVoice(playingVoiceData.TrackIDX, 0.25f);
			}
			// Reset puts the track back to -1, so a second StopVoice does not stop the same track
			// again.
			playingVoiceData.Reset();
		}
		/// <summary>
		/// ボイスが再生されるまで待機する.
		/// </summary>
		IEnumerator WaitForFirstPlayVoice()
		{
			float wait_time = 0.0f;
			while (wait_time < PLAY_START_DELAY)
            {
				// The 0.5 s delay is summed from Time.deltaTime each frame.
				wait_time	+= Time.deltaTime;
				yield return null;
            }
			playingVoiceData.isPlaying						= true;
			playingVoiceData.voiceData.trackIdx				= Core.I.App.PlayVoice(playingVoiceData.VoiceID, playingVoiceData.Actor, OnFinishPlayVoice);
			voicePlayWaitCoroutine							= null;
		}
		IEnumerator WaitForRepeatVoice()
        {
			// The interval does not start counting until SetRepeatable(true) is called.
			while(!isRepeatable)
            {
				yield return null;
            }
			float wait_time = 0.0f;
			while (wait_time < playingVoiceData.interval)
			{
				wait_time += Time.deltaTime;
				yield return null;
			}
			voiceRepeatWaitCoroutine						= null;
			// isPlaying stays true from the first play, so same-voice requests are still skipped
			// between repeats.
			playingVoiceData.voiceData.trackIdx				= Core.I.App.PlayVoice(playingVoiceData.VoiceID, playingVoiceData.Actor, OnFinishPlayVoice);
		}
		/// <summary>
		/// ボイス読み込み完了イベント.
		/// </summary>
		void OnFinishLoadVoice()
		{
			voiceLoadCoroutine									= null;
			// 非アクティブ状態では処理を抜ける.
			if (!gameObject.activeInHierarchy)
			{
				Debug.Log("MotionVoiceCtrl::OnFinishLoadVoice() 非アクティブ状態です.[ " + gameObject.name + " ]");
				return;
			}
			voicePlayWaitCoroutine								= StartCoroutine(WaitForFirstPlayVoice());
		}

		/// <summary>
		/// ボイス再生終了イベント.
		/// </summary>
		void OnFinishPlayVoice(int voice_id)
        {
			// 再生終了したボイスのキャラクターが非アクティブだったら処理を抜ける.

			if (!gameObject.activeInHierarchy)
			{
				Debug.Log(string.Format("ボイス再生元 [{0}] が非アクティブな為スキップ", this.gameObject));
				// Resetting without starting a repeat coroutine ends any loop.
				playingVoiceData.Reset();
				return;
			}

			// 再度再生.
			if (playingVoiceData.isLoop	&&
				gameObject.activeInHierarchy)
			{
				voiceRepeatWaitCoroutine									= StartCoroutine(WaitForRepeatVoice());
			}
			else
			{
				playingVoiceData.Reset();
			}
		}

		/// <summary>
		/// ポーズ開始
		/// </summary>
		public void Pause()
		{
			// The wait coroutines are not stopped here.
			Core.I.Sound.PauseVoice();
		}

		/// <summary>
		/// ポーズ解除
		/// </summary>
		public void Resume()
		{
			Core.I.Sound.ResumeVoice();
		}
	}
}
