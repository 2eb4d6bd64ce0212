using UnityEngine;

namespace com.ootii.Cameras
{
    /// <summary>
    /// Event delegate for an apply motor event
    /// </summary>
    public delegate void CameraMotorEvent(CameraMotor rMotor);

    /// <summary>
    /// Event delegate for update events
    /// </summary>
    public delegate void CameraUpdateEvent(float rDeltaTime, int rUpdateCount, BaseCameraRig rCamera);

}
