/*
 * Start screen that shows a star count and best score supplied through SetData, plus localized
 * text on HandleLabel. Clicking HandleSprite replaces this view with the play view and dispatches
 * GameRestart. Clicking Opition dispatches ReportModify with a fixed ReportData and closes this
 * view. Language changes are handled once the view exists, whether or not it is visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameStartViewModule : EventObserver, Module, ViewModule,ILanguage
{
	private GameObject m_gameobject;
    private GameObject HandleSprite;
    private UILabel starNum;
    private GameObject Opition;
	private UILabel HandleLabel;
	private UILabel ScoreHighNum;
    private GameStartData m_data;
    public GameStartViewModule()
    {
    }

    public string GetName()
    {
        return ViewNames.GAME_START_VIEW;
    }

    public GameObject OnCreate()
    {
        // MainUI now holds the newer start screen (GameNewStartViewModule); this older screen has its own.
        m_gameobject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/GameStartUI")) as GameObject;
        Dictionary<string, GameObject> t_dic = ViewTools.collectAllGameObjects(m_gameobject);
        Opition = t_dic["Opition"];
        HandleSprite = t_dic["HandleSprite"];
        starNum = t_dic["starNum"].GetComponent<UILabel>();
        UIEventListener.Get(HandleSprite).onClick = HandleSpriteClick;
        ViewTools.subscribeButtonEvent(Opition.gameObject, new EventDelegate(OpitionSpriteClick));
        HandleLabel = t_dic["HandleLabel"].GetComponent<UILabel>();
        ScoreHighNum = t_dic["ScoreHighNum"].GetComponent<UILabel>();
        return m_gameobject;
    }

	public void OnOpen()
    {
		// Refreshes the text first, so a language change made while the view was closed shows on
		// opening.
		OnLanguageChange();
        // The star count stays empty until SetData runs after opening.
        starNum.text = string.Empty;
    }

    public void OnClose()
    {
    }

    /// <summary>
    /// Needs OnCreate to have run first, since it writes to labels bound there.
    /// </summary>
    public void SetData(GameStartData data)
    {
        m_data = data;
        starNum.text = data.starNum.ToString();
        ScoreHighNum.text = data.highScore.ToString();
    }

    public void SubscribeEvents(EventSystem eventSystem)
    {
		eventSystem.SubscribeEvent((int)EventNames.ChangeLanguage,this);
    }

    public void HandleEvent(EventObject eventObject)
    {
        if (m_gameobject == null)
        {
            return;
        }

        switch (eventObject.m_eventId)
        {
			case (int)EventNames.ChangeLanguage:
				LanguageType lt = (LanguageType)eventObject.m_eventObject;
				OnLanguageChange();
				break;
            default:
                break;
        }
    }

    void HandleSpriteClick(GameObject obj)
    {
        // GameRestart is dispatched only after PLAY_VIEW is already open.
        Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.GAME_START_VIEW);
        Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.PLAY_VIEW);
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventNames.GameRestart));
    }

    void OpitionSpriteClick()
    {
        // The values are fixed: score and best are 10, there are five stars, and it is not a new
        // best.
        ReportData data = new ReportData();
        data.bestScore = 10;
        data.score = 10;
        data.starNum = 5;
        data.isBest = false;
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventNames.ReportModify, data));
        Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.GAME_START_VIEW);
    }

	public void OnLanguageChange()
	{
		SetHandleLabel();
	}

	private void SetHandleLabel()
	{
		// The null check lets OnLanguageChange run before OnCreate without throwing.
		if (HandleLabel != null)
		{
			HandleLabel.text = LanguageManager.GetInfoByID(17);
		}
	}
}
