using System;
using UnityEngine;

namespace com.ootii.Actors
{
    /// <summary>
    /// Event handle for receiving controller move events
    /// </summary>
    /// <param name="rController">Controller receiving the event</param>
    /// <param name="rFinalPosition">Position the controller moved to</param>
    /// <param name="rFinalRotation">Rotation the controller moved to</param>
    public delegate void ControllerMoveDelegate(ICharacterController rController, ref Vector3 rFinalPosition, ref Quaternion rFinalRotation);

    /// <summary>
    /// Event handler for controller late updates
    /// </summary>
    /// <param name="rController">Controller receiving the event</param>
    /// <param name="rDeltaTime">Update delta time</param>
    /// <param name="rUpdateIndex">Index of the current update</param>
    public delegate void ControllerLateUpdateDelegate(ICharacterController rController, float rDeltaTime, int rUpdateIndex);
}
