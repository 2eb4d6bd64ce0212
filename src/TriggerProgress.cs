using UnityEngine;

/// <summary>
/// Marks how far through the level (0..1) the ball is when it passes; GameController stores it.
/// </summary>
public class TriggerProgress : BaseTriggerBox
{
    public Trigger_ProgressData data;

    public override void Read(string info)
    {
        data = JsonUtility.FromJson<Trigger_ProgressData>(info);
    }

    public override string Write()
    {
        return JsonUtility.ToJson(data);
    }

    public override void TriggerEnter(Ball ball)
    {
        EventDispatcher.Instance.InvokeTrigger(EventNameList.PathProgress, data.progress);
    }
}
