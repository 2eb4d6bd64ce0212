/*
 * Serializable struct carrying a single guide identifier for a trigger.
 */
using System;
using UnityEngine;
[Serializable]
public struct TriggerGuideData
{
    public int iGuideID;
}
