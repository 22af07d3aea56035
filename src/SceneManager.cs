/*
 * Keeps one persistent scene switcher that runs a per-frame state machine. Reset collects garbage.
 * Preload waits for the screen fader and then starts an async load. Load waits for that load and
 * fades in. Unload frees unused assets and waits for the fade. Postload records the new scene. Run
 * waits until a different scene is requested, then fades out and returns to Reset. SwitchScene
 * only records the requested name; the transition itself happens over later Update calls.
 */
using UnityEngine;
using System;


public class SceneManager : MonoBehaviour
{
    private enum SceneState : int
    {
        Reset = 0,
        Preload,
        Load,
        Unload,
        Postload,
        Ready,
        Run,
        /// <summary>
        /// Count is not a state; it sizes the handler table.
        /// </summary>
        Count
    }

    private delegate void UpdateDelegate();
    private UpdateDelegate[] updateDelegates;
    private static SceneManager _Instance;

    public string FirstScene = string.Empty;
    public ScreenFader ScreenFader;

    private string currentSceneName;
    private string nextSceneName;
    private AsyncOperation resourceUnloadTask;
    private AsyncOperation sceneLoadTask;
    private SceneState sceneState;

    public static void SwitchScene(string nextSceneName)
    {
        // The request is ignored when no instance exists or the requested scene is already
        // current.
        if (_Instance != null && _Instance.currentSceneName != nextSceneName)
        {
            _Instance.nextSceneName = nextSceneName;
        }
    }

    protected void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        _Instance = this;

        updateDelegates = new UpdateDelegate[(int)SceneState.Count];
        updateDelegates[(int)SceneState.Reset] = new UpdateDelegate(UpdateSceneReset);
        updateDelegates[(int)SceneState.Preload] = new UpdateDelegate(UpdateScenePreload);
        updateDelegates[(int)SceneState.Load] = new UpdateDelegate(UpdateSceneLoad);
        updateDelegates[(int)SceneState.Unload] = new UpdateDelegate(UpdateSceneUnload);
        updateDelegates[(int)SceneState.Postload] = new UpdateDelegate(UpdateScenePostload);
        updateDelegates[(int)SceneState.Ready] = new UpdateDelegate(UpdateSceneReady);
        updateDelegates[(int)SceneState.Run] = new UpdateDelegate(UpdateSceneRun);

        // Seeding the next name with FirstScene makes the first pass of the state machine load it.
        nextSceneName = FirstScene;
        sceneState = SceneState.Reset;

        // Integer division: a 1080-pixel-high screen gives size 540, which is one world unit per
        // pixel.
        this.GetComponent<Camera>().orthographicSize = (Screen.height / 2);
    }

    protected void OnDestroy()
    {

        if (updateDelegates != null)
        {
            for (int i = 0; i < (int)SceneState.Count; ++i)
            {
                updateDelegates[i] = null;
            }

            updateDelegates = null;
        }

        if (_Instance != null)
        {
            _Instance = null;
        }
    }

    protected void OnDisable()
    {

    }

    protected void OnEnable()
    {

    }

    protected void Start()
    {
    }

    protected void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        // Only one state handler runs per frame, so a full switch takes several frames.
        if(this.updateDelegates[(int)sceneState] != null)
        {
            this.updateDelegates[(int)sceneState]();
        }
    }

    void UpdateSceneReset()
    {
        System.GC.Collect();
        sceneState = SceneState.Preload;
    }

    void UpdateScenePreload()
    {
        if (this.ScreenFader.IsInTransition)
        {
            return;
        }

        // The fader must finish its fade-out before loading begins.
        this.sceneLoadTask = Application.LoadLevelAsync(nextSceneName);
        this.sceneState = SceneState.Load;
    }

    void UpdateSceneLoad()
    {
        if (this.sceneLoadTask.isDone)
        {
            this.ScreenFader.StartScene();
            this.sceneState = SceneState.Unload;
        }
        else
        {
            // do nothing
        }
    }

    void UpdateSceneUnload()
    {
        // The first Unload frame starts the asset unload. Later frames wait for it and for the
        // fade-in before moving on.
        if (this.resourceUnloadTask == null)
        {
            this.resourceUnloadTask = Resources.UnloadUnusedAssets();
        }
        else if (this.resourceUnloadTask.isDone)
        {
            if (!this.ScreenFader.IsInTransition)
            {
                this.resourceUnloadTask = null;
                this.sceneState = SceneState.Postload;
            }
        }
    }

    void UpdateScenePostload()
    {
        currentSceneName = nextSceneName;
        sceneState = SceneState.Ready;
    }

    void UpdateSceneReady()
    {
        sceneState = SceneState.Run;
    }

    void UpdateSceneRun()
    {
        // A new request is only noticed here, once the current scene is fully running.
        if (currentSceneName != nextSceneName)
        {
            this.ScreenFader.EndScene();
            sceneState = SceneState.Reset;
        }
    }
}
