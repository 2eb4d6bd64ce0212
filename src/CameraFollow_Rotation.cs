/*
 * Switches the camera to following both position and rotation on entry by sending
 * Camera_PosRotFollow on ChangeCameraFollowType.
 */
using UnityEngine;

public class CameraFollow_Rotation : BaseTriggerBox
{
    public override void Initialize()
    {
        base.Initialize();
    }

    public override void TriggerEnter(Ball ball)
    {
        EventDispatcher.Instance.InvokeTrigger(EventNameList.ChangeCameraFollowType, CameraFollowType.Camera_PosRotFollow);
    }
}
