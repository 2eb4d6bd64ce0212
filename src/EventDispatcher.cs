using System;
using System.Collections.Generic;

/// <summary>
/// In-game triggers keyed by EventNameList. InvokeTrigger hands its payload, as given, to every
/// listener of that name; listeners added or removed during a call take effect from the next call.
/// </summary>
public class EventDispatcher
{
    public static readonly EventDispatcher Instance = new EventDispatcher();

    private Dictionary<EventNameList, Action<object>> m_listeners = new Dictionary<EventNameList, Action<object>>();

    public void AddListenerTrigger(EventNameList eventName, Action<object> listener)
    {
        Action<object> current;
        m_listeners.TryGetValue(eventName, out current);
        m_listeners[eventName] = current + listener;
    }

    public void RemoveListenerTrigger(EventNameList eventName, Action<object> listener)
    {
        Action<object> current;
        if (m_listeners.TryGetValue(eventName, out current))
        {
            current -= listener;
            if (current == null)
            {
                m_listeners.Remove(eventName);
            }
            else
            {
                m_listeners[eventName] = current;
            }
        }
    }

    public void InvokeTrigger(EventNameList eventName, object data)
    {
        Action<object> listeners;
        if (m_listeners.TryGetValue(eventName, out listeners))
        {
            listeners(data);
        }
    }
}
