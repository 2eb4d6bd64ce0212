using System.Collections.Generic;
using System.Linq;
using LocalModels;
using LocalModels.Bean;

/// <summary>
/// The level table, the chosen level and each level's play record. A run's record starts afresh
/// when the game switches to play (CC_Game_Start) and its stars are kept when it ends (CC_Game_End).
/// </summary>
public class SelectLevelDataModule : Module
{
    private Dictionary<int, LevelConfig_Levels_levelTable> m_levelTables;
    private Dictionary<int, SelectLevelData> m_levelDatas = new Dictionary<int, SelectLevelData>();

    /// <summary>
    /// The chosen level's id; the first level until one is chosen.
    /// </summary>
    public int CurLevelId { get; set; }

    public string GetName()
    {
        return DataNames.SelectLevelDataModule;
    }

    /// <summary>
    /// Loads the level table once; later calls keep the tables and the play records.
    /// </summary>
    public void InitLevelData()
    {
        if (m_levelTables != null)
        {
            return;
        }
        m_levelTables = LocalBean.Load<LevelConfig_Levels_levelTable>(new LevelConfig_Levels_levelTableBuilder());
        foreach (LevelConfig_Levels_levelTable table in m_levelTables.Values)
        {
            m_levelDatas[table.id] = new SelectLevelData(table);
        }
        if (!m_levelTables.ContainsKey(CurLevelId) && m_levelTables.Count > 0)
        {
            CurLevelId = m_levelTables.Keys.Min();
        }
    }

    public LevelConfig_Levels_levelTable GetLevelTableById(int id)
    {
        return m_levelTables[id];
    }

    public SelectLevelData GetLevelDataByCurId()
    {
        return m_levelDatas[CurLevelId];
    }

    public void SubscribeEvents(EventSystem eventSystem)
    {
        eventSystem.SubscribeEvent((int)LocalMessageType.CC_Game_Start, this);
        eventSystem.SubscribeEvent((int)LocalMessageType.CC_Game_End, this);
    }

    public void HandleEvent(EventObject eventObject)
    {
        SelectLevelData levelData;
        if (!m_levelDatas.TryGetValue(CurLevelId, out levelData))
        {
            return;
        }
        switch (eventObject.m_eventId)
        {
            case (int)LocalMessageType.CC_Game_Start:
                levelData.StartRun();
                break;
            case (int)LocalMessageType.CC_Game_End:
                levelData.EndRun();
                break;
        }
    }
}
