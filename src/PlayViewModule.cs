/*
 * In-game overlay with a score label and pause controls. Pausing swaps the pause button for Home
 * and Continue and dispatches GamePause. Continue starts a countdown, kept in CoroutineManager
 * under COUNTDOWN_TIME, that re-creates itself on each step until it reaches zero. It then
 * restores the controls and dispatches GamePlaying. While the view is active, FlyAwayEvent
 * payloads become the score text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayViewModule : EventObserver,Module, ViewModule
{
    private GameObject m_gameobject;
	private WaftingScoreController m_waftingScoreController;
    //积分显示
	private UILabel ScoreLabel;
    private GameObject PauseSprite;
    private GameObject HomeSprite;
    private GameObject ContinueSprite;
    private GameObject TimeLabel;
    /// <summary>
    /// Seconds counted down after Continue; reset to 3 on each Continue click.
    /// </summary>
    private float m_CountDownTime = 3;

    public PlayViewModule()
    {
    } 
	
    public GameObject OnCreate()
    {      
        m_gameobject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/PlayUI")) as GameObject;
       var t_dic = ViewTools.collectAllGameObjects(m_gameobject);
       ScoreLabel = t_dic["ScoreLabel"].GetComponent<UILabel>();
       PauseSprite = t_dic["PauseSprite"];
       HomeSprite = t_dic["HomeSprite"];
       ContinueSprite = t_dic["ContinueSprite"];
       TimeLabel = t_dic["TimeLabel"];
       UIEventListener.Get(PauseSprite).onClick = PauseClickHandler;
       UIEventListener.Get(HomeSprite).onClick = HomeClickHandler;
       UIEventListener.Get(ContinueSprite).onClick = ContinueClickHandler;
        return m_gameobject;
       
    }

    public void OnOpen()
    {
        // Every opening starts in the unpaused layout with an empty score.
        PauseSprite.SetActive(true);
        HomeSprite.SetActive(false);
        ContinueSprite.SetActive(false);
        TimeLabel.SetActive(false);
        ScoreLabel.text = string.Empty;
    }

    public void OnClose()
    {
    }

    public string GetName()
    {
        return ViewNames.PLAY_VIEW;
    }

    void PauseClickHandler(GameObject obj)
    {
        TimeLabel.SetActive(false);
        PauseSprite.SetActive(false);
        HomeSprite.SetActive(true);
        ContinueSprite.SetActive(true);
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventNames.GamePause));
    }

    void HomeClickHandler(GameObject obj)
    {
        // A countdown still running must not continue the game that Home ends.
        CoroutineManager.DestroyCoroutine(CoroutineManagerType.COUNTDOWN_TIME);
        Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.PLAY_VIEW);
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventNames.GameOver));
    }

    void ContinueClickHandler(GameObject obj)
    {
        // Continue is hidden so a second click cannot start another countdown, and Home stays
        // visible while the countdown runs.
        HomeSprite.SetActive(true);
        ContinueSprite.SetActive(false);
        TimeLabel.SetActive(true);
        TimeLabel.GetComponent<UILabel>().text = string.Empty;
        m_CountDownTime = 3;
        CoroutineManager.CreateCoroutine(CoroutineManagerType.COUNTDOWN_TIME, CountDownTime());
    }

    /// <summary>
    /// Each step waits about one frame, subtracts that frame's deltaTime, and then either schedules
    /// a fresh step under the same key or finishes. The label shows one decimal, so 2.96 left reads
    /// "3.0" and 1.04 reads "1.0".
    /// </summary>
    IEnumerator CountDownTime()
    {
        yield return new WaitForSeconds(Time.deltaTime);
        m_CountDownTime -= Time.deltaTime;
        if (m_CountDownTime > 0)
        {
            CoroutineManager.CreateCoroutine(CoroutineManagerType.COUNTDOWN_TIME, CountDownTime());
        }
        else
        {
            // Clamped so the final label reads "0.0" rather than a negative value.
            m_CountDownTime = 0;
            ContinueGame();
        }
        string unpausedTimeStr = string.Format("{0:0.0}", m_CountDownTime);
        TimeLabel.GetComponent<UILabel>().text = unpausedTimeStr + string.Empty;
    }

    void ContinueGame()
    {
        // Clears the countdown entry so no leftover step runs after play resumes.
        CoroutineManager.DestroyCoroutine(CoroutineManagerType.COUNTDOWN_TIME);
        PauseSprite.SetActive(true);
        HomeSprite.SetActive(false);
        ContinueSprite.SetActive(false);
        TimeLabel.SetActive(false);
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventNames.GamePlaying));
    }

    public void SubscribeEvents(EventSystem eventSystem)
    {
		eventSystem.SubscribeEvent((int)EventNames.FlyAwayEvent,this);
    }

    public void HandleEvent(EventObject eventObject)
    {
		// Score events that arrive while the view is hidden are dropped.
		if(m_gameobject == null || !m_gameobject.activeSelf)
        {
            return;
        }

        switch (eventObject.m_eventId)
        {
		    case (int)EventNames.FlyAwayEvent:
			    if (ScoreLabel != null)
			    {
				    // The payload must be a boxed int score.
				    ScoreLabel.text = (int)eventObject.m_eventObject + string.Empty; 
		        }
                break;
            default:
                break;
        }
    }

	private void DestroyWafting()
	{
		m_waftingScoreController.Refresh();
	}

	private void CreateWafting(WaftingScoreData data)
	{
		m_waftingScoreController.SetData(data);
	}
}
