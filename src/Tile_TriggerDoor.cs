/*
 * Serializable door data: a key id and mount name shown in the Inspector, plus three positions
 * hidden from it.
 */
using UnityEngine;
[System.Serializable]
public struct Tile_TriggerDoor
{
    [HideInInspector]
    public Vector3 collisionPos;
    [HideInInspector]
    public Vector3 checkPos;
    [HideInInspector]
    public Vector3 keyPos;
    public int iKeyId;
    public string mountName;
}
