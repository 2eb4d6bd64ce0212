/*
 * Turns open-view events into calls on ViewModuleManager. SubscribeEvents must run first and
 * registers for four event ids on the shared EventSystem. HandleEvent then opens the matching view
 * and, for the game start and report views, passes the event payload to the module's SetData.
 * GameStartData and ReportData are those payloads.
 */
using UnityEngine;

public class ViewsMessageController : EventObserver {
    public void SubscribeEvents()
    {
        EventSystem eventSystem = Singleton<EventSystem>.GetSingleton();
        eventSystem.SubscribeEvent(EventID.EVENT_OPENGAMESTARTVIEW, this);
        eventSystem.SubscribeEvent(EventID.EVENT_OPENREPORTVIEW, this);
        eventSystem.SubscribeEvent(EventID.EVENT_OPENLOADINGVIEW, this);
        eventSystem.SubscribeEvent(EventID.EVENT_OPENSELEVIEW, this);
    }
    public void HandleEvent(EventObject eventObject)
    {
        switch (eventObject.m_eventId)
        {
            case EventID.EVENT_OPENGAMESTARTVIEW:
                ViewModuleManager.GetSingleton().OpenView(ViewNames.GAME_START_VIEW);
                // The payload is cast with as, so a payload of another type, or none, reaches
                // SetData as null.
                ViewModuleManager.GetSingleton().GetViewModule<GameNewStartViewModule>(ViewNames.GAME_START_VIEW).SetData(eventObject.m_eventObject as GameStartData);
                break;
            case EventID.EVENT_OPENREPORTVIEW:
                ViewModuleManager.GetSingleton().OpenView(ViewNames.REPORT_VIEW);
                ViewModuleManager.GetSingleton().GetViewModule<ReportViewModule>(ViewNames.REPORT_VIEW).SetData(eventObject.m_eventObject as ReportData);
                break;
            case EventID.EVENT_OPENLOADINGVIEW:
                ViewModuleManager.GetSingleton().OpenView(ViewNames.LOADING_VIEW);
                break;
            case EventID.EVENT_OPENSELEVIEW:
                ViewModuleManager.GetSingleton().OpenView(ViewNames.SELECT_VIEW);
                break;
            // Any other id is ignored.
            default:
                break;
        }
    }
}

public class GameStartData
{
    public int starNum;
    public int highScore;
    public bool isOpenMusic;
    public bool isOpenSound;
    public GameStartData(int _starNum,int _highScore,bool _IsOpenMusic,bool _IsOpenSound)
    {
        starNum=_starNum;
        highScore = _highScore;
        isOpenMusic = _IsOpenMusic;
        isOpenSound = _IsOpenSound;
    }
}

/// <summary>
/// Has no constructor; callers fill the fields directly.
/// </summary>
public class ReportData 
{
    public int score;
    public int bestScore;
    public int starNum;
    public bool isBest;
}
