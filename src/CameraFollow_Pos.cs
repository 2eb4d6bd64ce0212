/*
 * Switches the camera to position-only following on entry by sending Camera_PosFollow on
 * ChangeCameraFollowType.
 */
using UnityEngine;

public class CameraFollow_Pos : BaseTriggerBox
{
    public override void Initialize()
    {
        base.Initialize();
    }

    public override void TriggerEnter(Ball ball)
    {
        EventDispatcher.Instance.InvokeTrigger(EventNameList.ChangeCameraFollowType, CameraFollowType.Camera_PosFollow);
    }
}
