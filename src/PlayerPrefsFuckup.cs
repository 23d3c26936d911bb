/*
 * Plain data holders for leaderboard entries, where ScoreData sorts by score.
 */
using System;

public class BindingData
{
    public string DataId { get; set; }

    public string Score { get; set; }

    public string Rank { get; set; }

    public string Region { get; set; }

    public string Platform { get; set; }
}
public class ScoreData : IComparable<ScoreData>
{
    public string userId { get; set; }

    public string playerName { get; set; }

    public float score { get; set; }

    public int rank { get; set; }

    public string region { get; set; }

    public string platform { get; set; }

    public int CompareTo(ScoreData scoreData)
    {
        // Compares the other score against this one, so sorting puts higher scores first; a null
        // argument counts as equal.
        return scoreData == null ? 0 : scoreData.score.CompareTo(score);
    }
}
