/*
 * Hands floating score labels out in turn from a fixed list, reusing the oldest once all have been
 * used.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaftingScoreController : MonoBehaviour
{
    public int m_currentIndex = 0;
    public List<WaftingScoreScript> m_waftingScores = new List<WaftingScoreScript>();

    public WaftingScoreScript GetWaftingScoreByIndex(int index)
    {
        return m_waftingScores[index];
    }

    public void SetData(WaftingScoreData data)
    {
        // Wraps round: with three labels, the fourth call reuses label 0. The list needs at least
        // one entry, or the indexing throws.
        if(m_currentIndex >= m_waftingScores.Count)
        {
            m_currentIndex = 0;
        }
        m_waftingScores[m_currentIndex].SetData(data);
        m_currentIndex++; 
    }

    public void Refresh()
    {
        // Closes every label but leaves m_currentIndex, so the next SetData continues from where
        // it was.
        for(int i = 0; i < m_waftingScores.Count; i++)
        {
            m_waftingScores[i].SwitchType(WaftingScoreScript.WaftingScoreType.CLOSE);
        }
    }
}
