/*
 * Declares adding and removing a trigger listener, plus the callback run when the trigger plays.
 */
using UnityEngine;
public interface ITriggerPlayer
{

    void AddTriggerListener();
    void RemoveTriggerListener();

    void OnTriggerPlay();
}
