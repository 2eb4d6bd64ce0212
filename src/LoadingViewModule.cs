/*
 * Loading screen whose fill sprite and percent label follow RefreshLoading events carrying a float
 * progress. OnOpen resets both to zero, and updates that arrive while the screen is inactive are
 * dropped.
 */
using UnityEngine;

public class LoadingViewModule : EventObserver,Module, ViewModule
{
    private GameObject m_gameobject;
    private UISprite LoadingSprite;
    private UILabel LoadPercentLabel;

    public LoadingViewModule()
    {
    }
    public GameObject OnCreate()
    {
        m_gameobject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/LoadingUI")) as GameObject;
        var t_dic = ViewTools.collectAllGameObjects(m_gameobject);
        LoadPercentLabel = t_dic["LoadPercentLabel"].GetComponent<UILabel>();
        LoadingSprite = t_dic["LoadingSprite"].GetComponent<UISprite>();
        return m_gameobject;
    }

    public void OnOpen()
    {
        LoadingSprite.fillAmount = 0;
        LoadPercentLabel.text = "0%";
    }

    public void OnClose()
    {

    }
    public string GetName()
    {
        return ViewNames.LOADING_VIEW;
    }
    public void SubscribeEvents(EventSystem eventSystem)
    {
        eventSystem.SubscribeEvent((int)EventNames.RefreshLoading, this);
    }
    public void HandleEvent(EventObject eventObject)
    {
        if (m_gameobject == null || !m_gameobject.activeSelf)
        {
            return;
        }

        switch (eventObject.m_eventId)
        {
            case (int)EventNames.RefreshLoading:
                // The payload must be a boxed float where 1 means complete. For example, 0.5 fills
                // half the sprite and shows "50%".
                float percent = (float)eventObject.m_eventObject;
                LoadingSprite.fillAmount = percent;
                // Default float formatting is used, so a fractional value keeps its decimals:
                // 0.125 shows "12.5%".
                LoadPercentLabel.text = percent * 100f + "%";
                break;
            default:
                break;
        }
    }
}
