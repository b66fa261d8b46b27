/*
 * Creates one persistent root object before the first scene loads, builds the app object, footer,
 * save data and sound manager on it, and then runs scene changes one at a time. ChangeScene and
 * ReturnScene start ChangeSceneCoroutine, which calls the App hooks in the order OnBeforeSceneEnd,
 * OnPreSceneStart, scene load, OnSceneStart, and keeps a back-stack in SceneHistoryList.
 * coChangeScene works as the lock: it is non-null while a change runs. The save and load methods
 * move App.gameData and App.gameSetting through one SaveData object under two keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Cymemex.Framework {
    
public class Core : SingletonMonoBehaviour<Core>
{
    /// <summary>
    /// Runs once before the first scene loads, so Core and its Awake setup exist before any scene's
    /// Start. It instantiates the prefab at Resources path "Core" and renames the instance to drop
    /// the "(Clone)" suffix that Instantiate adds.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void Init() {
        var go = Instantiate(Resources.Load<GameObject>("Core"));
        go.name = "Core";
    }
    public AppMain App { get; set; }
    
    [SerializeField]
    private int frame;

    [SerializeField]
    private AppMain appPrefab = null;
    [SerializeField]
    private Footer footerPrefab = null;
    [SerializeField] 
    private GameObject mainLoopProfilingCanvas = null;

    public ISoundManager Sound { get; private set; }
    public IAudioClipCacher AudioClipCacher { get; private set; }
    public LoadingTransition loadingTransition { get; private set; } = null;

    private Footer footerCtrl = null;
    /// <summary>
    /// Handle of the running scene-change coroutine; CanChangeScene reads it as the lock, and it is
    /// cleared at the end of ChangeSceneCoroutine or by StopChangeScene.
    /// </summary>
    private Coroutine coChangeScene = null;
    public string CurrentSceneName { get; private set; }
    /// <summary>
    /// Back-stack of scene names: entries are pushed and trimmed only in ChangeSceneCoroutine, and
    /// ReturnScene reads the last one.
    /// </summary>
    public List<string> SceneHistoryList = new List<string>();
    public string PreSceneName = "";
    
    public bool CanChangeScene {
        get { return coChangeScene == null; }
    }

    public bool IsChangeScene { get; private set; }

    public Cymemex.Switch.Account Account { get; private set; }
    
    private Cymemex.Switch.SaveData saveData = null;
    private const string SAVE_KEY_GAME_DATA = "gamedata";
    private const string SAVE_KEY_GAME_SETTING = "gsetting";

    void Awake()
    {
        // Turns off output through Debug.unityLogger, so the Log call below and later Debug.Log
        // calls print nothing unless logging is switched back on elsewhere.
        Debug.unityLogger.logEnabled = false;
        Debug.unityLogger.Log("Core", "Awake");
        // When checkInstance returns false, the rest of setup is skipped, so this object neither
        // persists nor builds any services.
        if (checkInstance() == false) {
            return;
        }
        
        DontDestroyOnLoad(gameObject);
        CurrentSceneName = SceneManager.GetActiveScene().name;

        if(loadingTransition == null) {
            loadingTransition = gameObject.GetComponentInChildren<LoadingTransition>();
        }

        if (GetComponent<Cymemex.Framework.DebugScreen>() == null) {
            gameObject.AddComponent<Cymemex.Framework.DebugScreen>();
        }

        // Uses the serialized prefab when it is set, otherwise a bare AppMain on a new child
        // object, so App is non-null after Awake either way.
        if (App == null && appPrefab != null) {
            App = gameObject.InstantiateAsChild<AppMain>(appPrefab);
        }
        else if (App == null && appPrefab==null) {
            App = gameObject.AddNewGameObject("AppMainDummy").AddComponent<AppMain>();
        }

        if (footerCtrl == null && footerPrefab!=null) {
            footerCtrl = gameObject.InstantiateAsChild<Footer>(footerPrefab);
        }

        if (saveData == null) {
            saveData = new Cymemex.Switch.SaveData();
            // Account is passed as it stands at this point in Awake.
            saveData.Initialize(Account);
        }

        if (Sound == null) {
            // Reuses a SoundManager already under this object, or adds one. Setup builds its
            // tracks before the manager is exposed through Sound and AudioClipCacher.
            SoundManager sm = gameObject.GetComponentInChildren<SoundManager>();
            if (sm == null)
            {
                sm = gameObject.AddNewGameObject("SoundManager").AddComponent<SoundManager>();
            }
            sm.Setup();
            Sound = sm;
            AudioClipCacher = sm;
        }
        
        QualitySettings.vSyncCount = 1;
        Application.targetFrameRate = 60;

        SceneHistoryList = new List<string>();
        SceneHistoryList.Clear();
        coChangeScene = null;
    }

    void Start()
    {
        frame = 0;
        // The first scene was loaded by the engine rather than by ChangeSceneCoroutine, so null is
        // passed as its name.
        StartCoroutine(App.OnSceneStart(null));
    }
    
    void Update()
    {
        frame++;
        // Wraps to 0 before the increment can overflow, so frame counts Update calls modulo
        // int.MaxValue.
        if (frame == int.MaxValue)
        {
            frame = 0;
        }
    }
    
    /// <summary>
    /// The footer calls do nothing when no footer prefab was assigned, because footerCtrl then
    /// stays null.
    /// </summary>
    public void ShowFooter(AppDefine.FOOTER_TYPE type, Action complete_callback = null)
    {
        footerCtrl?.Show(type, complete_callback);
    }
    
    public void HideFooter()
    {
        footerCtrl?.Hide();
    }

    public void ChangeFooter(AppDefine.FOOTER_TYPE type, Action complete_callback = null)
    {
        footerCtrl?.Change(type, complete_callback);
    }

    /// <summary>
    /// While another change is running, this returns false without queuing anything, and the caller
    /// has to retry.
    /// </summary>
    public bool ChangeScene(string name)
    {
        if (CanChangeScene)
        {
            coChangeScene = StartCoroutine(ChangeSceneCoroutine(name));
            return true;
        }
        else
        {
            return false;
        }
    }

    public void ReturnScene() {
        if (CanChangeScene == false) {
            return;
        }
        // Goes back to the latest history entry, or to "Title" when the history is empty.
        var sceneName = SceneHistoryList.Count > 0 ? SceneHistoryList[SceneHistoryList.Count - 1] : "Title";
        ChangeScene(sceneName);
    }

    public void StopChangeScene()
    {
        // Stops the change wherever it is paused and reopens the lock; IsChangeScene is left
        // unchanged here.
        if (coChangeScene != null)
        {
            StopCoroutine(coChangeScene);
        }

        coChangeScene = null;
    }

    private IEnumerator ChangeSceneCoroutine(string sceneName)
    {
        Debug.Log("Core.ChangeSceneCoroutine:" + sceneName);

        IsChangeScene = true;
        App.OnBeforeSceneEnd(sceneName);
        PreSceneName = CurrentSceneName;
        // シーン履歴追加
        var idx = SceneHistoryList.FindLastIndex(x => x.Equals(sceneName));
        // Example: with history [Title, Menu] while in Battle, changing to Shop pushes Battle,
        // giving [Title, Menu, Battle]. Changing to Menu instead finds Menu at index 1 and removes
        // it and everything after it, giving [Title]. So moving to a scene already in the history
        // acts as going back.
        if (idx >= 0 && idx < SceneHistoryList.Count) {
            SceneHistoryList.RemoveRange(idx, SceneHistoryList.Count - idx);
        }
        else {
            SceneHistoryList.Add(CurrentSceneName);
        }

        var mode = LoadSceneMode.Single;
        
        GC.Collect();
        yield return StartCoroutine(App.OnPreSceneStart(sceneName));
        
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName, mode);
        // Holding activation makes the load stop at progress 0.9. The loop waits for that point,
        // then activation is allowed and the yield waits for the scene switch to finish.
        async.allowSceneActivation = false;
        do
        {
            yield return new WaitForEndOfFrame();
        } while (async.progress < 0.9f);
        async.allowSceneActivation = true;
        yield return async;
        
        // Runs after the old scene is gone, so its assets are no longer referenced and can be
        // released.
        yield return Resources.UnloadUnusedAssets();
        GC.Collect();
        
        // The name is updated only once the new scene is active, so OnPreSceneStart still sees the
        // old CurrentSceneName.
        CurrentSceneName = sceneName;
        yield return StartCoroutine(App.OnSceneStart(sceneName));
        // The lock opens only after App.OnSceneStart has completed.
        coChangeScene = null;

        IsChangeScene = false;
    }

    public void SetTransitionExclusiveMode(bool is_on) {
        loadingTransition.SetExclusiveMode(is_on);
    }
    /// <summary>
    /// The bool overloads map to a duration: 0 when immediate, otherwise 0.3.
    /// </summary>
    public IEnumerator TransitionOut(bool is_immediate = false)
    {
        yield return StartCoroutine(loadingTransition.Open(is_immediate ? 0 : 0.3f));
    }

    public IEnumerator TransitionOut(float duration)
    {
        yield return StartCoroutine(loadingTransition.Open(duration));
    }

    public IEnumerator TransitionIn(bool is_immediate = false)
    {
        yield return StartCoroutine(loadingTransition.Close(is_immediate ? 0 : 0.3f));
    }
    public IEnumerator TransitionIn(float duration)
    {
        yield return StartCoroutine(loadingTransition.Close(duration));
    }
    
    public void SaveSysData(bool is_force = false) {
                    
        // The setting is written into saveData on every call, but Save and Apply run only when it
        // is dirty or is_force is true. Both save methods share one saveData, so either Save
        // writes both keys as they currently stand.
        saveData.SetClass(SAVE_KEY_GAME_SETTING, App.gameSetting);
        Debug.unityLogger.Log("Core", "SaveData[GameSetting](" + is_force + ") " + App.gameSetting.isDirty);
        if (App.gameSetting.isDirty || is_force) {
            saveData.Save();
            App.gameSetting.Apply();
        }
    }

    public void SaveData(bool is_force = false) {
        saveData.SetClass(SAVE_KEY_GAME_DATA, App.gameData);
        Debug.unityLogger.Log("Core", "SaveData[GameData]("+is_force+") " + App.gameData.isDirty);
        if (App.gameData.isDirty || is_force) {
            saveData.Save();
            App.gameData.Apply();
        }
    }
    public void LoadData() {
        Debug.unityLogger.Log("Core", "LoadData");
        // A new GameData, and a GameSetting built from Localize.Language.Get(), are passed as
        // GetClass's second argument; the log compares that setting's language with the loaded
        // one.
        App.gameData = saveData.GetClass(SAVE_KEY_GAME_DATA, new Alriria.GameData());
        Alriria.GameSetting setting_on_null =  new Alriria.GameSetting(Localize.Language.Get());
        App.gameSetting= saveData.GetClass(SAVE_KEY_GAME_SETTING, setting_on_null);
        Debug.Log($"Lang = {setting_on_null.Language} -> {App.gameSetting.Language}");
        // Copies the loaded language into AppMain's static currentLanguage.
        AppMain.currentLanguage = App.gameSetting.Language;
    }
}
}
