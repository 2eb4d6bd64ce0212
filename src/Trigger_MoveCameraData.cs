using System;
using UnityEngine;
[Serializable]
public struct Trigger_MoveCameraData
{
    /// <summary> 相机移动参数索引. </summary>
    [Tooltip("相机移动参数索引")]
    public int CameraPosIndex;
    
    /// <summary> 相机跟随方式. </summary>
    [Tooltip("相机跟随方式")]
    public Trigger_MoveCameraType moveType;

    /// <summary> 出生点会直接修改相机位置. </summary>
    [Tooltip("出生点会直接修改相机位置")]
    public bool isSpawnPoint;
}

/// <summary>
/// Fixed is 0, so moveType on a new trigger defaults to Fixed.
/// </summary>
public enum Trigger_MoveCameraType
{
    Fixed,
    FixedBall,
    Follow,
    Idle,
    TurnOnly
}
