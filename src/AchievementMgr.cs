using System.Collections.Generic;

public enum AchievementType
{
    TOTAL_COINS,
    MY_COINS
}

/// <summary>
/// One achievement's progress, counted in memory.
/// </summary>
public class Achievement
{
    public int Progress;

    public void IncrementProgress(int amount)
    {
        Progress += amount;
    }
}

/// <summary>
/// Hands out one Achievement per type, kept for the session.
/// </summary>
public class AchievementMgr
{
    private static AchievementMgr _instance;
    private readonly Dictionary<AchievementType, Achievement> achievements = new Dictionary<AchievementType, Achievement>();

    public static AchievementMgr Instance
    {
        get { return _instance ?? (_instance = new AchievementMgr()); }
    }

    public Achievement GetAchievement(AchievementType type)
    {
        Achievement achievement;
        if (!achievements.TryGetValue(type, out achievement))
        {
            achievement = new Achievement();
            achievements[type] = achievement;
        }
        return achievement;
    }
}
