/*
 * Serializable struct carrying one progress value for a trigger.
 */
using System;
using UnityEngine;
[Serializable]
public struct Trigger_ProgressData
{
    public float progress;
}
