using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Settings dialog with the music and sound switches. The switch state lives in the start
/// screen's GameStartData, handed over by SetData after the view opens.
/// </summary>
public class SettingViewModule : EventObserver, Module, ViewModule
{
    private GameObject m_gameobject;
    private GameObject MusicOn;
    private GameObject MusicOff;
    private GameObject SoundOn;
    private GameObject SoundOff;
    private GameStartData m_data;

    public string GetName()
    {
        return ViewNames.SETTING;
    }

    public GameObject OnCreate()
    {
        m_gameobject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/SettingUI")) as GameObject;
        Dictionary<string, GameObject> t_dic = ViewTools.collectAllGameObjects(m_gameobject);
        MusicOn = t_dic["MusicOn"];
        MusicOff = t_dic["MusicOff"];
        SoundOn = t_dic["SoundOn"];
        SoundOff = t_dic["SoundOff"];
        UIEventListener.Get(t_dic["MusicButton"]).onClick = MusicButtonClick;
        UIEventListener.Get(t_dic["SoundButton"]).onClick = SoundButtonClick;
        ViewTools.subscribeButtonEvent(t_dic["SettingCloseButton"], new EventDelegate(CloseButtonClick));
        return m_gameobject;
    }

    public void OnOpen()
    {
    }

    public void OnClose()
    {
    }

    public void SetData(GameStartData data)
    {
        m_data = data;
        RefreshSwitch();
    }

    void RefreshSwitch()
    {
        MusicOn.SetActive(m_data.isOpenMusic);
        MusicOff.SetActive(!m_data.isOpenMusic);
        SoundOn.SetActive(m_data.isOpenSound);
        SoundOff.SetActive(!m_data.isOpenSound);
    }

    // Off mutes the source: the music keeps its time (the chart follows it) but is not heard.
    void MusicButtonClick(GameObject go)
    {
        m_data.isOpenMusic = !m_data.isOpenMusic;
        MusicController.BgAudioSource.mute = !m_data.isOpenMusic;
        RefreshSwitch();
    }

    // Sound effects play as one-shots on their own source.
    void SoundButtonClick(GameObject go)
    {
        m_data.isOpenSound = !m_data.isOpenSound;
        MusicController.BgMusicSource.mute = !m_data.isOpenSound;
        RefreshSwitch();
    }

    void CloseButtonClick()
    {
        Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.SETTING);
    }

    public void SubscribeEvents(EventSystem eventSystem)
    {
    }

    public void HandleEvent(EventObject eventObject)
    {
    }
}
