using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// In-game layer opened when a level starts or restarts: the ball waits until the player taps,
/// then CameraMainStart lets the camera start the run. It stays open during play.
/// </summary>
public class TestViewModule : EventObserver, Module, ViewModule
{
    private GameObject m_gameobject;
    private GameObject TapStart;
    private bool m_waitTap;

    public string GetName()
    {
        return ViewNames.TEST_VIEW;
    }

    public GameObject OnCreate()
    {
        m_gameobject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/TestUI")) as GameObject;
        Dictionary<string, GameObject> t_dic = ViewTools.collectAllGameObjects(m_gameobject);
        TapStart = t_dic["TapStart"];
        UIEventListener.Get(TapStart).onClick = TapStartClick;
        return m_gameobject;
    }

    public void OnOpen()
    {
        TapStart.SetActive(true);
        m_waitTap = true;
        CoroutineManager.CreateCoroutine(CoroutineManagerType.GAMESTART, WaitTap());
    }

    public void OnClose()
    {
        m_waitTap = false;
    }

    // A tap anywhere on the screen starts the run, as the full-screen TapStart layer would take it.
    IEnumerator WaitTap()
    {
        while (m_waitTap)
        {
            yield return null;
            if (m_waitTap && Input.GetMouseButtonDown(0))
            {
                StartRun();
            }
        }
    }

    void TapStartClick(GameObject go)
    {
        if (m_waitTap)
        {
            StartRun();
        }
    }

    // Only the first tap after opening counts; later taps belong to the game.
    void StartRun()
    {
        m_waitTap = false;
        TapStart.SetActive(false);
        EventDispatcher.Instance.InvokeTrigger(EventNameList.CameraMainStart, null);
    }

    public void SubscribeEvents(EventSystem eventSystem)
    {
    }

    public void HandleEvent(EventObject eventObject)
    {
    }
}
