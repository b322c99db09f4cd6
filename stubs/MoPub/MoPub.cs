// Stand-in for the MoPub ads SDK (MoPubAndroid, MoPubManager): no ad network is reached; calls are
// logged and kept in MoPubAndroid.Calls, and the SDK's events come on the next frame. Requests
// answer no fill unless a test sets Fill.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MoPubBase
{
    public enum LogLevel { MPLogLevelDebug = 20, MPLogLevelInfo = 30, MPLogLevelNone = 70 }

    public partial class SdkConfiguration
    {
        public string AdUnitId;
        public LogLevel LogLevel;
    }
}

public partial class MoPubAndroid : MoPubBase
{
    public static readonly List<string> Calls = new List<string>();
    /// <summary>Whether the network has ads to give; a test may set it.</summary>
    public static bool Fill;
    /// <summary>Whether the user must be asked for consent; a test may set it.</summary>
    public static bool ShouldShowConsentDialog { get; set; }
    static readonly HashSet<string> loaded = new HashSet<string>();

    static void Record(string call)
    {
        Calls.Add(call);
        Debug.Log("[MoPub stand-in] " + call);
    }

    public static void InitializeSdk(SdkConfiguration config)
    {
        Record("InitializeSdk " + config.AdUnitId);
        Player.Post(() => MoPubManager.OnSdkInitializedEvent?.Invoke(config.AdUnitId));
    }

    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds) { Record("LoadInterstitialPluginsForAdUnits " + string.Join(",", adUnitIds)); }
    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds) { Record("LoadRewardedVideoPluginsForAdUnits " + string.Join(",", adUnitIds)); }

    public static void LoadConsentDialog()
    {
        Record("LoadConsentDialog");
        Player.Post(() => MoPubManager.OnConsentDialogLoadedEvent?.Invoke());
    }

    public static void ShowConsentDialog() { Record("ShowConsentDialog"); }

    static void Request(string adUnitId, bool video)
    {
        bool fill = Fill;
        Player.Post(() =>
        {
            if (fill)
            {
                loaded.Add(adUnitId);
                (video ? MoPubManager.OnRewardedVideoLoadedEvent : MoPubManager.OnInterstitialLoadedEvent)?.Invoke(adUnitId);
            }
            else (video ? MoPubManager.OnRewardedVideoFailedEvent : MoPubManager.OnInterstitialFailedEvent)?.Invoke(adUnitId, "NO_FILL");
        });
    }

    public static void RequestInterstitialAd(string adUnitId)
    {
        Record("RequestInterstitialAd " + adUnitId);
        Request(adUnitId, false);
    }

    public static void RequestRewardedVideo(string adUnitId, object mediationSettings, string keywords, string userDataKeywords, double latitude, double longitude, string customerId)
    {
        Record("RequestRewardedVideo " + adUnitId);
        Request(adUnitId, true);
    }

    public static bool HasRewardedVideo(string adUnitId) { return loaded.Contains(adUnitId); }

    /// <summary>A loaded ad is shown and the user closes it; an interstitial that is not loaded shows nothing.</summary>
    public static void ShowInterstitialAd(string adUnitId)
    {
        Record("ShowInterstitialAd " + adUnitId);
        if (loaded.Remove(adUnitId))
            Player.Post(() => { MoPubManager.OnInterstitialShownEvent?.Invoke(adUnitId); MoPubManager.OnInterstitialDismissedEvent?.Invoke(adUnitId); });
    }

    /// <summary>A loaded video plays to its end, gives its reward and closes; otherwise it fails to play.</summary>
    public static void ShowRewardedVideo(string adUnitId)
    {
        Record("ShowRewardedVideo " + adUnitId);
        if (loaded.Remove(adUnitId))
            Player.Post(() =>
            {
                MoPubManager.OnRewardedVideoShownEvent?.Invoke(adUnitId);
                MoPubManager.OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, "reward", 1f);
                MoPubManager.OnRewardedVideoClosedEvent?.Invoke(adUnitId);
            });
        else
            Player.Post(() => MoPubManager.OnRewardedVideoFailedToPlayEvent?.Invoke(adUnitId, "not loaded"));
    }

    /// <summary>A new process: nothing loaded, no fill, no consent asked, no calls kept.</summary>
    public static void Reset()
    {
        Calls.Clear();
        loaded.Clear();
        Fill = false;
        ShouldShowConsentDialog = false;
        MoPubManager.Reset();
    }
}

/// <summary>The SDK's events, raised on the main thread.</summary>
public partial class MoPubManager
{
    public static Action<string> OnSdkInitializedEvent;
    public static Action OnConsentDialogLoadedEvent;
    public static Action<string> OnInterstitialLoadedEvent, OnInterstitialDismissedEvent, OnInterstitialExpiredEvent, OnInterstitialShownEvent, OnInterstitialClickedEvent;
    public static Action<string, string> OnInterstitialFailedEvent;
    public static Action<string> OnRewardedVideoLoadedEvent, OnRewardedVideoExpiredEvent, OnRewardedVideoShownEvent, OnRewardedVideoClosedEvent, OnRewardedVideoLeavingApplicationEvent, OnRewardedVideoClickedEvent;
    public static Action<string, string> OnRewardedVideoFailedEvent, OnRewardedVideoFailedToPlayEvent;
    public static Action<string, string, float> OnRewardedVideoReceivedRewardEvent;

    internal static void Reset()
    {
        OnSdkInitializedEvent = null;
        OnConsentDialogLoadedEvent = null;
        OnInterstitialLoadedEvent = OnInterstitialDismissedEvent = OnInterstitialExpiredEvent = OnInterstitialShownEvent = OnInterstitialClickedEvent = null;
        OnInterstitialFailedEvent = OnRewardedVideoFailedEvent = OnRewardedVideoFailedToPlayEvent = null;
        OnRewardedVideoLoadedEvent = OnRewardedVideoExpiredEvent = OnRewardedVideoShownEvent = OnRewardedVideoClosedEvent = OnRewardedVideoLeavingApplicationEvent = OnRewardedVideoClickedEvent = null;
        OnRewardedVideoReceivedRewardEvent = null;
    }
}
