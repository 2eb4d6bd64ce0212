/*
 * Declares a view module that, beyond handling events, creates its GameObject and responds to
 * being opened and closed.
 */
using UnityEngine;

public interface ViewModule : EventObserver, Module
{
    GameObject OnCreate();
    void OnOpen();
    void OnClose();
}
