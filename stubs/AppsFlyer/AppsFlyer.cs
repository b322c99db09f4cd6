// Stand-in for the AppsFlyer SDK: no service is reached; every call is logged and kept in Calls.
using System.Collections.Generic;

namespace AppsFlyerSDK
{
    public static class AppsFlyer
    {
        /// <summary>
        /// Calls exists only in this stub; the AppsFlyer SDK class has no such list.
        /// </summary>
        public static readonly List<string> Calls = new List<string>();

        static void Record(string call)
        {
            lock (Calls) Calls.Add(call);
            UnityEngine.Debug.Log("[AppsFlyer stand-in] " + call);
        }

        public static void setAppsFlyerKey(string key) { Record("setAppsFlyerKey " + key); }
        public static void setIsDebug(bool debug) { Record("setIsDebug " + debug); }
        public static void setAppID(string appId) { Record("setAppID " + appId); }
        public static void init(string devKey, string callbackObject) { Record("init " + devKey + " " + callbackObject); }
        public static void updateServerUninstallToken(string token) { Record("updateServerUninstallToken " + token); }
        public static void trackRichEvent(string eventName, Dictionary<string, string> values)
        {
            var parts = new List<string>();
            foreach (var kv in values) parts.Add(kv.Key + "=" + kv.Value);
            Record("trackRichEvent " + eventName + " " + string.Join(",", parts));
        }
    }
}
