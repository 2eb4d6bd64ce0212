/*
 * Enumerates three tile display modes, hidden, normal and lightened, with HideMode as the default
 * 0.
 */
using UnityEngine;

public enum TileModeStatus
{
    HideMode,
    NormalMode,
    LightenMode
}
