/*
 * Pairs the scene object a floating label follows with the text it shows.
 */
using UnityEngine;

public class WaftingScoreData 
{
    public GameObject m_target;
    public string m_text;
    
    public WaftingScoreData(GameObject target,string text)
    {
        m_target=target;
        m_text=text;
    }
}
