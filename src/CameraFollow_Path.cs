/*
 * Hands the camera a path to follow when the ball enters: the box sends itself on
 * CameraPathFollow, so listeners can read its "model" child in _path and the speed loaded into
 * data.
 */
using UnityEngine;

public class CameraFollow_Path : BaseTriggerBox
{
    [HideInInspector]
    public Transform _path;
    public CameraFollowType endActiveFollowType;
    public Trigger_CameraFollowData data;

    public override void Read(string info)
    {
        data = JsonUtility.FromJson<Trigger_CameraFollowData>(info);
    }

    public override string Write()
    {
        return JsonUtility.ToJson(data);
    }

    [System.Serializable]
    public struct Trigger_CameraFollowData
    {
        public float m_speed;
    }

    public override void Initialize ()
    {
        base.Initialize();
        // Null when no direct child is named "model".
        _path = transform.Find("model");
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override void TriggerEnter(Ball ball)
    {
        EventDispatcher.Instance.InvokeTrigger(EventNameList.CameraPathFollow, this);
    }
}
