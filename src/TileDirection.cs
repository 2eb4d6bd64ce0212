/*
 * Enumerates six axis directions, left, right, up, down, forward and backward, numbered 0 to 5.
 */
using UnityEngine;

public enum TileDirection
{
    Left,
    Right,
    Up,
    Down,
    Forward,
    Backward
}
