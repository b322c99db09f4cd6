// Stand-in for the Unity engine (UnityEngine): Debug to the console, Application with paths set
// by the host, PlayerPrefs in memory, JsonUtility on public fields, and the attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static partial class Debug
    {
        static readonly object consoleLock = new object();

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void Assert(bool condition, object message = null) { if (!condition) Write(LogType.Assert, message ?? "Assertion failed"); }

        static void Write(LogType type, object message, string stack = "")
        {
            var text = message == null ? "Null" : message.ToString();
            lock (consoleLock)
                Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
            Application.Report(text, stack ?? "", type);
        }
    }

    public static partial class Application
    {
        static readonly string root = Path.Combine(Path.GetTempPath(), "unity-player");
        public static string persistentDataPath { get; set; } = Path.Combine(root, "persistent");
        public static string dataPath { get; set; } = Path.Combine(root, "Assets");
        public static string streamingAssetsPath { get; set; } = Path.Combine(root, "StreamingAssets");
        public static string temporaryCachePath { get; set; } = Path.Combine(root, "cache");
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.example.app";
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>Every URL the game asked to open, newest last.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void LowMemoryCallback();
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        internal static void Report(string condition, string stack, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(condition, stack, type);
            if (Environment.CurrentManagedThreadId == Player.MainThreadId) logMessageReceived?.Invoke(condition, stack, type);
            else if (logMessageReceived != null) Player.Post(() => logMessageReceived?.Invoke(condition, stack, type));
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Player.QuitRequested = true;
            Player.Broadcast("OnApplicationQuit");
        }

        public static void OpenURL(string url)
        {
            // This stub opens nothing and only logs the URL and adds it to OpenedUrls, unlike
            // Unity, which hands the URL to the system to open.
            Debug.Log("Application.OpenURL " + url);
            OpenedUrls.Add(url);
        }
    }

    public static partial class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void DeleteKey(string key) { prefs.Remove(key); }
        /// <summary>
        /// Save writes nothing in this stub, so prefs last only as long as the process, unlike
        /// Unity, which stores them on disk.
        /// </summary>
        public static void Save() { }
    }

    public static partial class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// Private fields marked SerializeField stay unset in this stub, unlike Unity's
        /// JsonUtility, which fills them; public properties are read here, though Unity skips them.
        /// </summary>
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}
