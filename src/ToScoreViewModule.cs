/*
 * Shows a prompt asking the player to rate the app in the store. OnCreate instantiates the prefab,
 * and Load finds its named children, binds four text labels to language ids and hooks both
 * buttons. OnOpen and every language-change event then rewrite those labels through
 * LanguageManager. The accept button closes the view and opens the store page, while the refuse
 * button only closes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToScoreViewModule : EventObserver, Module, ViewModule,ILanguage
{
    /// <summary>
    /// Ties one label to a language id so its text can be fetched again whenever the language
    /// changes.
    /// </summary>
    private class LanguageLabel
    {
        public int m_id;
        public UILabel m_label;
        public void SetLanguageType()
        {
            m_label.text = LanguageManager.GetInfoByID(m_id);
        }
    }

    private GameObject m_gameObject;
    private GameObject m_goto;//转到应用商店评分
    private GameObject m_goout;

    private string m_urlPath = "https://play.google.com/store/apps/details?id=com.privifen.MrDash";
    List<LanguageLabel> m_languageLabels = new List<LanguageLabel>();

    #region Module接口实现
    public GameObject OnCreate()
    {
        m_gameObject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/gradeUI")) as GameObject;
        Load();
        return m_gameObject;
    }

    public string GetName()
    {
        return ViewNames.TOSCORE;
    }
    #endregion

    #region ViewModule接口实现
    /// <summary>
    /// 当界面打开时
    /// </summary>
    public void OnOpen()
    {
        // Texts are set on every open, so the labels are filled even when no language event has
        // arrived yet.
        OnLanguageChange();
    }
    /// <summary>
    /// 当界面关闭时
    /// </summary>
    public void OnClose()
    {

    }
    #endregion

    #region EventObserver接口实现
    public void SubscribeEvents(EventSystem eventSystem)
    {
        eventSystem.SubscribeEvent(EventID.EVENT_CHANGELANGUAGE, this);
    }

    public void HandleEvent(EventObject eventObject)
    {
        // Events that arrive before OnCreate are ignored, since the labels are only bound in Load.
        if (m_gameObject == null)
        {
            return;
        }
        switch (eventObject.m_eventId)
        {
            case EventID.EVENT_CHANGELANGUAGE:
                OnLanguageChange();
                break;
        }
    }
    #endregion
    void Load()
    {
        // Each lookup below throws if the prefab lacks a child with that name.
        Dictionary<string, GameObject> go = ViewTools.collectAllGameObjects(m_gameObject);
        m_goto = go["gotobutton"] as GameObject;
        m_goout = go["refusebutton"] as GameObject;

        m_languageLabels.Add(new LanguageLabel()
        {
            m_label = go["txt1"].GetComponent<UILabel>(),
            m_id = 18
        });
        m_languageLabels.Add(new LanguageLabel()
        {
            m_label = go["txt2"].GetComponent<UILabel>(),
            m_id = 19
        });
        m_languageLabels.Add(new LanguageLabel()
        {
            m_label = go["refuseLabel"].GetComponent<UILabel>(),
            m_id = 20
        });
        m_languageLabels.Add(new LanguageLabel()
        {
            m_label = go["gotolabel"].GetComponent<UILabel>(),
            m_id = 21
        });

        UIEventListener.Get(m_goto).onClick = OnClickGotoButton;
        UIEventListener.Get(m_goout).onClick = OnClickGooutButton;
    }


    public void OpenURL()
    {
        Application.OpenURL(m_urlPath);
    }

    private void OnClickGotoButton(GameObject obj)
    {
        ViewModuleManager.GetSingleton().CloseView(ViewNames.TOSCORE);
        OpenURL();
    }

    private void OnClickGooutButton(GameObject obj)
    {
        ViewModuleManager.GetSingleton().CloseView(ViewNames.TOSCORE);
    }

    public void OnLanguageChange()
    {
        for (int i = 0; i < m_languageLabels.Count; i++)
        {
            m_languageLabels[i].SetLanguageType();
        }        
    }

}
