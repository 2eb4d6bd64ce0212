/*
 * Builds the share panel from its prefab and wires its close button to close the panel through the
 * view manager by its SHARE name, while the open, close and event hooks do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Share panel opened from the result screen; its close button hides it again.
/// </summary>
public class ShareViewModule : EventObserver, Module, ViewModule
{
    private GameObject m_gameobject;

    public string GetName()
    {
        return ViewNames.SHARE;
    }

    public GameObject OnCreate()
    {
        m_gameobject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/ShareUI")) as GameObject;
        Dictionary<string, GameObject> t_dic = ViewTools.collectAllGameObjects(m_gameobject);
        // The button is found by name among the panel's collected objects, so the prefab needs a
        // child called ShareCloseButton.
        ViewTools.subscribeButtonEvent(t_dic["ShareCloseButton"], new EventDelegate(CloseButtonClick));
        return m_gameobject;
    }

    public void OnOpen()
    {
    }

    public void OnClose()
    {
    }

    void CloseButtonClick()
    {
        Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.SHARE);
    }

    public void SubscribeEvents(EventSystem eventSystem)
    {
    }

    public void HandleEvent(EventObject eventObject)
    {
    }
}
