/*
 * Enumerates two visibility states, with ShowTile as the default value 0.
 */
using UnityEngine;

public enum TileShowStatus
{
    ShowTile,
    HideTile
}
