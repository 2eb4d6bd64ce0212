using UnityEngine;

public static class FloatAnim
{
    /// <summary>
    /// Advances timer by Time.deltaTime; p is timer / length in 0..1. Returns true once timer has
    /// reached length. With clamp the timer stops at length, so a finished timer stays finished
    /// until its owner sets it back (CameraManager starts its timers at length to keep them idle).
    /// </summary>
    public static bool AnimElapsed(ref float timer, float length, out float p, bool clamp)
    {
        timer += Time.deltaTime;
        if (clamp && timer > length)
        {
            timer = length;
        }
        p = length > 0f ? Mathf.Clamp01(timer / length) : 1f;
        return timer >= length;
    }
}
