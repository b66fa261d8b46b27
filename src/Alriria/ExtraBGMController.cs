/*
 * Plays the extra-menu music tracks one at a time, cycling through the music data list. Initialize
 * connects the left-trigger input to ChangeBGM and starts the current track without advancing.
 * PlayBgm and StopBgm first cancel any load still running, so only the latest request can start
 * playback. The label is updated at once, but the track starts only after its load coroutine
 * finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cymemex.Framework;
using Cymemex.Framework.Localize;
using Cymemex.Util;
using Data;

namespace Alriria
{
	public class ExtraBGMController : MonoBehaviour
	{
        private const float STOP_BGM_FADE_DURATION = 0.5f;

        //--------------------------------------
        private ExtraBGMInputController input;

        private STMLocalizeText playingBgmNameLabel;

        /// <summary>
        /// Index into the music data list. It is kept between calls, so each ChangeBGM moves one
        /// step from the last played track.
        /// </summary>
        private int currentPlayingBgmIdx;

        /// <summary>
        /// Holds the running load coroutine, or null when none is running. ProcPlayBgm clears it on
        /// completion.
        /// </summary>
        private Coroutine loadBgmCoroutine;

        //-------------------------------------------------//
        // Unity Functions
        //-------------------------------------------------//
        private void Awake()
        {
            this.playingBgmNameLabel = GetComponentInChildren<STMLocalizeText>();
            this.currentPlayingBgmIdx = 0;
        }

        //--------------------------------------
        public void Initialize()
        {
            this.input = GetComponent<ExtraBGMInputController>();
            this.input.Initialize();
            this.input.SetCallBack(ChangeBGM);

            this.PlayBgm(false);
        }

        //--------------------------------------
        public void SetEnable(bool is_on)
        {
            this.input.SetEnable(is_on);
        }

        //--------------------------------------
        public void ChangeBGM()
        {
            this.PlayBgm(true);
        }

        //--------------------------------------
        public void PlayBgm(bool is_next_bgm = false)
        {
            // Stopping an older load prevents it from finishing later and starting a track the
            // user has already skipped past.
            if (this.loadBgmCoroutine != null)
            {
                StopCoroutine(this.loadBgmCoroutine);
                this.loadBgmCoroutine = null;
            }

            Core.I.Sound.StopBgm(STOP_BGM_FADE_DURATION);

            List<Entity_MusicData.Param> musicDataList = Core.I.App.gameDataModel.GetMusicDataList();
            // Wraps around the list. With 3 tracks, index 2 advanced by one gives (2+1)%3 = 0, and
            // with is_next_bgm false the same track is replayed. An empty list makes the modulo
            // throw DivideByZeroException.
            this.currentPlayingBgmIdx = (this.currentPlayingBgmIdx + (is_next_bgm ? 1 : 0)) % musicDataList.Count;
            Entity_MusicData.Param musicData = musicDataList[this.currentPlayingBgmIdx];

            this.playingBgmNameLabel.UpdateLocalizeText(musicData.LOCALIZE_LABEL);

            this.loadBgmCoroutine = this.StartCoroutine(this.ProcPlayBgm(musicData.BGM_NAME));
        }

        //--------------------------------------
        public void StopBgm()
        {
            if (this.loadBgmCoroutine != null)
            {
                StopCoroutine(this.loadBgmCoroutine);
                this.loadBgmCoroutine = null;
            }

            // Stops at once with a fade time of 0, where a track switch fades over
            // STOP_BGM_FADE_DURATION.
            Core.I.Sound.StopBgm(0);
        }

        //--------------------------------------
        private IEnumerator ProcPlayBgm(string bgm_name)
        {
            // Playback begins only after LoadBgm's yielded operation completes. Clearing the field
            // afterwards marks that no load is pending.
            yield return Core.I.App.LoadBgm(null, new string[] { bgm_name });

            Core.I.Sound.PlayBgm(bgm_name, 0);
            this.loadBgmCoroutine = null;
        }
    }
}
