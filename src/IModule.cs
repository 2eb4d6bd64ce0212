/*
 * Declares a named module that subscribes to an event system and, as an observer, handles event
 * objects.
 */
using UnityEngine;

public interface Module : EventObserver
{
    string GetName();
    void SubscribeEvents( EventSystem eventSystem );
}

public interface EventObserver
{
    void HandleEvent( EventObject eventObject );
}
