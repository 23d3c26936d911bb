using System.Collections.Generic;

/// <summary>
/// Mission event names reported by the game.
/// </summary>
public static class Mission
{
    public const string EventCoin = "EventCoin";
    public const string EventEndlessCoin = "EventEndlessCoin";
    public const string EventIamond = "EventIamond";
}

/// <summary>
/// Counts the mission events of this session (in memory; no mission list or reward exists).
/// </summary>
public class MissionMgr
{
    private static MissionMgr _instance;
    private readonly Dictionary<string, int> progress = new Dictionary<string, int>();

    public static MissionMgr Instance
    {
        get { return _instance ?? (_instance = new MissionMgr()); }
    }

    public void OnActiveEvent(string missionEvent, int value)
    {
        int old;
        progress.TryGetValue(missionEvent, out old);
        progress[missionEvent] = old + value;
    }
}
