using UnityEngine;
using LuaFramework;
public class SdkUtil
{
    //Firebase事件标记的平台类型
    public enum EventLogPlatform
    {
        Firebase,
        AppFlyer
    }

    public static string FirebaseReadRemoteConfig(string key)
    {
        if (FirebaseHelper.IsFirebaseInited())
        {
            return Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(key).StringValue;
        }
        else
        {
            return string.Empty;
        }
    }


    public static void Revenue(string id, string category, string money, string currency)
    {
        AppFlyerHelper.Revenue(id, category, money, currency);
        FirebaseHelper.Revenue(id, category, money, currency);
    }
    public static bool PreLoadAdI()
    {
#if !UNITY_EDITOR
        return MyMopub.PreLoadAdI();
#endif
        return true;
    }

    public static bool PreLoadAdV()
    {
#if !UNITY_EDITOR
        return MyMopub.PreLoadAdV();
#endif
        return true;
    }

    public static bool IsLoadedAdI()
    {
#if !UNITY_EDITOR
        return MyMopub.IsLoadedAdI();
#endif
        return false;
    }

    public static bool IsLoadedAdV()
    {
#if !UNITY_EDITOR
        return MyMopub.IsLoadedAdV();
#endif
        return false;
    }

    public static void ShowAdI()
    {
#if !UNITY_EDITOR
    MyMopub.ShowAdI();
#endif
    }
    public static void ShowAdV()
    {
#if !UNITY_EDITOR
    MyMopub.ShowAdV();
#endif
    }
}
