/*
 * Plays one actor's voice lines in a loop. StartPlayVoice loads the current entry's ID,
 * OnFinishLoadVoice plays it, and OnFinishPlayVoice runs WaitForPlayVoice to wait the entry's
 * interval and play the same entry again. ChangeDataIdx only reserves a new index, which takes
 * effect at the next load completion. StopVoice cancels a pending load or wait and fades out the
 * playing track.
 */
using System;
using System.Collections;
using UnityEngine;
using Cymemex.Framework;
using Cymemex.Framework.Scenario;
using Cymemex.Utils;


namespace Alriria{
	public class GimmickVoiceController : MonoBehaviour, IPosable{
        private const float VOICE_STOP_FADE_DURATION = 0.1f;

        [Serializable]
        class VoiceData{
            /// <summary>
            /// voiceID is turned into a string for loading and passed as an int for playing.
            /// </summary>
            public int voiceID = -1;
            public float interval = 0f;
        }

        [SerializeField]
        private GameDefine.ACTOR actor;
        [SerializeField]
        private System.Collections.Generic.List<VoiceData> voiceDataList;

        int currentDataIdx;
        /// <summary>
        /// Holds the track handle returned by PlayVoice; StopVoice sets it to -1 once that track is
        /// stopped.
        /// </summary>
        int voiceTrackIdx;
        int reservedDataIdx;

        Coroutine voiceLoadCoroutine;   // ボイスロードコルーチンのキャッシュ
        Coroutine voicePlayingCoroutine;    // ボイス再生コルーチンのキャッシュ

        void Awake(){
            currentDataIdx = 0;
            // With reserved equal to current, no index switch is pending.
            reservedDataIdx = currentDataIdx;
        }

		public void StartPlayVoice(){
            if(!gameObject.activeInHierarchy){
                // アクティブでなければ開始しない
                return;
            }

            // currentDataIdx must be a valid index into voiceDataList, and a single ID is loaded
            // per call.
            voiceLoadCoroutine = StartCoroutine(SingletonMonoBehaviour<Core>.I.App.LoadVoice(OnFinishLoadVoice, new string[]{string.Format("{0}",voiceDataList[currentDataIdx].voiceID)}));

        }

        public void StopVoice(){
            // ボイスをロードする前に止める場合のケアのため停止
            if(voiceLoadCoroutine != null){
                StopCoroutine(voiceLoadCoroutine);
                voiceLoadCoroutine = null;
            }

            // 次の音声の再生待ちの場合のケアのため停止
            if(voicePlayingCoroutine != null){
                StopCoroutine(voicePlayingCoroutine);
                voicePlayingCoroutine = null;
            }

            // 現在再生中の音声があれば止める
            if(voiceTrackIdx >= 0){
                SingletonMonoBehaviour<Core>.I.App.StopVoice(voiceTrackIdx, VOICE_STOP_FADE_DURATION);
                voiceTrackIdx = -1;
            }
        }

        public void ChangeDataIdx(int new_idx){
            reservedDataIdx = new_idx;
        }

        // ボイス再生前のウェイト処理
        IEnumerator WaitForPlayVoice(){
            float wait_time = 0f;
            // The interval is read once when the wait starts, and time is added each frame.
            // Example: an interval of 1.5 s at 60 fps waits about 90 frames. An interval of 0
            // skips the loop and plays at once.
            float interval = voiceDataList[currentDataIdx].interval;

            while(wait_time < interval){
                wait_time += Time.deltaTime;
                yield return null;
            }

            // Cleared before playing so a later StopVoice does not stop a coroutine that has
            // already ended.
            voicePlayingCoroutine = null;

            // 次のボイス再生を開始
            voiceTrackIdx = SingletonMonoBehaviour<Core>.I.App.PlayVoice(voiceDataList[currentDataIdx].voiceID, actor, OnFinishPlayVoice);
        }

        // ボイス読込完了時の処理
        void OnFinishLoadVoice(){
            voiceLoadCoroutine = null;

            // ロード完了時に最新のIDに変更されている場合、そのIDで再ロード
            if(reservedDataIdx != currentDataIdx && voiceDataList.Count > reservedDataIdx){
                currentDataIdx = reservedDataIdx;
                StartPlayVoice();
                return;
            }

            // ボイスを再生
            voiceTrackIdx = SingletonMonoBehaviour<Core>.I.App.PlayVoice(voiceDataList[currentDataIdx].voiceID, actor, OnFinishPlayVoice);
        }

        // ボイス再生完了時の処理
        void OnFinishPlayVoice(int voice_id){
            // The finished voice_id is not used; the same entry is scheduled again only while this
            // object is active.
            if(gameObject.activeInHierarchy){
                voicePlayingCoroutine = StartCoroutine(WaitForPlayVoice());
            }
        }

        /// <summary>
        /// Pause and Resume go to the global Sound voice controls, not only to this component's
        /// track.
        /// </summary>
        public void Pause(){
            SingletonMonoBehaviour<Core>.I.Sound.PauseVoice();
        }

        public void Resume(){
            SingletonMonoBehaviour<Core>.I.Sound.ResumeVoice();
        }
	}
}
