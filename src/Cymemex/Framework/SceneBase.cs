/*
 * Base for scene controllers. Start creates the scene's input actions and waits until the app is
 * initialised (a boot scene skips this) and until Core has finished any scene change. It then runs
 * OnOpen, starts the optional BGM and environment sound, runs OnStart and only then enables input.
 * Leaving goes through ChangeScene or ReturnScene, which disable input, run OnClose and hand the
 * actual load to Core.
 */
using System.Collections;
using UnityEngine;

namespace Cymemex.Framework {

    public abstract class SceneBase : MonoBehaviour, ISceneHandler, InputSystemControls.ISceneActions {
        protected InputSystemControls.SceneActions Input { get; private set; }
        protected virtual string BgmName { get { return string.Empty; } } // Start前にSound.PlayBgmすればOK
        protected virtual string EnvironmentSoundName { get { return string.Empty; } }
        protected virtual bool IsBootScene { get { return false; } }
        
        protected IEnumerator Start() {
            
            Input = new InputSystemControls.SceneActions(new InputSystemControls());
            Input.SetCallbacks(this);

            if (IsBootScene == false) {
                while (Core.I.App.isInit == false) {
                    yield return null;
                }    
            }
            // Core keeps IsChangeScene true until App.OnSceneStart finishes, so this scene's setup
            // waits for that too.
            while (Core.I.IsChangeScene) {
                yield return new WaitForEndOfFrame();
            }

            yield return Initialize();

            // An empty name skips this step; otherwise each clip is loaded through App before
            // Sound plays it.
            if (string.IsNullOrEmpty(BgmName) == false) {
                yield return StartCoroutine(Core.I.App.LoadBgm(null, BgmName));
                Core.I.Sound.PlayBgm(BgmName);
            }

            if (string.IsNullOrEmpty(EnvironmentSoundName) == false)
            {
                yield return StartCoroutine(Core.I.App.LoadEnvironment(null, EnvironmentSoundName));
                Core.I.Sound.PlayEnvironment(EnvironmentSoundName);
            }

            yield return OnStart();
            Debug.Log("シーン入力：有効化");
            Input.Enable();
        }

        /// <summary>
        /// Per-scene guard, so only the first ChangeScene or ReturnScene call starts
        /// ChangeSceneExec; Initialize clears it when the scene starts.
        /// </summary>
        private bool IsChangeScene;
        private IEnumerator Initialize() {
            IsChangeScene = false;
            yield return OnOpen();
        }

        
        public void ChangeScene(string name)
        {
            if (IsChangeScene == false)
            {
                IsChangeScene = true;
                StartCoroutine(ChangeSceneExec(name));
            }
        }

        public bool ReturnScene() {
            if (IsChangeScene == false) {
                IsChangeScene = true;
                StartCoroutine(ChangeSceneExec(string.Empty, isReturn:true));
                return true;
            }
            return false;
        }
        
        private IEnumerator ChangeSceneExec(string name, bool isReturn=false)
        {
            // Input is switched off before the frame wait and OnClose, so no submit, cancel or
            // select callback runs while the scene is closing.
            Debug.Log("シーン入力：無効化");
            // シーン入力無効
            Input.Disable();
            yield return new WaitForEndOfFrame();
            yield return OnClose();

            if (isReturn) {
                // A return goes through Core.ReturnScene, which takes its target from the history,
                // so the empty name is never loaded.
                Core.I.ReturnScene();
            }
            else {
                Core.I.ChangeScene(name);
            }
        }
        
        /// <summary>
        /// Input callbacks do nothing by default; subclasses override the ones they need, and these
        /// fire only while Input is enabled.
        /// </summary>
        public virtual void OnSubmit(UnityEngine.InputSystem.InputAction.CallbackContext context) {
        }

        public virtual void OnCancel(UnityEngine.InputSystem.InputAction.CallbackContext context) {
        }
        
        public virtual void OnSelect(UnityEngine.InputSystem.InputAction.CallbackContext context) {
        }
        
        // サブクラスは以下を実装する
        protected abstract IEnumerator OnOpen();
        protected abstract IEnumerator OnStart();
        protected abstract IEnumerator OnClose();
    }
}
