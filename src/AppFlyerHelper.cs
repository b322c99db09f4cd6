/*
 * Sends app analytics to AppsFlyer through static helpers. The named wrappers each pass a fixed
 * event name to TrackEvent, which forwards it with a string parameter map to trackRichEvent.
 * Revenue builds its own map of af_ keys. Init configures the SDK and starts it.
 * RegUninstallListener connects Firebase Messaging token events to OnTokenReceived, which hands
 * each token to AppsFlyer for uninstall tracking.
 */
using Firebase.Messaging;


using UnityEngine;
using System.Collections.Generic;
using AppsFlyerSDK;

public class AppFlyerHelper
{
    public static void TrackEvent_reward_video()
    {
        TrackEvent("reward_video");
    }

    public static void TrackEvent_reward_video_loaded()
    {
        TrackEvent("reward_video_loaded");
    }

    public static void TrackEvent_interstitial_video_loaded()
    {
        TrackEvent("interstitial_video_loaded");
    }

    public static void TrackEvent_interstitial_video()
    {
        TrackEvent("interstitial_video");
    }

    public static void TrackEvent_firstopen()
    {
        TrackEvent("firstopen");
    }

    public static void TrackEvent_open()
    {
        TrackEvent("open");
    }
    /// <summary>
    /// A null parameter map becomes an empty dictionary, so trackRichEvent always gets one. Each
    /// named wrapper above relies on this.
    /// </summary>
    public static void TrackEvent(string event_name, Dictionary<string, string> parameters = null)
    {
        if (parameters == null)
        {
            parameters = new Dictionary<string, string>();
        }

        AppsFlyer.trackRichEvent(event_name, parameters);
    }

    /// <summary>
    /// The values are sent unchanged as strings. For example, Revenue("gem_pack", "iap", "0.99",
    /// "USD") sends an af_revenue event with af_content_id=gem_pack, af_content_type=iap,
    /// af_revenue=0.99 and af_currency=USD.
    /// </summary>
    public static void Revenue(string id, string category, string money, string currency)
    {
        Debug.LogError(string.Format("params in AppFlyerHelper:Revenue id:{0} category:{1} money:{2} currency:{3}", id,
            category, money, currency));
        var revenueParams = new Dictionary<string, string>();
        revenueParams.Add("af_content_id", id);
        revenueParams.Add("af_content_type", category);
        revenueParams.Add("af_revenue", money);
        revenueParams.Add("af_currency", currency);
        AppsFlyer.trackRichEvent("af_revenue", revenueParams);
    }
    
    
    public static void Init()
    {
        // 自己的dev key
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        // 是否打印log
        AppsFlyer.setIsDebug(true);
        // 自己的iOS AppId
        AppsFlyer.setAppID("YOUR_APP_ID");
        // init takes the same dev key given to setAppsFlyerKey and the name of the callback
        // object.
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
    
        
    }
    
    public static void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        AppsFlyer.updateServerUninstallToken(token.Token);
    }

    /// <summary>
    /// Each call adds another handler to the event, so calling twice forwards every token twice.
    /// </summary>
    public static void RegUninstallListener()
    {
        Firebase.Messaging.FirebaseMessaging.TokenReceived += OnTokenReceived;
    }
}
