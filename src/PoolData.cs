/*
 * Serializable pool entry naming a prefab, an audio file and an auto-despawn delay, where 0 turns
 * automatic return off.
 */
using System;
using UnityEngine;


[System.Serializable]
public struct PoolData
{
    [Tooltip("预设名")]
    public string objName;
    [Tooltip("声音文件名")]
    public string audioName;
    [Tooltip("自动回收时间，不自动回收填0")]
    public float autoDespanTime;
}
