/*
 * Declares mapping a distance to a percent, playing by percent, and a debug play by distance.
 */
using UnityEngine;

public interface IDistancePlayer  
{
    float GetPercent(float distance);
    void PlayByPercent(float percent);
    void DebugPlay(float distance);
}
