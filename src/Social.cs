using System;
using System.Collections.Generic;
using Assets.Scripts.Data;
using Soomla.Profile;
using UnityEngine;

/// <summary>
/// Stand-in for the social network (sign-in and leaderboard); there is no network service.
/// Login signs in one local profile as a Facebook user; the leaderboard holds the best score
/// submitted on this machine (PlayerPrefs "SocialScores"). Answers arrive on the next frame, as
/// from the real service.
/// </summary>
public static class Social
{
    private const string ScoresKey = "SocialScores";

    /// <summary>
    /// Raised when a login has finished.
    /// </summary>
    public static event Action SocailLogon;

    /// <summary>
    /// Raised with the scores asked for: rank type 1 for friends, 2 for the global board.
    /// </summary>
    public static event Action<int, List<ScoreData>> ScoreLoaded;

    public static UserProfile Profile { get; private set; }

    public static bool IsSocialLogon
    {
        get { return Profile != null; }
    }

    public static bool IsSocialLogging { get; private set; }

    public static void Login(string provider)
    {
        if (IsSocialLogging)
            return;
        IsSocialLogging = true;
        EngineHost.Note("social login " + provider.ToLowerInvariant());
        Http.RunOnFrame(() =>
        {
            Profile = new UserProfile(Provider.FACEBOOK, SystemInfo.deviceUniqueIdentifier, string.Empty, PlayerData.Instance.Name);
            IsSocialLogging = false;
            if (SocailLogon != null)
                SocailLogon();
        });
    }

    /// <summary>
    /// Keeps score if it beats the best one kept.
    /// </summary>
    public static void SubmitScore(int score)
    {
        if (score > PlayerPrefs.GetInt(ScoresKey, 0))
            PlayerPrefs.SetInt(ScoresKey, score);
    }

    /// <summary>
    /// The global board from rank first to rank last: the best score kept, at rank 1.
    /// </summary>
    public static void LoadScore(int first, int last)
    {
        RaiseScores(2, first <= 1 && last >= 1);
    }

    /// <summary>
    /// The friends board: the player is their own only friend.
    /// </summary>
    public static void LoadFriendsScore(string leaderboardId)
    {
        RaiseScores(1, true);
    }

    private static void RaiseScores(int rankType, bool includeBest)
    {
        List<ScoreData> scores = new List<ScoreData>();
        int best = PlayerPrefs.GetInt(ScoresKey, 0);
        if (includeBest && best > 0)
        {
            scores.Add(new ScoreData
            {
                userId = Profile != null ? Profile.Provider + ":" + Profile.ProfileId : "local:" + SystemInfo.deviceUniqueIdentifier,
                playerName = PlayerData.Instance.Name,
                score = best,
                rank = 1,
                region = string.Empty,
                platform = Profile != null ? Profile.Provider.ToString() : "local"
            });
        }
        Http.RunOnFrame(() =>
        {
            if (ScoreLoaded != null)
                ScoreLoaded(rankType, scores);
        });
    }

    /// <summary>
    /// No pictures exist: hands a blank texture at once.
    /// </summary>
    public static void CacheAvatar(Provider provider, string providerUserId, Action<string, Texture2D> onLoaded)
    {
        onLoaded(providerUserId, new Texture2D());
    }

    public static void InviteFriends()
    {
        EngineHost.Note("social invite friends");
    }
}
