/*
 * Result screen. SetData fills in the score, best score and star count, replays every active scale
 * tween in the hierarchy, and refreshes the localized labels. It then shows either the new-best
 * text with its particle effect or the plain score text. Restart closes this view, dispatches
 * GameRestart and opens the play view. Home returns to the start view, and Share opens the share
 * view on top. ChangeLanguage events re-run the label setters once the view exists.
 */
using UnityEngine;

public class ReportViewModule : EventObserver, Module, ViewModule , ILanguage
{
    private GameObject m_gameobject;
    public GameObject Score;
    private GameObject newbest;
    public UILabel ScoreNumber;
    private UILabel BestNumber;
    private UISprite Restart;
    private UISprite HomePageButton;
    private UISprite HomepageIcon;
    private GameObject m_effectlihuaUI;
    private UILabel m_bestLabel;
    private UILabel m_shareButtonLabel;
    private UILabel starNum;

    public ReportViewModule()
    {
    }

    public GameObject OnCreate()
    {
        m_gameobject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/ScoreUI")) as GameObject;
        var t_dic = ViewTools.collectAllGameObjects(m_gameobject);
        Score = t_dic["Score"];
        newbest = t_dic["newbest"];
		ScoreNumber = t_dic["ScoreNumber"].GetComponent<UILabel>();
		BestNumber = t_dic["BestNumber"].GetComponent<UILabel>();
        Restart = t_dic["Restart"].GetComponent<UISprite>();
        HomePageButton = t_dic["HomePageButton"].GetComponent<UISprite>();
        HomepageIcon = t_dic["HomepageIcon"].GetComponent<UISprite>();
        m_effectlihuaUI = t_dic["Effect_lihua"];
        m_bestLabel = t_dic["Best"].GetComponent<UILabel>();
        m_shareButtonLabel = t_dic["ShareButtonLabel"].GetComponent<UILabel>();
        starNum = t_dic["starNum"].GetComponent<UILabel>();
        ViewTools.subscribeButtonEvent(Restart.gameObject, new EventDelegate(onClickRestart));
        ViewTools.subscribeButtonEvent(HomePageButton.gameObject, new EventDelegate(onClickHomePage));
		ViewTools.subscribeButtonEvent( t_dic["ShareButton"], new EventDelegate(OnClickShare));
        return m_gameobject;
    }

    public void OnOpen()
    {
        // Clears the star count until SetData supplies one.
        starNum.text = string.Empty;
    }

    public void OnClose()
    {
    }

    public string GetName()
    {
        return ViewNames.REPORT_VIEW;
    }

    /// <summary>
    /// Needs OnCreate to have run first, since it writes to objects bound there.
    /// </summary>
    public void SetData(ReportData data)
    {
        ScoreNumber.text = data.score.ToString();
        BestNumber.text = data.bestScore.ToString();
        starNum.text = data.starNum.ToString();
        // GetComponentsInChildren without includeInactive skips inactive objects, so tweens under
        // hidden children are not replayed here.
        TweenScale[] tweenScales = m_gameobject.GetComponentsInChildren<TweenScale>();
        for (int i = 0; i < tweenScales.Length; i++)
        {
            // Resetting first makes each result replay its pop-in from the start.
            tweenScales[i].ResetToBeginning();
            tweenScales[i].PlayForward();
        }


        OnLanguageChange();
        // newbest and Score are alternatives, and exactly one of them is shown.
        if (data.isBest)
        {
            ParticleSystemTool.Play(m_effectlihuaUI);
            newbest.SetActive(true);
            Score.SetActive(false);
        }
        else
        {
            newbest.SetActive(false);
            Score.SetActive(true);
            // The effect is turned off for a normal result, so one left from an earlier best does
            // not stay visible.
            m_effectlihuaUI.SetActive(false);
        }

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

    // 重新开始游戏
    public void onClickRestart()
    {
        Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.REPORT_VIEW);
        // Unlike on the start screen, GameRestart is dispatched here before PLAY_VIEW is opened.
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventNames.GameRestart));
        Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.PLAY_VIEW);
    }
    // 返回首页
    void onClickHomePage()
    {
        Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.REPORT_VIEW);
        Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.GAME_START_VIEW);
    }

	public void OnClickShare()
	{
		// The report view stays open, so the share view appears over it.
		Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.SHARE);
	}

    private void SetNewbestLabel()
    {
        if (newbest != null)
        {
            // The newbest and Score objects must each carry a UILabel for these setters to work.
            newbest.GetComponent<UILabel>().text = LanguageManager.GetInfoByID(5);
        }
    }

    private void SetBestLabel()
    {
        if(m_bestLabel != null)
        {
            m_bestLabel.text = LanguageManager.GetInfoByID(6);
        }
    }

    private void SetScoreLabel()
    {
		if (Score != null)
        {
			Score.GetComponent<UILabel>().text = LanguageManager.GetInfoByID(7);
        }

    }

	private void SetShareButtonLabel()
	{
		// There is no null check here, so this relies on OnCreate having run.
		m_shareButtonLabel.text = LanguageManager.GetInfoByID(23);
	}

    public void OnLanguageChange()
    {
        SetNewbestLabel();
        SetBestLabel();
        SetScoreLabel();
		SetShareButtonLabel();
    }
}
