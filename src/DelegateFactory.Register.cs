using System;
using LuaInterface;

/// <summary>
/// The delegate types that the wraps in the build take from Lua (CheckDelegate, ToDelegate,
/// Push): each is made as a call of the Lua function with the delegate's arguments. A wrap that
/// joins the build adds its delegate types here, one line each.
/// </summary>
public partial class DelegateFactory
{
    static void Register()
    {
        DelegateTraits<Action>.Init(f => () => f.Call());
        DelegateTraits<Action<string>>.Init(f => s => f.Call(s));
        DelegateTraits<Action<float>>.Init(f => x => f.Call(x));
        DelegateTraits<Action<int>>.Init(f => x => f.Call(x));
        DelegateTraits<Action<float, bool>>.Init(f => (x, b) => f.Call(x, b));
        DelegateTraits<Action<DownloadProgressChangedEventArg>>.Init(f => arg => f.Call(arg));
        DelegateTraits<Action<DownloadSuccessedEventArg>>.Init(f => arg => f.Call(arg));
        DelegateTraits<Action<DownloadFailedEventArg>>.Init(f => arg => f.Call(arg));
        DelegateTraits<Action<UnityEngine.Object[]>>.Init(f => objs => f.Call((object)objs));
        DelegateTraits<DG.Tweening.TweenCallback>.Init(f => () => f.Call());
    }
}
