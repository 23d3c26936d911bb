// Small replacement of NGUI: EventDelegate, a callback run by Execute.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private Callback callback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public bool Execute()
    {
        if (callback == null) return false;
        callback();
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        // A callback that throws ends this loop. NGUI's own list Execute logs the exception and
        // goes on to the next callback.
        foreach (EventDelegate d in list.ToArray())
            if (d != null) d.Execute();
    }
}
