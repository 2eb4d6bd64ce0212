/*
 * Declares mapping a time to a percent, playing by percent, and a debug play by time.
 */
using UnityEngine;
public interface ITimePlayer   
{
    float GetPercent(float time);
    void PlayByPercent(float percent);
    void DebugPlay(float time);
}
