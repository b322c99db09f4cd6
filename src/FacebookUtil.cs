/*
 * Runs Facebook login, access-token refresh and profile-photo retrieval for Lua scripts. Results
 * go back through LuaFunction callbacks held on one lazily created instance. Init starts the SDK
 * and records the platform code that the completion handlers return alongside a token. Login and
 * RefreshAccessToken store the Lua callback before starting the SDK request, and the matching
 * handler later calls it. RequestUserPhoto looks for the photo in memory, then in UserPhoto.png
 * under persistentDataPath, and only then asks the Graph API; a fetched photo fills both caches.
 */
using UnityEngine;
using LuaInterface;
using LuaFramework;
using System.IO;

/// <summary>
/// Facebook登录工具
/// </summary>
public sealed class FacebookUtil {

    /// <summary>
    /// 登录回调
    /// </summary>
    public LuaFunction m_LuaLoginCallBackFunc;

    /// <summary>
    /// This is replaced on every RefreshAccessToken call, and RefreshCallback calls whichever
    /// function was stored last.
    /// </summary>
    public LuaFunction m_RefreshTokenCallback;

    /// <summary>
    /// A new RequestUserPhoto replaces this, so a Graph response still pending reports to the
    /// newest caller.
    /// </summary>
    public LuaFunction m_UserPhotoCallback;

    private static FacebookUtil m_FacebookUtil;
    /// <summary>
    /// This is assigned only when a photo is read or fetched and is never cleared here, not even by
    /// LogOut.
    /// </summary>
    Texture2D m_UserPhoto;
    /// <summary>
    /// The platform code stays 0 until Init runs, which is the same value the failure paths send.
    /// </summary>
    int m_Platform;
    

    /// <summary>
    /// The setter lets callers replace the instance. Setting it to null makes the next get build a
    /// fresh one with no callbacks or cached photo.
    /// </summary>
    public static FacebookUtil Instance
    {
        get
        {
            if (m_FacebookUtil == null)
            {
                m_FacebookUtil = new FacebookUtil();
            }
            return m_FacebookUtil;
        }
        set
        {
            m_FacebookUtil = value;
        }
    }
    private FacebookUtil() { }


