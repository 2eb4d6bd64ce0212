/*
 * Enumerates two bounce kinds for audio, DEFAULT as 0 and DRUM as 1.
 */
namespace User.Audio
{
    public enum BounceType
    {
        DEFAULT,
        DRUM
    }
}
