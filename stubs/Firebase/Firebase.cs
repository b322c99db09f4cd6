// Stand-in for the Firebase SDK (analytics, remote config, messaging): no service is reached;
// every call is logged and kept in Firebase.FirebaseApp.Calls, and the async calls complete at once.
// Remote config values are those a test put in FirebaseRemoteConfig.Values.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableDisabled, UnavailableInvalid, UnavilableMissing, UnavailablePermission, UnavailableUpdating, UnavailableUpdaterequired, UnavailableOther }

    public partial class FirebaseApp
    {
        /// <summary>What the dependency check answers; a test may set another status.</summary>
        public static DependencyStatus Status = DependencyStatus.Available;
        public static readonly List<string> Calls = new List<string>();

        internal static void Record(string call)
        {
            lock (Calls) Calls.Add(call);
            UnityEngine.Debug.Log("[Firebase stand-in] " + call);
        }

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            Record("CheckAndFixDependenciesAsync");
            return Task.FromResult(Status);
        }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name, Value;
        public Parameter(string name, string value) { Name = name; Value = value; }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) { FirebaseApp.Record("LogEvent " + name); }
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            FirebaseApp.Record("LogEvent " + name + " " + string.Join(",", Array.ConvertAll(parameters, p => p.Name + "=" + p.Value)));
        }
        public static void SetUserProperty(string name, string property) { FirebaseApp.Record("SetUserProperty " + name + "=" + property); }
    }
}

namespace Firebase.RemoteConfig
{
    public class ConfigSettings { public bool IsDeveloperMode { get; set; } }

    public struct ConfigValue
    {
        public string StringValue { get; internal set; }
    }

    public static class FirebaseRemoteConfig
    {
        public static ConfigSettings Settings { get; set; }
        /// <summary>The values the service holds; a test may set some.</summary>
        public static readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        public static Task FetchAsync() { FirebaseApp.Record("FetchAsync"); return Task.CompletedTask; }
        public static bool ActivateFetched() { FirebaseApp.Record("ActivateFetched"); return true; }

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
    public class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token) { Token = token; }
        public string Token { get; }
    }

    public class MessageReceivedEventArgs : EventArgs { }

    public static class FirebaseMessaging
    {
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
        public static Task RequestPermissionAsync() { FirebaseApp.Record("RequestPermissionAsync"); return Task.CompletedTask; }
        /// <summary>Hands a token to the listeners, as the service does when it issues one.</summary>
        public static void ReceiveToken(string token) { TokenReceived?.Invoke(null, new TokenReceivedEventArgs(token)); }
        /// <summary>A new process: nobody listens for tokens or messages.</summary>
        public static void Reset() { TokenReceived = null; MessageReceived = null; }
    }
}

namespace Firebase.InstanceId
{
    public class FirebaseInstanceId
    {
        public static FirebaseInstanceId DefaultInstance { get; } = new FirebaseInstanceId();
        public Task<string> GetTokenAsync() { FirebaseApp.Record("GetTokenAsync"); return Task.FromResult("local-instance-token"); }
    }
}
