// Stand-in for the Firebase remote config values and a new process's messaging listeners: the
// values are those a test put in Values; no service is reached.
using System.Collections.Generic;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        public string StringValue { get; internal set; }
    }

    public static partial class FirebaseRemoteConfig
    {
        /// <summary>The values the service holds; a test may set some.</summary>
        public static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public static ConfigValue GetValue(string key)
        {
            FirebaseApp.Record("GetValue " + key);
            Values.TryGetValue(key, out var value);
            return new ConfigValue { StringValue = value ?? "" };
        }
    }
}

namespace Firebase.Messaging
{
    public static partial class FirebaseMessaging
    {
        /// <summary>A new process: nobody listens for tokens or messages.</summary>
        public static void Reset() { TokenReceived = null; MessageReceived = null; }
    }
}
