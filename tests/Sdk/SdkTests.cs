/*
 * Exercises the game's SDK helpers for Firebase, AppsFlyer, in-app purchases, ads and the dev
 * network/log panel against recording SDK classes whose static Calls lists hold one string per SDK
 * call. Each test opens a Device, and some also bind a Lua state with LuaScript.BoundLua, so the
 * same helpers are driven from C# and from scripts. The assertions then compare the ordered call
 * strings. The static lists are shared, so each block clears the ones it checks before acting.
 * Asynchronous start-up is awaited with Device.WaitFor, which polls a condition.
 */
using System.Collections.Generic;
using AppsFlyerSDK;
using Firebase;
using Firebase.Messaging;
using Firebase.RemoteConfig;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The analytics, purchase, ad and dev-switch helpers on the SDK stand-ins.</summary>
public class SdkTests
{
    [Fact]
    public void FirebaseStartsTracksReadsRemoteConfigAndStopsListening()
    {
        using (var device = new Device())
        using (var lua = LuaScript.BoundLua())
        {
            // A failed dependency check starts nothing, and events are not sent.
            FirebaseApp.Status = DependencyStatus.UnavailableOther;
            // The list is locked while it is cleared because the asynchronous init that follows
            // also writes to it.
            lock (FirebaseApp.Calls) FirebaseApp.Calls.Clear();
            FirebaseHelper.FirebaseInitAsync();
            // WaitFor polls until the failure is logged, and it also requires that
            // IsFirebaseInited has stayed false.
            Assert.True(Device.WaitFor(() => device.Logged("Google FireBase初始化失败，原因: UnavailableOther") && !FirebaseHelper.IsFirebaseInited()));
            FirebaseHelper.TrackEvent("spin");
            // Only the dependency check is recorded, so the TrackEvent made before a successful
            // start sent nothing.
            Assert.Equal(new[] { "CheckAndFixDependenciesAsync" }, FirebaseApp.Calls);

            // Started: a token reaches the messaging listener and AppsFlyer's uninstall tracking.
            FirebaseApp.Status = DependencyStatus.Available;
            FirebaseMessaging.Reset();
            FirebaseRemoteConfig.Values["bonus"] = "500";
            // Starting from Lua shows that FirebaseHelper is bound for scripts as well as C#.
            lua.DoString("FirebaseHelper.FirebaseInitAsync()");
            Assert.True(Device.WaitFor(() =>
            {
                // The token is delivered inside the polled condition, so every poll resends it
                // until the listeners, which are registered asynchronously, have all seen it.
                FirebaseMessaging.ReceiveToken("t1");
                return device.Logged("Received Registration Token: t1") && AppsFlyer.Calls.Contains("updateServerUninstallToken t1")
                    && device.Logged("Instance ID Token local-instance-token");
            }));
            // ActivateFetched shows that init applied the fetched remote config, which is why the
            // preset "bonus" value reads back below.
            Assert.Contains("ActivateFetched", FirebaseApp.Calls);
            Assert.Equal("500", SdkUtil.FirebaseReadRemoteConfig("bonus"));
            // A key that is absent reads as an empty string, not null.
            Assert.Equal("", SdkUtil.FirebaseReadRemoteConfig("missing"));

            // Both lists are cleared so that the assertions below match exactly the calls made in
            // this block.
            lock (FirebaseApp.Calls) FirebaseApp.Calls.Clear();
            AppsFlyer.Calls.Clear();
            FirebaseHelper.TrackEvent("spin");
            // Parameters are rendered as key=value pairs joined by commas in insertion order, e.g.
            // "line=3,bet=100".
            FirebaseHelper.TrackEvent("win", new Dictionary<string, string> { { "line", "3" }, { "bet", "100" } });
            // An empty dictionary logs the bare event name, the same as the call without
            // parameters.
            FirebaseHelper.TrackEvent("empty", new Dictionary<string, string>());
            FirebaseHelper.SetUserProperty("vip", "2");
            FirebaseHelper.TrackEvent_reward_video();
            FirebaseHelper.TrackEvent_interstitial_video();
            FirebaseHelper.TrackEvent_reward_video_loaded();
            lua.DoString("FirebaseHelper.TrackEvent_interstitial_video_loaded() FirebaseHelper.TrackEvent('lua_spin') FirebaseHelper.SetUserProperty('level', '9')");
            // SdkUtil.Revenue logs to Firebase with category, money and currency, and also sends
            // af_revenue to AppsFlyer.
            SdkUtil.Revenue("gold_1", "shop", "0.99", "USD");
            // FirebaseHelper.Revenue reaches Firebase only; the AppsFlyer assertion below holds
            // just the gold_1 revenue.
            lua.DoString("FirebaseHelper.Revenue('gold_2', 'shop', '1.99', 'EUR')");
            // LuaScript.Error returns the script's error text; the short call is rejected and adds
            // nothing to the recorded list.
            Assert.Contains("wrong number of arguments", LuaScript.Error(lua, "FirebaseHelper.SetUserProperty('level')"));
            Assert.Equal(new[] { "LogEvent spin", "LogEvent win line=3,bet=100", "LogEvent empty", "SetUserProperty vip=2",
                "LogEvent reward_video", "LogEvent interstitial_video", "LogEvent reward_video_loaded", "LogEvent interstitial_video_loaded",
                "LogEvent lua_spin", "SetUserProperty level=9", "LogEvent gold_1 category=shop,money=0.99,currency=USD",
                "LogEvent gold_2 category=shop,money=1.99,currency=EUR" }, FirebaseApp.Calls);
            // AppsFlyer's revenue keys are af_content_id, af_content_type, af_revenue and
            // af_currency, filled from the four Revenue arguments in order.
            Assert.Equal(new[] { "trackRichEvent af_revenue af_content_id=gold_1,af_content_type=shop,af_revenue=0.99,af_currency=USD" }, AppsFlyer.Calls);

            // Destroy (twice is harmless) detaches Firebase's own listener; AppsFlyer's stays.
            FirebaseHelper.Destroy();
            // A second Destroy from Lua is harmless, and IsFirebaseInited still returns true, so
            // Destroy removes the listener without clearing the started flag.
            Assert.Equal(true, lua.DoString("FirebaseHelper.Destroy() return FirebaseHelper.IsFirebaseInited()")[0]);
            // A token sent after Destroy is not logged by Firebase's listener, but it still
            // reaches AppsFlyer's uninstall tracking.
            FirebaseMessaging.ReceiveToken("t2");
            Assert.False(device.Logged("Received Registration Token: t2"));
            Assert.Contains("updateServerUninstallToken t2", AppsFlyer.Calls);
        }
    }

