/*
 * Drives the MoPub Android SDK for one interstitial ad unit and one rewarded video unit, and
 * reports ad events to the Lua "SDK" module through Util.CallMethod. Init starts the SDK, loads
 * the plugins for both units and subscribes the static event handlers; it has to run before any
 * load or show call. Each ad type has a loaded flag and a loading flag. PreLoad sends a request
 * only when both flags are false, the loaded event sets the loaded flag, and show, close, click
 * and failure events clear them so the next PreLoad can request again. A consent dialog is loaded
 * after the SDK starts, and PlayerPrefs records once it has been shown so it is shown at most once
 * per install.
 */
using UnityEngine;
using MiniJSON;

class MyMopub {
    public static readonly string ID_Interstitial = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    public static readonly string ID_Video = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

    private static bool isRewardADShown = false;
    private static bool isWaitingForRewardADShow = false;
    static bool is_loaded_ad_i = false; //是否已加载广告
    static bool is_loaded_ad_v = false;
    /// <summary>
    /// Set by PreLoadAdI when it sends a request; the loaded, shown, clicked, dismissed and failed
    /// events clear it.
    /// </summary>
    static bool is_loading_ad_i = false; //是否正在加载广告
    static bool is_loading_ad_v = false;

    public static void Init() {
        
        // The SDK is started with the interstitial unit id and debug-level logging.
        MoPubAndroid.InitializeSdk(new MoPubBase.SdkConfiguration() {
            AdUnitId = ID_Interstitial,
            LogLevel = MoPubBase.LogLevel.MPLogLevelDebug
        });
        MoPubAndroid.LoadInterstitialPluginsForAdUnits(new string[] { ID_Interstitial });
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(new string[] { ID_Video });

        //因为从Unity关闭后打开会再弹一次此窗口，及时是曾经允许过。所以要避免掉
        MoPubManager.OnSdkInitializedEvent += MoPubManager_OnSdkInitializedEvent;
        //因为不调用requestConsentDialog，就不会发生此回调，不用担心另一个回调会调两次，因为有它判断
        MoPubManager.OnConsentDialogLoadedEvent += MoPubManager_OnConsentDialogLoadedEvent;

        // Handlers are added with +=, so a second call to Init subscribes them again and each
        // event would then run its handler twice.
        MoPubManager.OnInterstitialLoadedEvent += MoPubManager_OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent += MoPubManager_OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialDismissedEvent += MoPubManager_OnInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent += MoPubManager_OnInterstitialExpiredEvent;
        MoPubManager.OnInterstitialShownEvent += MoPubManager_OnInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent += MoPubManager_OnInterstitialClickedEvent;
        MoPubManager.OnRewardedVideoLoadedEvent += MoPubManager_OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent += MoPubManager_OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent += MoPubManager_OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent += MoPubManager_OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent += MoPubManager_OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent += MoPubManager_OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent += MoPubManager_OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent += MoPubManager_OnRewardedVideoLeavingApplicationEvent;
        MoPubManager.OnRewardedVideoClickedEvent += MoPubManager_OnRewardedVideoClickedEvent;
    }
    
    static void MoPubManager_OnSdkInitializedEvent(string obj)
    {
        //This function is called only once when app starts, so it won't show consent dialog pop up multiple times
        if (MoPubAndroid.ShouldShowConsentDialog && PlayerPrefs.GetInt("ConsentDialog", 0) == 0)
        {
            // A stored 0, the default, means the dialog has not been shown yet. Loading only
            // requests the dialog; the OnConsentDialogLoadedEvent handler is what shows it.
            MoPubAndroid.LoadConsentDialog();  
        }
    }
    
    static void MoPubManager_OnConsentDialogLoadedEvent()
    {
        MoPubAndroid.ShowConsentDialog();
        // it's good practice to mark if this dialog show or not, just in case
        PlayerPrefs.SetInt("ConsentDialog", 1);
        // Save writes the flag to disk right away, so it survives the app being killed before the
        // next save.
        PlayerPrefs.Save();
    }
    
