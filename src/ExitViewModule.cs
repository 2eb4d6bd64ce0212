/*
 * Shows a quit confirmation. OnCreate instantiates the EndUI prefab, caches its prompt and button
 * labels, and binds Yes to quitting the application and Cancel to closing this view. Each OnOpen
 * replays the QuitBack tween from the start and refreshes the three texts from LanguageManager. A
 * language-change event also refreshes them while the panel exists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Description: 退出界面模块
/// </summary>
public class ExitViewModule : EventObserver, Module, ViewModule, ILanguage
{
    private GameObject m_gameObject;                                                    // 当前界面的GameObject
    private Dictionary<string, GameObject> m_gameobjectDic;                              // 存储子控件

    GameObject YesButton;                                                               // 确认按钮控件
    GameObject CancelButton;                                                            // 取消按钮控件

    UILabel m_endGameTxt;                                                               // 退出游戏的提示信息
    UILabel m_yesLabel;                                                                 // 确定按钮的文字
    UILabel m_cancelLabel;                                                              // 取消按钮的文字

    /// <summary>
    /// Holds only the QuitBack tweener added in OnCreate; PlayTween loops over every entry.
    /// </summary>
    private List<UITweener> m_uitweens = new List<UITweener>();

    #region ViewModule 成员

    public GameObject OnCreate()
    {
        m_gameObject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/EndUI")) as GameObject;       // 游戏退出界面                                                         // 游戏退出提示界面
        m_gameobjectDic = ViewTools.collectAllGameObjects(m_gameObject);                                                  // 收集所有子控件

        YesButton = m_gameobjectDic["YesButton"];
        CancelButton = m_gameobjectDic["CancelButton"];

        m_endGameTxt = m_gameobjectDic["EndGameTxt"].GetComponent<UILabel>();
        m_yesLabel = m_gameobjectDic["YesTxt"].GetComponent<UILabel>();
        m_cancelLabel = m_gameobjectDic["CancelTxt"].GetComponent<UILabel>();

        ViewTools.subscribeButtonEvent(YesButton.gameObject, new EventDelegate(YesButtonClick));
        ViewTools.subscribeButtonEvent(CancelButton.gameObject, new EventDelegate(CancelButtonClick));

        m_uitweens.Add(m_gameobjectDic["QuitBack"].GetComponent<UITweener>());

        return m_gameObject;
    }

    public string GetName()
    {
        return ViewNames.EXIT_VIEW;
    }

    #endregion ViewModule 成员

    #region 生命周期

    public void OnOpen()
    {
        // The tween replay comes first, then all three texts are reloaded for the current language
        // on every open.
        PlayTween(true);
        OnLanguageChange();
    }

    public void OnClose()
    {
    }
    #endregion 生命周期

    #region 侦听广播

    public void SubscribeEvents(EventSystem eventSystem)
    {
        eventSystem.SubscribeEvent(EventNames.CHANGE_LANGUANGE, this);
    }

    public void HandleEvent(EventObject eventObject)
    {
        // Events that arrive before OnCreate are ignored.
        if (m_gameObject == null)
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

    #endregion 侦听广播

    #region BottonEvent

    private void YesButtonClick()
    {
        // Ends the player; Unity ignores Application.Quit when running in the editor.
        Application.Quit();
    }

    private void CancelButtonClick()
    {
        Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.EXIT_VIEW);
    }

    #endregion BottonEvent

    #region 设置语言

    private void SetEndTheGameLabel()
    {
        // The null checks let OnLanguageChange run before OnCreate without throwing. The texts use
        // IDs 10, 11 and 12 from GeneralViewLabelID.
        if (m_endGameTxt != null)
        {
            m_endGameTxt.text = LanguageManager.GetInfoByID((int)GeneralViewLabelID.ID_10);
        }
    }

    private void SetYesLabel()
    {
        if (m_yesLabel != null)
        {
            m_yesLabel.text = LanguageManager.GetInfoByID((int)GeneralViewLabelID.ID_11);
        }
    }

    private void SetCancelLabel()
    {
        if (m_cancelLabel != null)
        {
            m_cancelLabel.text = LanguageManager.GetInfoByID((int)GeneralViewLabelID.ID_12);
        }
    }

    public void OnLanguageChange()
    {
        SetEndTheGameLabel();
        SetYesLabel();
        SetCancelLabel();
    }
    #endregion 设置语言

    /// <summary>
    /// Rewinds each tweener before playing it. true plays forward and false plays in reverse;
    /// OnOpen passes true.
    /// </summary>
    private void PlayTween(bool playerForward)
    {
        for (int i = 0; i < m_uitweens.Count; i++)
        {
            m_uitweens[i].ResetToBeginning();
            if (playerForward)
            {
                m_uitweens[i].PlayForward();
            }
            else
            {
                m_uitweens[i].PlayReverse();
            }
        }
    }
}
