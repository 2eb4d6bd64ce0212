/*
 * Forces a camera move on entry by sending itself on CameraForceMoveOpen. Outside trigger-test
 * mode it first looks up readedData by data.CameraPosIndex, and an unknown index keeps the
 * previous readedData.
 */
using UnityEngine;

public class TriggerMoveCamera : BaseTriggerBox
{
    [Tooltip("移动相机参数")]
    public Trigger_MoveCameraData data;

    public MoveCameraData readedData;

    public override void Read(string info)
    {
        data = JsonUtility.FromJson<Trigger_MoveCameraData>(info);
    }

    public override string Write()
    {
        return JsonUtility.ToJson(data);
    }


    public override void TriggerEnter(Ball ball)
    {
        base.TriggerEnter(ball);
        if (!GameLauncher._gameLancher.isTestTrigger)
        {
            if (GameDataModule.m_ListMoveCameraData.ContainsKey(data.CameraPosIndex))
            {
                readedData = GameDataModule.m_ListMoveCameraData[data.CameraPosIndex];
            }
        }


        EventDispatcher.Instance.InvokeTrigger(EventNameList.CameraForceMoveOpen, this);
    }
}