    static void MoPubManager_OnRewardedVideoLeavingApplicationEvent(string obj)
    {
        // Clearing both flags lets the next PreLoadAdV send a fresh request.
        is_loaded_ad_v = false;
        is_loading_ad_v = false;
        Debug.Log("OnRewardedVideoLeavingApplicationEvent");
    }

    static void MoPubManager_OnRewardedVideoClosedEvent(string obj)
    {
        is_loaded_ad_v = false;
        is_loading_ad_v = false;
        //主线程做操作
        LuaFramework.Util.CallMethod("SDK", "OnAdVClose");
        Debug.Log("OnRewardedVideoClosedEvent");
    }

    static void MoPubManager_OnRewardedVideoReceivedRewardEvent(string arg1, string arg2, float arg3)
    {
        is_loaded_ad_v = false;
        is_loading_ad_v = false;

        // The rewarded view is reported to the AppFlyer helper before Lua is told about the
        // reward.
        AppFlyerHelper.TrackEvent_reward_video();

        LuaFramework.Util.CallMethod("SDK", "OnAdVReceivedReward");
        isRewardADShown = false;
        Debug.Log("OnRewardedVideoReceivedRewardEvent");
    }

    static void MoPubManager_OnRewardedVideoFailedToPlayEvent(string arg1, string arg2)
    {
        // Only the loaded flag is cleared here. is_loading_ad_v keeps its value, so PreLoadAdV
        // requests again only if that flag is already false.
        is_loaded_ad_v = false;
        LuaFramework.Util.CallMethod("SDK", "OnAdVFailed");
        Debug.Log("OnRewardedVideoFailedToPlayEvent");
    }

    static void MoPubManager_OnRewardedVideoShownEvent(string obj)
    {
        is_loaded_ad_v = false;
        is_loading_ad_v = false;
        LuaFramework.Util.CallMethod("SDK", "OnAdVShown");
        Debug.Log("OnRewardedVideoShownEvent");
    }

    static void MoPubManager_OnRewardedVideoExpiredEvent(string obj)
    {
        // As with a failed play, is_loading_ad_v is left unchanged.
        is_loaded_ad_v = false;
        LuaFramework.Util.CallMethod("SDK", "OnAdVFailed");
        Debug.Log("OnRewardedVideoExpiredEvent");
    }

    static void MoPubManager_OnRewardedVideoFailedEvent(string arg1, string arg2)
    {
        is_loaded_ad_v = false;
        is_loading_ad_v = false;
        LuaFramework.Util.CallMethod("SDK", "OnAdVFailed");
        Debug.Log("OnRewardedVideoFailedEvent");
    }

    static void MoPubManager_OnRewardedVideoLoadedEvent(string obj)
    {
        // From here PreLoadAdV returns false until a shown, closed, reward, failed, expired or
        // leaving event clears the loaded flag.
        is_loaded_ad_v = true;
        is_loading_ad_v = false;
        LuaFramework.Util.CallMethod("SDK", "TrackEvent_reward_video_loaded");
        Debug.Log("OnRewardedVideoLoadedEvent");
    }

    static void MoPubManager_OnInterstitialClickedEvent(string obj)
    {
        // A click clears both flags just as a dismiss does, so another interstitial can be
        // requested at once.
        is_loaded_ad_i = false;
        is_loading_ad_i = false;
        //主线程做操作
        LuaFramework.Util.CallMethod("SDK", "OnAdIClick");

        Debug.Log("MoPubManager_OnInterstitialClickedEvent");
    }

    static void MoPubManager_OnInterstitialShownEvent(string obj)
    {
        is_loaded_ad_i = false;
        is_loading_ad_i = false;

        AppFlyerHelper.TrackEvent_interstitial_video();

        LuaFramework.Util.CallMethod("SDK", "OnAdIShown");

        Debug.Log("MoPubManager_OnInterstitialShownEvent");
    }

