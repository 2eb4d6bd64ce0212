/*
 * Enumerates six turn directions, RIGHT first as default 0, then LEFT, UP, DOWN, FRONT and BACK.
 */
using UnityEngine;

public enum TurnDirection
{
    RIGHT,
    LEFT,
    UP,
    DOWN,
    FRONT,
    BACK

}