    [Fact]
    public void AppsFlyerStartsAndTracksEvents()
    {
        using (new Device())
        {
            AppsFlyer.Calls.Clear();
            // Init records the dev key, debug flag and app ID before init, which names
            // AppsFlyerTrackerCallbacks as the callback object.
            AppFlyerHelper.Init();
            AppFlyerHelper.TrackEvent("level_up", new Dictionary<string, string> { { "level", "7" }, { "machine", "fruit" } });
            // With no parameters, the recorded string keeps a trailing space for the empty
            // parameter list, as in "trackRichEvent spin ".
            AppFlyerHelper.TrackEvent("spin");
            // Each fixed-name helper tracks an event whose name is the helper's suffix, with no
            // parameters.
            AppFlyerHelper.TrackEvent_firstopen();
            AppFlyerHelper.TrackEvent_open();
            AppFlyerHelper.TrackEvent_reward_video();
            AppFlyerHelper.TrackEvent_reward_video_loaded();
            AppFlyerHelper.TrackEvent_interstitial_video();
            AppFlyerHelper.TrackEvent_interstitial_video_loaded();
            Assert.Equal(new[] { "setAppsFlyerKey YOUR_APPSFLYER_DEV_KEY", "setIsDebug True", "setAppID YOUR_APP_ID",
                "init YOUR_APPSFLYER_DEV_KEY AppsFlyerTrackerCallbacks", "trackRichEvent level_up level=7,machine=fruit", "trackRichEvent spin ",
                "trackRichEvent firstopen ", "trackRichEvent open ", "trackRichEvent reward_video ", "trackRichEvent reward_video_loaded ",
                "trackRichEvent interstitial_video ", "trackRichEvent interstitial_video_loaded " }, AppsFlyer.Calls);
        }
    }

