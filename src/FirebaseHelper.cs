/*
 * Wraps Firebase for the game with one asynchronous start-up that checks dependencies, then logs
 * the instance ID token, fetches and activates remote config, and asks for notification permission
 * before marking Firebase ready. The static is_firebase_inited flag gates TrackEvent, so analytics
 * calls made before the start-up callback sets it are skipped. After remote config is activated,
 * AppFlyerHelper's uninstall listener is registered. Destroy removes the messaging handlers only
 * if the permission callback added them.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using Firebase.Analytics;
using Parameter = Firebase.Analytics.Parameter;
using System;
using Firebase;
using Firebase.RemoteConfig;

using Firebase.Messaging;
using Firebase.InstanceId;

public class FirebaseHelper {
    private static bool is_firebase_inited = false;

    public static bool IsFirebaseInited() {
        return is_firebase_inited;
    }

    public static void FirebaseInitAsync() {
        Debug.Log("Google FireBase初始化开始 FirebaseInitAsync");

        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => 
        {
            // The result is read inside the continuation, which runs only after the dependency
            // check has finished.
            DependencyStatus dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available) {
                Debug.Log("Google FireBase初始化完毕");
                PrintFirebaseInstanceId ();
                FirebaseInitRemoteConfig();
                RequestMessagingPermission();

                // This is set after the three follow-up calls have been started but not awaited.
                // Ready here means the dependencies are available, not that the token, config or
                // permission requests have finished.
                is_firebase_inited = true;

            } else {
                Debug.LogError(string.Format("Google FireBase初始化失败，原因: {0}", dependencyStatus));
                // Without its dependencies Firebase stays uninitialized, so events and remote
                // config reads are skipped; SdkInit goes on after its one-second limit.
                is_firebase_inited = false;
            }
        });
    }

    static void PrintFirebaseInstanceId () {
		FirebaseInstanceId.DefaultInstance.GetTokenAsync ().ContinueWith (task => {
			// Only a successfully completed task has a token to print. Failed or cancelled
			// requests print nothing.
			if (!task.IsCanceled && !task.IsFaulted && task.IsCompleted) {
				Debug.Log (String.Format ("Instance ID Token {0}", task.Result));
			}
		});
	}

    static void FirebaseInitRemoteConfig() {
        FirebaseRemoteConfig.Settings = new ConfigSettings
        {
            IsDeveloperMode = true
        };
        FirebaseRemoteConfig.FetchAsync().ContinueWith(task =>
        {
            // This runs in the fetch continuation without checking the task's state. The uninstall
            // listener is registered after this activation call.
            FirebaseRemoteConfig.ActivateFetched();
            AppFlyerHelper.RegUninstallListener();
        });
    }

	/// <summary>
	/// Records whether the handlers are attached, so Destroy does not try to detach handlers that
	/// were never added.
	/// </summary>
	static bool add_listener_for_messaging = false;

    public static void Destroy() {
        if(add_listener_for_messaging) {
            FirebaseMessaging.TokenReceived -= OnTokenReceived;
			FirebaseMessaging.MessageReceived -= OnMessageReceived;
            add_listener_for_messaging = false;
        }
    }
    
    // [START on_token_received]
    static string localDeviceToken = null;
    static void RequestMessagingPermission() {
        // Request a notification permission prompt.
        FirebaseMessaging.RequestPermissionAsync().ContinueWith(t =>
        {
            if (!t.IsCanceled && !t.IsFaulted && t.IsCompleted)
            {
                // The handlers are attached only when the permission request completes
                // successfully. Otherwise the notification_dismiss event is tracked, and
                // TrackEvent drops it if the ready flag is not yet set.
                FirebaseMessaging.TokenReceived += OnTokenReceived;
                FirebaseMessaging.MessageReceived += OnMessageReceived;
                add_listener_for_messaging = true;
            } else {
                TrackEvent("notification_dismiss");
            }
        });
    }
    //Get the token associated with this device.
    static void OnTokenReceived(object sender, TokenReceivedEventArgs token) {
        // Only the latest token is kept; each new token replaces the previous one.
        localDeviceToken = token.Token;
        Debug.Log("Received Registration Token: " + token.Token);
    }
    static void OnMessageReceived(object sender, MessageReceivedEventArgs e) {
    }
    // [END on_token_received]

    public static void TrackEvent(string evt, Dictionary<string, string> parameters = null) {
        // Events sent before the dependency check succeeds are dropped, not queued.
        if (!is_firebase_inited) {
            return;
        }

        // An empty dictionary is treated like null, and the event is logged with no parameters.
        if(parameters == null || parameters.Keys.Count < 1) {
            FirebaseAnalytics.LogEvent(evt);
        } else {
            // The array is sized to the key count and filled in the dictionary's enumeration
            // order, with each value passed as a string parameter.
            Parameter[] paras = new Parameter[parameters.Keys.Count];
            int i = 0;
            foreach(string k in parameters.Keys) {
                 paras[i] = new Parameter(k, parameters[k]);
                 i++;
            }
            FirebaseAnalytics.LogEvent(evt, paras);
        }
    }

    public static void SetUserProperty(string prop, string value) {
        // Unlike TrackEvent, this call does not check the ready flag.
        FirebaseAnalytics.SetUserProperty(prop, value);
    }

    public static void TrackEvent_reward_video() {
        TrackEvent("reward_video");
    }
    public static void TrackEvent_interstitial_video() {
        TrackEvent("interstitial_video");
    }
    public static void TrackEvent_reward_video_loaded() {
        TrackEvent("reward_video_loaded");
    }
    public static void TrackEvent_interstitial_video_loaded() {
        TrackEvent("interstitial_video_loaded");
    }

    public static void Revenue(string id, string category, string money, string currency) {
        // For example, Revenue("purchase", "gems", "4.99", "USD") logs the event purchase with
        // category=gems, money=4.99 and currency=USD. Money is sent as a string, not a number.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("category", category);
        dic.Add("money", money);
        dic.Add("currency", currency);
        TrackEvent(id, dic);
    }
}
