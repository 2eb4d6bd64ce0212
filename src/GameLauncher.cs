using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The scene's first object: builds the app, shows loading while the config tables load, then the
/// start screen. It also creates the GameController when a level starts.
/// </summary>
public class GameLauncher : MonoBehaviour
{
    public static GameLauncher _gameLancher;

    [Tooltip("谱面文件名，为空时不加载谱面")]
    public string midiTxtName = string.Empty;
    public bool isAutoMove = false;
    public bool isNewCamerMode = false;
    public bool isTestTrigger = false;
    [Tooltip("3D界面相机")]
    public Camera UI3DCamera;

    /// <summary>
    /// Levels played (won or lost) since launch.
    /// </summary>
    public int battleCount;

    private GameApp m_gameApp;
    private ViewsMessageController m_viewsMessageController;

    void Awake()
    {
        _gameLancher = this;
        // Found by name by MusicController: AudioSource plays the music, MusicSource the effects.
        new GameObject("AudioSource").AddComponent<AudioSource>();
        new GameObject("MusicSource").AddComponent<AudioSource>();
        if (UI3DCamera == null)
        {
            UI3DCamera = new GameObject("UI3DCamera").AddComponent<Camera>();
        }

        if (midiTxtName != string.Empty)
        {
            gameObject.AddComponent<MidiDataController>();
        }
        m_gameApp = new GameApp();
        m_gameApp.Starup();
        m_viewsMessageController = new ViewsMessageController();
        m_viewsMessageController.SubscribeEvents();
    }

    void Start()
    {
        StartCoroutine(LoadGame());
    }

    void Update()
    {
        // The phone's back key asks whether to quit.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.EXIT_VIEW);
        }
    }

    /// <summary>
    /// Loads one table a frame, reporting progress 0..1 to the loading view, then swaps it for the
    /// start screen.
    /// </summary>
    IEnumerator LoadGame()
    {
        EventSystem eventSystem = Singleton<EventSystem>.GetSingleton();
        eventSystem.DispatchEvent(new EventObject(EventID.EVENT_OPENLOADINGVIEW));
        LanguageDataModule languageModule = Singleton<DataModuleManager>.GetSingleton().GetDataModule<LanguageDataModule>(DataNames.LanguageDataModule);
        List<Action> loadSteps = new List<Action>
        {
            () => languageModule.LoadLanguage(languageModule.CurLanguage),
            () => SelectLevelManager.GetSelectLevelDataModule.InitLevelData(),
            GameDataModule.InitGameData,
        };
        for (int i = 0; i < loadSteps.Count; i++)
        {
            eventSystem.DispatchEvent(new EventObject(EventNames.RefreshLoading, (float)i / loadSteps.Count));
            yield return null;
            loadSteps[i]();
        }
        eventSystem.DispatchEvent(new EventObject(EventNames.RefreshLoading, 1f));
        yield return null;

        Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.LOADING_VIEW);
        eventSystem.DispatchEvent(new EventObject(EventID.EVENT_OPENGAMESTARTVIEW, new GameStartData(0, 0, true, true)));
    }

    /// <summary>
    /// Its Awake builds the ball, camera and map of the current level.
    /// </summary>
    public GameController CreateGameController()
    {
        return new GameObject("GameController").AddComponent<GameController>();
    }

    public void setBattleCount()
    {
        battleCount++;
    }
}
