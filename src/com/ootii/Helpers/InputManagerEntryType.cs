using UnityEngine;

namespace com.ootii.Helpers
{
    /// <summary>
    /// Different type of entries that are supported by the input manager
    /// </summary>
    public enum InputManagerEntryType
    {
        /// <summary>
        /// KEY_MOUSE_BUTTON is 0, so unset entries default to key or button input.
        /// </summary>
        KEY_MOUSE_BUTTON,
        MOUSE_MOVEMENT,
        JOYSTICK_AXIS
    }
}
