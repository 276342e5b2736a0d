// Stand-in for the AppLovin ads SDK: keeps what is loaded and shown, and sends its events on a later frame to
// the object named in SetUnityAdListener, by SendMessage("onAppLovinEventReceived", event).
using System;
using UnityEngine;

public static class AppLovin
{
    static string listener;
    static bool interstitialLoaded, rewardedLoaded;

    /// <summary>
    /// Not in the real SDK; PlayerLoop.Clear calls it so a test starts with nothing loaded.
    /// </summary>
    internal static void Reset()
    {
        listener = null;
        interstitialLoaded = rewardedLoaded = false;
    }

    public static void InitializeSdk() => StandInLog.Add("AppLovin initialized");
    public static void SetSdkKey(string sdkKey) => StandInLog.Add("AppLovin sdk key: " + sdkKey);
    public static void SetUnityAdListener(string gameObjectName) => listener = gameObjectName;
    /// <summary>
    /// Loads always succeed here; the real SDK can report a failed load.
    /// </summary>
    public static void PreloadInterstitial() => Send("LOADEDINTER", () => interstitialLoaded = true);
    public static void LoadRewardedInterstitial() => Send("LOADEDREWARDED", () => rewardedLoaded = true);
    public static bool HasPreloadedInterstitial() => interstitialLoaded;
    public static bool IsPreloadedInterstitialVideo() => rewardedLoaded;

    public static void ShowInterstitial()
    {
        if (!interstitialLoaded) return;
        interstitialLoaded = false;
        StandInLog.Add("AppLovin interstitial shown");
        Send("DISPLAYEDINTER");
        Send("HIDDENINTER");
    }

    public static void ShowRewardedInterstitial()
    {
        if (!rewardedLoaded) return;
        rewardedLoaded = false;
        StandInLog.Add("AppLovin rewarded shown");
        Send("REWARDAPPROVEDINFO");
        Send("REWARDAPPROVED");
        Send("HIDDENREWARDED");
    }

    static void Send(string ev, Action state = null) => PlayerLoop.Later(() =>
    {
        state?.Invoke();
        StandInLog.Add("AppLovin event " + ev);
        GameObject.Find(listener)?.SendMessage("onAppLovinEventReceived", ev);
    });
}
