using System;
using UnityEngine;

/// <summary>
/// One camera move, a row of Resources/Config/MoveCameraData keyed by index. In Fixed mode the
/// speeds are tween durations and lookAtPos is the end rotation; otherwise lookAtPos is the point
/// looked at, relative to the ball.
/// </summary>
[Serializable]
public struct MoveCameraData
{
    public int index;
    public float moveSpeed;
    public float rotateSpeed;
    /// <summary> Duration of the idle camera's swing. </summary>
    public float idleDuration;
    /// <summary> Wait after the start tap before the game switches to play. </summary>
    public float idleDelay;
    public Vector3 toPos;
    public Vector3 lookAtPos;
}
