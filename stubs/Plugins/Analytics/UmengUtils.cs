// Stand-in for the Umeng analytics SDK wrapper: logs each event with Debug.Log and keeps a list of what was sent.
using System.Collections.Generic;
using UnityEngine;

public class UmengUtils
{
    public static UmengUtils m_builder = new UmengUtils();

    public List<string> SentEvents = new List<string>();

    public void StartLevel(int levelId)
    {
        Send("StartLevel " + levelId);
    }

    public void FinishLevel(int levelId)
    {
        Send("FinishLevel " + levelId);
    }

    public void FailLevel(int levelId)
    {
        Send("FailLevel " + levelId);
    }

    public void SendMessageByID(GAEventType type, string value)
    {
        Send(type + " " + value);
    }

    private void Send(string evt)
    {
        SentEvents.Add(evt);
        Debug.Log("[Umeng] " + evt);
    }
}
