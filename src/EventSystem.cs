using System.Collections.Generic;

/// <summary>
/// Delivers an EventObject to every observer subscribed to its id, in subscription order. An
/// observer subscribes once per id. Dispatch walks a copy of the list, so a handler may subscribe
/// or dispatch while an event is being delivered.
/// </summary>
public class EventSystem
{
    private Dictionary<int, List<EventObserver>> m_observers = new Dictionary<int, List<EventObserver>>();

    public void SubscribeEvent(int eventId, EventObserver observer)
    {
        List<EventObserver> list;
        if (!m_observers.TryGetValue(eventId, out list))
        {
            list = new List<EventObserver>();
            m_observers[eventId] = list;
        }
        if (!list.Contains(observer))
        {
            list.Add(observer);
        }
    }

    public void DispatchEvent(EventObject eventObject)
    {
        List<EventObserver> list;
        if (!m_observers.TryGetValue(eventObject.m_eventId, out list))
        {
            return;
        }
        foreach (EventObserver observer in list.ToArray())
        {
            observer.HandleEvent(eventObject);
        }
    }
}

public class EventObject
{
    public int m_eventId;
    public object m_eventObject;

    public EventObject(int eventId) : this(eventId, null)
    {
    }

    public EventObject(int eventId, object eventObject)
    {
        m_eventId = eventId;
        m_eventObject = eventObject;
    }
}
