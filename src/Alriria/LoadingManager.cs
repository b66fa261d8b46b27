/*
 * Boot-time loading screen. OnOpen empties the gauge, and OnStart waits for the transition out and
 * then starts game data initialization without waiting for it. Update copies the load rate into
 * the slider until initialization reports done, then changes to the Splash scene.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections;
using Cymemex.UI;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using DarkTonic.MasterAudio;
using Cymemex.Framework;

namespace Alriria
{
    public class LoadingManager : SceneBase
    {
        private const float TRANSITION_IN_DURATION = 2.0f;

        private enum LOADING_STEP
        {
            INIT = 0,
            WAIT,
            FINISH
        }

        private LOADING_STEP loadingStep;
        private Slider loadingGauge;

        protected override bool IsBootScene { get { return true; } }

        private void Awake()
        {
            loadingGauge = GetComponentInChildren<Slider>();
        }

        protected override IEnumerator OnOpen()
        {
            loadingGauge.value = 0f;
            loadingStep = LOADING_STEP.INIT;
            yield break;
        }

        protected override IEnumerator OnStart()
        {
            yield return Core.I.TransitionOut(true);
            StartCoroutine(Core.I.App.InitializeGameData());
            // Update polls progress only in the WAIT step, and this step is set only after the
            // initialization coroutine has started.
            loadingStep = LOADING_STEP.WAIT;
        }

        protected override IEnumerator OnClose()
        {
            yield return Core.I.TransitionIn(TRANSITION_IN_DURATION);
        }

        void Update()
        {
            if (loadingStep == LOADING_STEP.WAIT)
            {
                loadingGauge.value = Core.I.App.LoadingRate;

                if (Core.I.App.isInit)
                {
                    // Moving to FINISH first keeps later frames from asking for the scene change
                    // again.
                    loadingStep = LOADING_STEP.FINISH;
                    ChangeScene("Splash"); 
                }
            }
        }
    }
}
