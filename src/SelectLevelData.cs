using System.Collections.Generic;
using UnityEngine;
using LocalModels.Bean;

/// <summary>
/// A level's play record: the current run's stars, progress and collected items, and the best
/// progress and stars over all runs, kept for the select and start screens.
/// </summary>
public class SelectLevelData
{
    private LevelConfig_Levels_levelTable m_table;
    private int m_collect;
    // Elements the ball has passed this run.
    private List<BaseElement> m_overElements = new List<BaseElement>();

    /// <summary> Stars held this run (collected items, at most LevelStar). </summary>
    public int levelTempStar;
    /// <summary> Progress of this run along the level, 0 to 1. </summary>
    public float levelTempProgress;
    /// <summary> Whether this run's progress beat every earlier run. </summary>
    public bool isBestProgress;
    public float levelBestProgress;
    public int levelBestStar;

    public SelectLevelData(LevelConfig_Levels_levelTable table)
    {
        m_table = table;
    }

    public int LevelID
    {
        get { return m_table.id; }
    }

    public int LevelStar
    {
        get { return m_table.levelStar; }
    }

    public string TileMapName
    {
        get { return m_table.tileMapName; }
    }

    public void StartRun()
    {
        m_collect = 0;
        levelTempStar = 0;
        levelTempProgress = 0;
        isBestProgress = false;
        m_overElements.Clear();
    }

    public void EndRun()
    {
        levelBestStar = Mathf.Max(levelBestStar, levelTempStar);
    }

    public void OverElement(BaseElement element)
    {
        if (element != null && !m_overElements.Contains(element))
        {
            m_overElements.Add(element);
        }
    }

    public void SetPathProgress(float progress)
    {
        levelTempProgress = Mathf.Clamp01(progress);
        if (levelTempProgress > levelBestProgress)
        {
            levelBestProgress = levelTempProgress;
            isBestProgress = true;
        }
    }

    /// <summary>
    /// Adds (or with a negative count takes away) collected items and shows the stars they make.
    /// </summary>
    public void SetCollect(int count)
    {
        m_collect = Mathf.Max(0, m_collect + count);
        levelTempStar = Mathf.Min(m_collect, LevelStar);
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject(EventNames.RefreshDiamond, levelTempStar));
    }

    public int GetCollect()
    {
        return m_collect;
    }
}
