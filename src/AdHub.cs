using UnityEngine;

/// <summary>
/// Stand-in for the ad network: no ads exist; each request is noted in the player's output.
/// </summary>
public static class AdHub
{
    public static void ShowBanner()
    {
        EngineHost.Note("ad banner shown");
    }

    public static void HideBanner()
    {
        EngineHost.Note("ad banner hidden");
    }

    public static void ShowInterstitial()
    {
        EngineHost.Note("ad interstitial shown");
    }
}
