/*
 * Serializable struct carrying a single key identifier for a trigger.
 */
using UnityEngine;
[System.Serializable]
public struct Trigger_KeyData
{
    public int iKeyId;
}
