/// <summary>
/// Enumerates seven named categories, from AUDIO to GAMESTART, numbered 0 to 6 in declaration
/// order.
/// </summary>
public enum CoroutineManagerType
{
    AUDIO,
    SHAREVIEWMODULE,
    RESET_BUTTON,
    COUNTDOWN_TIME,
    FALLING_BLOCK,
    DEATH_VIEW,
    GAMESTART
}
