// Stand-in for the NGUI UI kit's EventDelegate: a callback that a tween or button runs.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    public Callback callback;
    public bool oneShot;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public void Execute()
    {
        if (callback != null) callback();
    }

    // Runs every delegate once (a snapshot, so callbacks may edit the list) and drops the one-shot ones.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null) continue;
            del.Execute();
            if (del.oneShot) list.Remove(del);
        }
    }

    public static void Set(List<EventDelegate> list, Callback call)
    {
        list.Clear();
        list.Add(new EventDelegate(call));
    }

    public static void Add(List<EventDelegate> list, Callback call)
    {
        list.Add(new EventDelegate(call));
    }
}
