using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene and camera-move tables, and the keys held in the current run (by key id): a key is
/// taken at its trigger and used at its door; the held keys are dropped when a run starts.
/// </summary>
public class GameDataModule : Module
{
    public static Dictionary<int, SceneData> m_LevelDataDic = new Dictionary<int, SceneData>();
    public static Dictionary<int, MoveCameraData> m_ListMoveCameraData = new Dictionary<int, MoveCameraData>();

    private List<Trigger_KeyData> m_keys = new List<Trigger_KeyData>();

    public string GetName()
    {
        return DataNames.GameDataModule;
    }

    /// <summary>
    /// Loads Config/SceneData (by levelId) and Config/MoveCameraData (by index).
    /// </summary>
    public static void InitGameData()
    {
        m_LevelDataDic.Clear();
        foreach (string row in LocalModels.LocalBean.ReadRows("Config/SceneData") ?? new List<string>())
        {
            SceneData data = JsonUtility.FromJson<SceneData>(row);
            m_LevelDataDic[data.levelId] = data;
        }
        m_ListMoveCameraData.Clear();
        foreach (string row in LocalModels.LocalBean.ReadRows("Config/MoveCameraData") ?? new List<string>())
        {
            MoveCameraData data = JsonUtility.FromJson<MoveCameraData>(row);
            m_ListMoveCameraData[data.index] = data;
        }
    }

    public static SceneData GetSceneDataByLevelID(int levelId)
    {
        return m_LevelDataDic[levelId];
    }

    public bool HasKey(Trigger_KeyData key)
    {
        return m_keys.Exists(k => k.iKeyId == key.iKeyId);
    }

    public void GetKey(Trigger_KeyData key)
    {
        if (!HasKey(key))
        {
            m_keys.Add(key);
            RefreshKey(key);
        }
    }

    public void UseKey(Trigger_KeyData key)
    {
        if (HasKey(key))
        {
            m_keys.RemoveAll(k => k.iKeyId == key.iKeyId);
            RefreshKey(key);
        }
    }

    private void RefreshKey(Trigger_KeyData key)
    {
        KeyModuleData data = new KeyModuleData { listData = new List<Trigger_KeyData>(m_keys), currData = key };
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject(EventNames.RefreshKeyEvent, data));
    }

    public void SubscribeEvents(EventSystem eventSystem)
    {
        eventSystem.SubscribeEvent((int)LocalMessageType.CC_Game_Start, this);
    }

    public void HandleEvent(EventObject eventObject)
    {
        if (eventObject.m_eventId == (int)LocalMessageType.CC_Game_Start)
        {
            m_keys.Clear();
        }
    }
}