    [Fact]
    public void PurchasesAreUnpaidUnlessTheStoreIsToldOtherwise()
    {
        using (var device = new Device())
        using (var lua = LuaScript.BoundLua())
        {
            // IAPUtil is reached through its Instance, so registered products and the started
            // store persist across every call in this test.
            var iap = IAPUtil.Instance;
            // Device.Recorder gives a Lua function "paid" whose calls are counted by Device.Calls,
            // with the last arguments returned by Device.Args.
            iap.RegisterCallback(Device.Recorder(lua, "paid"));

            // Before the store has started, a purchase fails at once; without products it cannot start.
            iap.BuyProductId("gold_1", "p0");
            // A failure is reported as (false, productId), with no receipt fields.
            Assert.Equal(new object[] { false, "gold_1" }, Device.Args(lua, "paid"));
            Assert.True(device.Logged("IAP:找不到商品列表"));

            // The Lua table maps each product ID to a product type name.
            iap.RegisterProducts((LuaTable)lua.DoString("return { gold_1 = 'Consumable', vip = 'NonConsumable' }")[0]);
            iap.InitializePurchasing();
            // The second call only logs that the store is already initialised, and Assert.Single
            // confirms the store was initialised once.
            iap.InitializePurchasing();
            Assert.True(device.Logged("IAP:初始化成功") && device.Logged("IAP:已经初始化"));
            Assert.Single(UnityPurchasing.Calls, c => c.StartsWith("Initialize "));

            // An unknown product is only logged; the script gets no answer.
            iap.BuyProductId("diamond", "p1");
            Assert.True(device.Logged("IAP:未找到商品 商品ID:diamond"));
            // The count is still 1, from the purchase made before start-up, so the unknown product
            // produced no callback.
            Assert.Equal(1, Device.Calls(lua, "paid"));

            // Unpaid: the store declines and the script hears of a failure.
            iap.BuyProductId("vip", "p2");
            Assert.Equal(new object[] { false, "vip" }, Device.Args(lua, "paid"));
            // The purchase did reach the store with its product ID and the second argument, and
            // the store declined it.
            Assert.Contains("InitiatePurchase vip p2", UnityPurchasing.Calls);

            // Paid, as the test tells the store: confirmed, then reported with its receipt.
            UnityPurchasing.PayNext("GPA.1", "receipt-1", "USD");
            iap.BuyProductId("gold_1", "p3");
            // Success is reported as (true, productId, transactionId, receipt, currency).
            Assert.Equal(new object[] { true, "gold_1", "GPA.1", "receipt-1", "USD" }, Device.Args(lua, "paid"));
            Assert.Contains("ConfirmPendingPurchase gold_1 GPA.1", UnityPurchasing.Calls);
            // The pending purchase is confirmed with its transaction ID, and ProcessPurchase
            // returns Complete.
            Assert.Contains("ProcessPurchase Complete", UnityPurchasing.Calls);

            // On Android an earlier purchase still pending is confirmed and reported as paid.
            UnityPurchasing.FailNext(PurchaseFailureReason.ExistingPurchasePending, "GPA.0", "receipt-0", "EUR");
            iap.BuyProductId("vip", "p4");
            Assert.Equal(new object[] { true, "vip", "GPA.0", "receipt-0", "EUR" }, Device.Args(lua, "paid"));
            Assert.Contains("ConfirmPendingPurchase vip GPA.0", UnityPurchasing.Calls);

            // The next purchase is unpaid again.
            iap.BuyProductId("gold_1", "p5");
            Assert.Equal(new object[] { false, "gold_1" }, Device.Args(lua, "paid"));
            // Five answers were given, for p0, p2, p3, p4 and p5; p1 produced none.
            Assert.Equal(5, Device.Calls(lua, "paid"));

            // The same from a script, paid as the store was told.
            UnityPurchasing.PayNext("GPA.2", "receipt-2", "USD");
            lua.DoString("IAPUtil.Instance:BuyProductId('vip', 'lua1')");
            Assert.Equal(new object[] { true, "vip", "GPA.2", "receipt-2", "USD" }, Device.Args(lua, "paid"));
            // Calling from a script with the second argument missing raises a Lua error instead of
            // buying.
            Assert.Contains("wrong number of arguments", LuaScript.Error(lua, "IAPUtil.Instance:BuyProductId('vip')"));
        }
    }

    /// <summary>Lua's SDK module: it keeps the name of every function called on it.</summary>
    const string SdkModule = @"
SDK = setmetatable({ log = {} }, { __index = function(t, k) return function() table.insert(t.log, k) end end })
function SDK.Take() local s = table.concat(SDK.log, ',') SDK.log = {} return s end";