    /// <summary>
    /// 初始化FaceBookSDK
    /// </summary>
    public void Init()
    {
        // The platform code is set before the SDK check, so it is recorded whether or not the SDK
        // was already initialized.
        m_Platform = (int)AppConst.Platform.Facebook;
        if (!Facebook.Unity.FB.IsInitialized)
        {
            Facebook.Unity.FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            Facebook.Unity.FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (Facebook.Unity.FB.IsInitialized)
        {
            Facebook.Unity.FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// 登陆FaceBook
    /// </summary>
    public void Login(LuaFunction callback)
    {
        if (Facebook.Unity.FB.IsInitialized)
        {
            var perms = new System.Collections.Generic.List<string>() { "public_profile", "email" };
           m_LuaLoginCallBackFunc = callback;
            Facebook.Unity.FB.LogInWithReadPermissions(perms, LoginCallback);
        }
        else
        {
            // When the SDK is not ready, the callback is invoked once with no arguments and then
            // disposed, because it is never stored for a later login.
            callback.BeginPCall();
            callback.PCall();
            callback.EndPCall();
            callback.Dispose();
        }
    }

    private void LoginCallback(Facebook.Unity.ILoginResult result)
    {
        Debug.LogError("登陆回调");
        // The token passed on success is the SDK's current access token, not a value taken from
        // the result.
        if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
        {
            if (m_LuaLoginCallBackFunc != null)
            {
                m_LuaLoginCallBackFunc.Call(Facebook.Unity.AccessToken.CurrentAccessToken, m_Platform);
            }
        }
        else
        {
            Debug.LogError("Facebook Login failed!");
            // A cancelled or failed login reports a null token and platform 0.
            m_LuaLoginCallBackFunc.Call<Facebook.Unity.AccessToken, int>(null, 0);
        }
    }

    /// <summary>
    /// Facebook后台进程
    /// isGameShown 是否继续游戏
    /// </summary>
    /// <param name="isGameShown"></param>
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// 刷新AccessToken
    /// </summary>
    public void RefreshAccessToken(LuaFunction luaFunction)
    {
        m_RefreshTokenCallback = luaFunction;
        Facebook.Unity.FB.Mobile.RefreshCurrentAccessToken(RefreshCallback);
    }

    void RefreshCallback(Facebook.Unity.IAccessTokenRefreshResult result)
    {
        // Success needs the user still logged in and no error from the refresh; the script then
        // gets the token from the result.
        if (Facebook.Unity.FB.IsLoggedIn && string.IsNullOrEmpty(result.Error))
        {
            if (m_RefreshTokenCallback != null)
            {
                m_RefreshTokenCallback.Call(result.AccessToken, m_Platform);
            }
            else
            {
                Debug.Log("Refresh Token Callback is Null");
            }
        }
        else
        {
            Debug.LogError("Login Cancelled");
            m_RefreshTokenCallback.Call<Facebook.Unity.AccessToken, int>(null, 0);
        }

    }

    /// <summary>
    /// 获取头像
    /// </summary>
    public void RequestUserPhoto(LuaFunction callback)
    {
        Debug.Log("请求头像");
        // A null callback ends the request before any cache is read, and the previously stored
        // callback is kept.
        if (callback == null)
        {
            Debug.LogError("未注册回调 请求取消");
            return;
        }

        m_UserPhotoCallback = callback;
        //有内存缓存 不需要请求协议
        if (m_UserPhoto != null)
        {
            Debug.Log("从内存读取头像");
              m_UserPhotoCallback.Call(Util.Texture2Sprite(m_UserPhoto));
           
            return;
        }

        string filePath = Application.persistentDataPath + "/UserPhoto.png";
        //无内存缓存 有文件缓存
        if (File.Exists(filePath))
        {
            Debug.Log("从文件读取头像");
            byte[] data = File.ReadAllBytes(filePath);
            // The 100x100 size is only a starting point, because LoadImage resizes the texture to
            // the decoded image.
            m_UserPhoto = new Texture2D(100, 100);
            m_UserPhoto.LoadImage(data);
            m_UserPhotoCallback.Call(Util.Texture2Sprite(m_UserPhoto));
        }
        //没有头像
        else
        {
            Debug.Log("从Facebook拉取头像");
            // OnGetUserPhoto handles the reply and fills the memory and file caches.
            Facebook.Unity.FB.API("/me/picture", Facebook.Unity.HttpMethod.GET, OnGetUserPhoto);
        }
    }

    /// <summary>
    /// 所有平台登出
    /// </summary>
    public void LogOut()
    {
        // Logging out leaves both photo caches in place, so a later RequestUserPhoto still returns
        // the earlier photo.
        Facebook.Unity.FB.LogOut();
    }
   
    void OnGetUserPhoto(Facebook.Unity.IGraphResult result)
    {
        Debug.Log("收到Facebook返回头像");
        if (string.IsNullOrEmpty(result.Error) && result.Texture != null)
        {
            Debug.Log("头像数据正确");
            m_UserPhoto = result.Texture;
            // The PNG is written to the same path RequestUserPhoto checks, so later sessions load
            // it without a network call.
            byte[] info = m_UserPhoto.EncodeToPNG();
            File.WriteAllBytes(Application.persistentDataPath + "/UserPhoto.png", info);
            m_UserPhotoCallback.Call(Util.Texture2Sprite(m_UserPhoto));
        }
        else
        {
            Debug.LogError("头像数据错误 " + result.Error);
            // On an error or a missing texture, the callback gets a null Sprite and both caches
            // stay unchanged.
            m_UserPhotoCallback.Call<Sprite>(null);
        }
    }
}
