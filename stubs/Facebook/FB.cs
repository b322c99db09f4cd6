// Stand-in for the Facebook SDK's calls and results (Facebook.Unity): no service is reached; calls
// are logged and kept in FB.Calls and answered at once. A login answers cancelled unless a test's
// own GrantNextLogin gives a token; the Graph picture call gives the test's Picture, else an error.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IAccessTokenRefreshResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { Texture2D Texture { get; } }

    class Result : ILoginResult, IAccessTokenRefreshResult, IGraphResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
        public Texture2D Texture { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; set; }

        public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions, DateTime? lastRefresh)
        {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
            Permissions = permissions;
            LastRefresh = lastRefresh;
        }

        public string TokenString { get; }
        public string UserId { get; }
        public DateTime ExpirationTime { get; }
        public IEnumerable<string> Permissions { get; }
        public DateTime? LastRefresh { get; }
    }

    public static partial class FB
    {
        public static readonly List<string> Calls = new List<string>();
        /// <summary>The picture the Graph call gives; null: it answers an error. A test may set it.</summary>
        public static Texture2D Picture;
        static AccessToken nextLogin;
        static HideUnityDelegate onHideUnity;

        /// <summary>Set by Init; a test may clear it to stand for a new start.</summary>
        public static bool IsInitialized { get; set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        static void Record(string call)
        {
            Calls.Add(call);
            Debug.Log("[Facebook stand-in] " + call);
        }

        /// <summary>The next login is granted with this token; without this call the user cancels it.</summary>
        public static void GrantNextLogin(AccessToken token) { nextLogin = token; }

        /// <summary>The SDK's own screen covers the game (false) or gives it back (true).</summary>
        public static void ShowGame(bool isUnityShown) { onHideUnity?.Invoke(isUnityShown); }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            Record("Init");
            IsInitialized = true;
            FB.onHideUnity = onHideUnity;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { Record("ActivateApp"); }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Record("LogInWithReadPermissions " + string.Join(",", permissions));
            var token = nextLogin;
            nextLogin = null;
            if (token != null)
                AccessToken.CurrentAccessToken = token;
            callback?.Invoke(new Result { AccessToken = token, Cancelled = token == null });
        }

        public static void LogOut()
        {
            Record("LogOut");
            AccessToken.CurrentAccessToken = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Record("API " + method + " " + query);
            callback?.Invoke(new Result { Texture = Picture, Error = Picture == null ? "no picture" : null });
        }

        public static partial class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback)
            {
                Record("RefreshCurrentAccessToken");
                var token = AccessToken.CurrentAccessToken;
                callback?.Invoke(new Result { AccessToken = token, Error = token == null ? "not logged in" : null });
            }
        }
    }
}
