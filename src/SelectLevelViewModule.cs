using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Level select screen: shows the current level's name and stars, steps between levels and starts
/// the chosen one. The start screen behind it shows the chosen level's scene.
/// </summary>
public class SelectLevelViewModule : EventObserver, Module, ViewModule, ILanguage
{
    private GameObject m_gameobject;
    private UILabel LevelName;
    private GameObject LeftButton;
    private GameObject RightButton;
    private GameObject StartButton;
    // Star slots: slot i shows when the level has more than i stars, its light when the best run took
    // more than i.
    private List<GameObject> listStar = new List<GameObject>();
    private List<GameObject> listStarLight = new List<GameObject>();

    public string GetName()
    {
        return ViewNames.SELECT_VIEW;
    }

    public GameObject OnCreate()
    {
        m_gameobject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/SelectLevelUI")) as GameObject;
        Dictionary<string, GameObject> t_dic = ViewTools.collectAllGameObjects(m_gameobject);
        LevelName = t_dic["SelectLevelName"].GetComponent<UILabel>();
        LeftButton = t_dic["SelectLeftButton"];
        RightButton = t_dic["SelectRightButton"];
        StartButton = t_dic["SelectStartButton"];
        for (int i = 0; i < 5; i++)
        {
            listStar.Add(t_dic[string.Format("SelectStar{0}", i)]);
            listStarLight.Add(t_dic[string.Format("SelectStarLight{0}", i)]);
        }
        UIEventListener.Get(LeftButton).onClick = LeftButtonClick;
        UIEventListener.Get(RightButton).onClick = RightButtonClick;
        UIEventListener.Get(StartButton).onClick = StartButtonClick;
        return m_gameobject;
    }

    public void OnOpen()
    {
        Refresh();
    }

    public void OnClose()
    {
    }

    /// <summary>
    /// Moves to the level after the current one. On the last level it stays, and the start screen
    /// rebuilds the current scene (its showcase model went when the level started).
    /// </summary>
    public void SelectNextLevel()
    {
        if (!ChangeLevel(1))
        {
            Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject(EventNames.CREATELEVEL_NOTCHANGE, SelectLevelManager.GetSelectLevelDataModule.CurLevelId));
        }
    }

    void LeftButtonClick(GameObject go)
    {
        ChangeLevel(-1);
    }

    void RightButtonClick(GameObject go)
    {
        ChangeLevel(1);
    }

    // Only ids with scene data are levels; the start screen swaps its scene on CREATELEVEL.
    bool ChangeLevel(int step)
    {
        SelectLevelDataModule t_module = SelectLevelManager.GetSelectLevelDataModule;
        int id = t_module.CurLevelId + step;
        if (!GameDataModule.m_LevelDataDic.ContainsKey(id))
        {
            return false;
        }
        t_module.CurLevelId = id;
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject(EventNames.CREATELEVEL, id));
        Refresh();
        return true;
    }

    void StartButtonClick(GameObject go)
    {
        Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.SELECT_VIEW);
        // Event 14 removes the start screen's showcase model; the scene stays for the level.
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject(14, null));
        GameLauncher._gameLancher.CreateGameController();
        Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.TEST_VIEW);
        Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.GAMEPLAYING_VIEW);
    }

    void Refresh()
    {
        if (m_gameobject == null)
        {
            return;
        }
        SelectLevelDataModule t_module = SelectLevelManager.GetSelectLevelDataModule;
        SelectLevelData levelData = t_module.GetLevelDataByCurId();
        OnLanguageChange();
        for (int i = 0; i < listStar.Count; i++)
        {
            listStar[i].SetActive(i < levelData.LevelStar);
            listStarLight[i].SetActive(i < levelData.levelBestStar);
        }
        LeftButton.SetActive(GameDataModule.m_LevelDataDic.ContainsKey(t_module.CurLevelId - 1));
        RightButton.SetActive(GameDataModule.m_LevelDataDic.ContainsKey(t_module.CurLevelId + 1));
    }

    public void OnLanguageChange()
    {
        // Level names are language entries numbered from 27.
        LevelName.text = LanguageManager.GetInfoByID(27 + SelectLevelManager.GetSelectLevelDataModule.CurLevelId - 1);
    }

    public void SubscribeEvents(EventSystem eventSystem)
    {
        eventSystem.SubscribeEvent(EventNames.CHANGE_LANGUANGE, this);
    }

    public void HandleEvent(EventObject eventObject)
    {
        if (m_gameobject == null)
        {
            return;
        }
        switch (eventObject.m_eventId)
        {
            case EventNames.CHANGE_LANGUANGE:
                OnLanguageChange();
                break;
            default:
                break;
        }
    }
}
