// Stand-in for the native platform bridge: ads, notifications, quests and other native views
// are only logged; the network is up unless a test switches it off; the time is this machine's.
using System;
using UnityEngine;

public static class Platform
{
    public const int LAND_BOTTOM = 0;

    /// <summary>The network state this machine reports; a test may switch it off.</summary>
    public static bool networkOk = true;

    static void Log(string call)
    {
        Debug.Log("[platform] " + call);
    }

    public static void ClearNotification() { Log("ClearNotification"); }
    public static void HideExitAds() { Log("HideExitAds"); }
    public static void HideFeatureview() { Log("HideFeatureview"); }
    public static void MoreGames() { Log("MoreGames"); }
    public static void ShowAds() { Log("ShowAds"); }
    public static void ShowExitAds() { Log("ShowExitAds"); }
    public static void ShowQuests() { Log("ShowQuests"); }
    public static void ShowFeatureviewRect(int position) { Log("ShowFeatureviewRect " + position); }

    public static bool IsFullScreenSmallIsReady()
    {
        return false;
    }

    public static bool IsNetworkOk()
    {
        return networkOk;
    }

    /// <summary>
    /// Answers with this machine's clock, as the native side answers with the server's.
    /// </summary>
    public static void GetTime()
    {
        Log("GetTime");
        ShooterDailyBonus.Instance.FromServer((long)(DateTime.UtcNow - BgTimer.BgTimerItem.sFromTime).TotalSeconds);
    }
}