    static void MoPubManager_OnInterstitialExpiredEvent(string obj)
    {
        // Unlike the other interstitial end events, this makes no Lua call and leaves
        // is_loading_ad_i unchanged.
        is_loaded_ad_i = false;

        Debug.Log("MoPubManager_OnInterstitialExpiredEvent");
    }

    static void MoPubManager_OnInterstitialDismissedEvent(string obj)
    {
        is_loaded_ad_i = false;
        is_loading_ad_i = false;
        //主线程做操作
        LuaFramework.Util.CallMethod("SDK", "OnAdIDismiss");

        Debug.Log("MoPubManager_OnInterstitialDismissedEvent");
    }

    static void MoPubManager_OnInterstitialFailedEvent(string arg1, string arg2)
    {
        is_loaded_ad_i = false;
        is_loading_ad_i = false;
        //主线程做操作
        LuaFramework.Util.CallMethod("SDK", "OnAdIFailed");

        Debug.Log("MoPubManager_OnInterstitialFailedEvent");
    }
    static void MoPubManager_OnInterstitialLoadedEvent(string obj)
    {
        is_loaded_ad_i = true;
        is_loading_ad_i = false;
        LuaFramework.Util.CallMethod("SDK", "TrackEvent_interstitial_video_loaded");

        Debug.Log("MoPubManager_OnInterstitialLoadedEvent");
        
    }

    //视频广告点击触发
    static void MoPubManager_OnRewardedVideoClickedEvent(string obj)
    {
        // The flags are left alone on a click; the closed or reward events clear them later.
        LuaFramework.Util.CallMethod("SDK", "OnAdVClick");

        Debug.Log("MoPubManager_OnRewardedVideoClickedEvent");
    }

    public static bool PreLoadAdI() {
        // The result is true only when a new request was sent. For example, a second call while
        // the first is still loading logs a message and returns false.
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }

        if (!is_loaded_ad_i && !is_loading_ad_i) {
            is_loading_ad_i = true;
            MoPubAndroid.RequestInterstitialAd(ID_Interstitial);
            return true;
        } else if (is_loaded_ad_i) {
            Debug.Log("PreLoadAdI忽略，原因：已加载");
        }
        else if (is_loading_ad_i)
        {
            Debug.Log("PreLoadAdI忽略，原因：前一请求，正在加载中");
        }
        return false;
    }

    public static bool PreLoadAdV() {
        // Same gating as PreLoadAdI, using the video flags.
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }

        if (!is_loaded_ad_v && !is_loading_ad_v) {
            is_loading_ad_v = true;
            MoPubAndroid.RequestRewardedVideo(ID_Video, null, null, null, 99999, 99999, null);
            return true;
        } else if (is_loaded_ad_v) {
            Debug.Log("PreLoadAdV忽略，原因：已加载");
        }
        else if (is_loading_ad_v)
        {
            Debug.Log("PreLoadAdV忽略，原因：前一请求，正在加载中");
        }
        return false;
    }

    public static bool IsLoadedAdI() {
        // Reads the flag only, so it becomes true after the loaded event and false again once
        // ShowAdI runs or an end event arrives.
        return is_loaded_ad_i;
    }

    public static bool IsLoadedAdV()
    {
        // Unlike IsLoadedAdI, this asks the SDK and does not read is_loaded_ad_v.
        return MoPubAndroid.HasRewardedVideo(ID_Video);
    }

    public static void ShowAdI() {
        // On any platform other than Android the call does nothing.
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        MoPubAndroid.ShowInterstitialAd(ID_Interstitial);
        // The flag is cleared right after the show request, so PreLoadAdI may send a new request
        // before the shown or dismissed event arrives.
        is_loaded_ad_i = false;
    }

    public static void ShowAdV() {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        MoPubAndroid.ShowRewardedVideo(ID_Video);
        // As with ShowAdI, clearing the flag here lets PreLoadAdV request again before the shown
        // or closed event arrives.
        is_loaded_ad_v = false;
    }

}