    [Fact]
    public void AdsLoadAndShowAndTheirEventsReachLuasSdkModule()
    {
        using (var device = new Device())
        {
            // On iPhone, PreLoadAdI returns false, so interstitials are only requested on Android
            // in this code.
            Application.platform = RuntimePlatform.IPhonePlayer;
            Assert.False(SdkUtil.PreLoadAdI());
            Application.platform = RuntimePlatform.Android;

            // GameManager starts the ad SDK, which asks for consent once per install.
            MoPubAndroid.Reset();
            // The consent path is forced by having the SDK ask for consent and by deleting the
            // stored ConsentDialog flag.
            MoPubAndroid.ShouldShowConsentDialog = true;
            PlayerPrefs.DeleteKey("ConsentDialog");
            device.StartGame(SdkModule);
            Assert.Contains("ShowConsentDialog", MoPubAndroid.Calls);
            // ConsentDialog is stored as 1 once the dialog is shown, which is how the request is
            // limited to once per install.
            Assert.Equal(1, PlayerPrefs.GetInt("ConsentDialog"));
            // sdk() reads the names logged on Lua's SDK table and empties that log, so each check
            // sees only the newest calls.
            System.Func<string> sdk = () => (string)Util.CallMethod("SDK", "Take")[0];
            // The calls made during game start are discarded.
            sdk();

            // No fill: the request fails; a second request while loading is ignored.
            Assert.True(SdkUtil.PreLoadAdI());
            Assert.False(SdkUtil.PreLoadAdI());
            // Load results are delivered on the next frame, not during the call.
            Player.Frame();
            Assert.Equal("OnAdIFailed", sdk());
            Assert.False(SdkUtil.IsLoadedAdI());

            // Fill makes the following requests succeed.
            MoPubAndroid.Fill = true;
            AppsFlyer.Calls.Clear();
            Assert.True(SdkUtil.PreLoadAdI());
            Assert.True(SdkUtil.PreLoadAdV());
            Player.Frame();
            // Successful loads reach Lua as TrackEvent_*_loaded calls, in the order the ads were
            // requested.
            Assert.Equal("TrackEvent_interstitial_video_loaded,TrackEvent_reward_video_loaded", sdk());
            Assert.True(SdkUtil.IsLoadedAdI() && SdkUtil.IsLoadedAdV());
            // With an interstitial already loaded, another preload is refused.
            Assert.False(SdkUtil.PreLoadAdI());

            SdkUtil.ShowAdI();
            SdkUtil.ShowAdV();
            Player.Frame();
            // Each ad reports its show events in order, and the rewarded ad reports the reward
            // before it closes.
            Assert.Equal("OnAdIShown,OnAdIDismiss,OnAdVShown,OnAdVReceivedReward,OnAdVClose", sdk());
            // Showing consumes the loaded ad, so neither reports loaded afterwards.
            Assert.False(SdkUtil.IsLoadedAdI() || SdkUtil.IsLoadedAdV());
            // Only the shows were tracked on AppsFlyer, one parameterless event per ad type.
            Assert.Equal(new[] { "trackRichEvent interstitial_video ", "trackRichEvent reward_video " }, AppsFlyer.Calls);

            // Showing a rewarded ad that is no longer loaded reports OnAdVFailed on the next
            // frame.
            SdkUtil.ShowAdV();
            Player.Frame();
            Assert.Equal("OnAdVFailed", sdk());
        }
    }

    /// <summary>
    /// Builds a NetSwitch with both Text fields assigned before its first frame, so its start-up
    /// code has somewhere to write the current state.
    /// </summary>
    static NetSwitch Panel()
    {
        var panel = new GameObject("NetSwitch").AddComponent<NetSwitch>();
        panel.txt_net = new GameObject("net").AddComponent<Text>();
        panel.txt_log = new GameObject("log").AddComponent<Text>();
        return panel;
    }

    [Fact]
    public void DevPanelSwitchesAreStoredAndReadBack()
    {
        using (new Device())
        {
            PlayerPrefs.SetString("log_switch", "true");
            PlayerPrefs.SetString("GameNet", "internal");
            var panel = Panel();
            // One frame lets the panel read the stored switches and fill its texts.
            Player.Frame();
            // With log_switch stored as "true" the panel stays visible; the second panel below
            // hides once it is "false".
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal(("当前网络:内网", "当前日志:开启"), (panel.txt_net.text, panel.txt_log.text));

            // Each switch flips its setting and stores it at once, as the PlayerPrefs values
            // checked next show.
            panel.SwitchNet();
            panel.SwitchLog();
            Assert.Equal(("external", "false"), (PlayerPrefs.GetString("GameNet"), PlayerPrefs.GetString("log_switch")));
            Assert.Equal(("当前网络:外网", "当前日志:关闭"), (panel.txt_net.text, panel.txt_log.text));
            // Util reads the same stored values, so the game sees the external net, and dev mode
            // turns off with logging.
            Assert.Equal("external", Util.GetGameNet());
            Assert.False(Util.GetDevMode());

            // Next start: out of dev mode the panel hides; an unknown stored net stays external.
            PlayerPrefs.SetString("GameNet", "lan");
            var next = Panel();
            Player.Frame();
            Assert.False(next.gameObject.activeSelf);
            Assert.Equal("当前网络:外网", next.txt_net.text);
            // The keys are deleted so that these settings do not reach later tests.
            PlayerPrefs.DeleteKey("GameNet");
            PlayerPrefs.DeleteKey("log_switch");
        }
    }
}
